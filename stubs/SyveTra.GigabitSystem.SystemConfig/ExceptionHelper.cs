// Stand-in for the program's crash-dump helper, which writes a Windows minidump through a
// Windows-only native DLL (dbghelp). Here it writes the dump file it is asked for as text,
// with what the process can tell about itself.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace SyveTra.GigabitSystem.SystemConfig
{
    public static class ExceptionHelper
    {
        public enum Option
        {
            MiniDump
        }

        public static bool TryDump(string dmpPath, Option dmpType)
        {
            try
            {
                var text = new StringBuilder();
                using (Process process = Process.GetCurrentProcess())
                {
                    text.AppendLine("Dump (" + dmpType + ") " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    text.AppendLine("Process: " + process.ProcessName + " (" + process.Id + "), started " + process.StartTime);
                    text.AppendLine("Command line: " + Environment.CommandLine);
                    text.AppendLine("OS: " + Environment.OSVersion + ", CLR " + Environment.Version + ", " + (Environment.Is64BitProcess ? "64" : "32") + "-bit");
                    text.AppendLine("Working set: " + process.WorkingSet64 + ", private: " + process.PrivateMemorySize64 + ", managed heap: " + GC.GetTotalMemory(false));
                    text.AppendLine("Threads: " + process.Threads.Count);
                }
                text.AppendLine("Assemblies:");
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    text.AppendLine("  " + assembly.FullName);
                File.WriteAllText(dmpPath, text.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
