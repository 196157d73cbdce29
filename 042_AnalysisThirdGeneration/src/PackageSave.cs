/*
 * Writes each report line to a text file, replacing any existing file of that name.
 */
using System.Collections.Generic;
using System.IO;

namespace AnalysisThirdGeneration
{
    public class PackageSave
    {
        /// <summary>
        /// Used when the constructor gets a null or empty name; a relative path resolves against
        /// the current directory.
        /// </summary>
        private string saveFilePath = "temp.txt";
        public PackageSave(string savename) 
        {
            if (!string.IsNullOrEmpty(savename)) saveFilePath = savename;
        }

        public void Save(List<PackageDescription> packages)
        {
            using (FileStream fs = new FileStream(saveFilePath, FileMode.Create, FileAccess.Write))
            {
                StreamWriter sWriter = new StreamWriter(fs);
                foreach (PackageDescription p in packages)
                {
                    sWriter.WriteLine(p.ToString());
                }

                sWriter.Flush();
                sWriter.Close();
            }
        }
    }
}
