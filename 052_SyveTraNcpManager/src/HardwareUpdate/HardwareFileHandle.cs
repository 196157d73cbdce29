using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using SyveTra.GigabitSystem.Log;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>
    /// The program package on disk: a zip file, unpacked while it is in use into one temporary
    /// folder, holding its configuration (an XML file at its top, a DataPackage) and the files it names.
    /// </summary>
    public static class HardwareFileHandle
    {
        public static string HardwareTempDirectory
        {
            get { return Path.Combine(Path.GetTempPath(), "SyveTraHardwareTemp"); }
        }

        /// <summary>
        /// Unpacks the package and gives the path of its configuration. Null when the package
        /// cannot be unpacked or has no XML file at its top.
        /// </summary>
        public static string GetHardwareConfigFilePath(string packPath)
        {
            try
            {
                DeleteHardwareTampDirectory();
                new FastZip().ExtractZip(packPath, HardwareTempDirectory, null);
                return Directory.GetFiles(HardwareTempDirectory, "*.xml").OrderBy(f => f).FirstOrDefault();
            }
            catch (Exception ex) when (ex is IOException || ex is SharpZipBaseException || ex is UnauthorizedAccessException)
            {
                SystemLogCtrl.Error("HardwareFileHandle >> unpack " + packPath + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>Reads a package configuration; false when the file is missing or is not one.</summary>
        public static bool ParamDeSerializedXmlFromFile(string filePath, ref DataPackage dataPackage)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    dataPackage = (DataPackage)new XmlSerializer(typeof(DataPackage)).Deserialize(stream);
                }
                return dataPackage != null;
            }
            catch (InvalidOperationException ex)
            {
                SystemLogCtrl.Error("HardwareFileHandle >> " + filePath + ": " + ex.Message);
                return false;
            }
        }

        public static void DeleteHardwareTampDirectory()
        {
            if (Directory.Exists(HardwareTempDirectory))
            {
                Directory.Delete(HardwareTempDirectory, true);
            }
        }
    }
}
