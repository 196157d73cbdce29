/*
 * Command-line entry point. It parses the capture file named by the first argument with the
 * BusHound loader. The report goes to the second argument, or to temp.txt when only one is given.
 */
using System.Collections.Generic;

namespace AnalysisThirdGeneration
{
    class Program
    {
        static void Main(string[] args)
        {
            string src  = "";
            string dir = "";
            // With no arguments nothing runs; with more than two, neither branch runs and both
            // paths stay empty.
            if (args == null || args.Length == 0)
            {
                return;
            }
            else if(args.Length == 1)
            {
                src = args[0];
            }
            else if (args.Length == 2)
            {
                src = args[0];
                dir = args[1];
            }

            DoPrase(src, dir);
        }

        //保存谈化解析结果
        private static void DoPrase(string src, string dir)
        {
            PraseService ps = new PraseService();
            List<PackageDescription> packageDescriptions = ps.Parse(src);

            PackageSave pcksave = new PackageSave(dir);
            pcksave.Save(packageDescriptions);
        }
    }
}
