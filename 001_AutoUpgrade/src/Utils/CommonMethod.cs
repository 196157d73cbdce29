/*
 * Static helpers for an upgrade tool. They read machine facts (the OS caption and version through
 * WMI, local IPv4 addresses), hash and XOR-transform files, and build a per-file manifest of a
 * package folder. They also kill and start processes named in app settings, find executables
 * through the registry, post an upgrade record to a server, and copy or merge directory trees. The
 * only state shared between calls is the logger and the app settings keys ExitProcesses,
 * StartExeName, ServerAddress and BufferCache. Delay pumps the WPF dispatcher through DoEvents, so
 * ExitProcess can wait without freezing a UI thread. SaveUpgradeInfo combines GetSystemVersion,
 * GetIpAddress and the download timing held by FTPHelper.Instance.
 */
using AutoUpgrade.Entities;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Threading;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Holds only static members plus the Enum extension Description, so it needs no instance and
    /// callers use it directly.
    /// </summary>
    public static class CommonMethod
    {
        /// <summary>
        /// Logger named after the declaring type, so every entry from these helpers is grouped
        /// under this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 获取操作系统版本号
        /// </summary>
        /// <returns></returns>
        public static string GetSystemVersion()
        {
            // The WMI class to query is taken from the text of the WMIPath member, not from a
            // literal.
            ManagementClass mc = new System.Management.ManagementClass(WMIPath.Win32_OperatingSystem.ToString());
            ManagementObjectCollection moc = mc.GetInstances();
            string version = string.Empty;
            // If WMI returns several instances, the last one wins; if it returns none, the result
            // stays empty.
            foreach (ManagementObject mo in moc)
            {
                // The WMI Name property holds the OS caption followed by '|'-separated parts, so
                // index 0 keeps just the caption. The result is "caption;version", and a null
                // Version leaves nothing after the ';'.
                version = mo.Properties["Name"].Value.ToString().Split('|')[0] + ";" + mo.Properties["Version"].Value?.ToString();
            }
            return version;
        }

        /// <summary>
        /// 获取本地IP地址  
        /// </summary>
        /// <returns></returns>
        public static string GetIpAddress()
        {
            // Any DNS failure is swallowed, and the caller receives an empty string instead of an
            // exception.
            try
            {
                List<string> list = new List<string>();
                string hostName = Dns.GetHostName();
                IPHostEntry iPHostEntry = Dns.GetHostEntry(hostName);
                for (int i = 0; i < iPHostEntry.AddressList.Length; i++)
                {
                    if (iPHostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        string iP = "";
                        iP = iPHostEntry.AddressList[i].ToString();
                        list.Add(iP);
                    }
                }
                return string.Join("|", list);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Looks under HKEY_LOCAL_MACHINE. Returns false, leaving value null, when the subkey is
        /// missing, the named value is absent, or reading throws.
        /// </summary>
        private static bool TryGetRegistryKey(string path, string key, out dynamic value)
        {
            value = null;
            try
            {
                using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rk == null) return false;
                    value = rk.GetValue(key);
                    return value != null;
                }
            }
            catch
            {
                return false;
            }
        }
        #region 线程休眠
        /// <summary>
        /// Waits roughly millSeconds in slices of oneTime ms and pumps the dispatcher before each
        /// slice. Integer division decides the slice count: 200/10 gives 20 slices, 25/10 gives 2
        /// slices (20 ms), and any millSeconds below oneTime gives no wait at all.
        /// </summary>
        public static void Delay(int millSeconds, int oneTime = 10)
        {
            // Resetting zero to 10 keeps the division below from throwing DivideByZeroException.
            if (oneTime == 0) oneTime = 10;
            var count = millSeconds / oneTime;
            for (int i = 0; i < count; i++)
            {
                DoEvents();
                Thread.Sleep(oneTime);
            }
        }
        #endregion


        /// <summary>
        /// 设置CPU优先级更高的DoEvents，防止线程因循环操作而堵塞 
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            // The exit callback is queued at Background priority, so pending work of higher
            // priority (input, rendering) runs in the nested frame before the frame is told to
            // stop.
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), f);
            try
            {
                // PushFrame runs a nested message loop until ExitFrames sets Continue to false. An
                // InvalidOperationException raised when the dispatcher refuses a nested frame is
                // swallowed, so DoEvents then simply returns.
                Dispatcher.PushFrame(f);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// 退出线程循环
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            // The callback's return value is not used by DoEvents.
            return null;
        }

        /// <summary>
        /// 获取MD5.
        /// </summary>
        /// <param name="path">文件路径.</param>
        /// <returns></returns>
        public static string GetMD5ByMD5CryptoService(string path)
        {
            // A missing file returns "" rather than throwing, so callers cannot tell a missing
            // file from an empty hash result.
            if (File.Exists(path) == false) return "";
            string buffer = string.Empty;
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // The whole file is loaded into one array sized from its length and read with a
                // single Read call before hashing.
                byte[] retVal = new byte[file.Length];
                file.Read(retVal, 0, retVal.Length);
                byte[] hash = md5.ComputeHash(retVal);
                // BitConverter.ToString writes the 16 hash bytes as uppercase hex pairs joined by
                // hyphens ("0A-1B-..."), 47 characters in all.
                buffer = BitConverter.ToString(hash);
                md5.Clear();
            }
            return buffer;
        }

        /// <summary>
        /// 按字节异或加密/解密
        /// </summary>
        /// <param name="sourceFullFileName">源文件.</param>
        /// <param name="key">密钥.</param>
        /// <param name="outFullFileName">生成的文件.</param>
        /// <returns></returns>
        public static bool EncryptionOrDecryption(string sourceFullFileName, byte key, string outFullFileName)
        {
            // XOR with the same key is its own inverse, so the same call encrypts or decrypts.
            // With key 0x5A, byte 0x41 becomes 0x1B, and 0x1B becomes 0x41 again. A key of 0
            // copies the file unchanged.
            try
            {
                byte[] buffer = new byte[1];
                // The output is created or truncated before the source is opened, so a missing
                // source still leaves an empty output file while the method returns false.
                using (FileStream outStream = new FileStream(outFullFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (FileStream inStream = new FileStream(sourceFullFileName, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        while (true)
                        {
                            // One byte is read and written per loop pass, so the output length
                            // equals the input length.
                            int count = inStream.Read(buffer, 0, buffer.Length);
                            if (count == 0)
                            {
                                break;
                            }
                            buffer[0] = (byte)((buffer[0]) ^ key);
                            outStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 计算要升级的包中每个文件的信息.
        /// </summary>
        /// <param name="pack">需要升级的包.</param>
        /// <returns></returns>
        public static List<PackageFileInfo> CaculatorFileInfos(string pack)
        {
            // Builds one manifest entry per file under pack, searching every subfolder.
            List<PackageFileInfo> fileInfos = new List<PackageFileInfo>();

            var files = Directory.GetFiles(pack, "*.*", SearchOption.AllDirectories).ToList();
            foreach (var item in files)// 自动安装包中的各个文件的信息
            {
                // Skips any file whose full path contains "unins000" after its first character;
                // the match is case-sensitive.
                if (item.IndexOf("unins000") > 0) continue;
                FileInfo fi = new FileInfo(item);
                // Removes every occurrence of pack from the path, leaving a path that starts with
                // a separator. For example, pack "D:\pkg" and file "D:\pkg\bin\a.dll" give
                // "\bin\a.dll".
                var filepath = item.Replace(pack, string.Empty);
                fileInfos.Add(new PackageFileInfo
                {
                    FileName = fi.Name,
                    FilePath = filepath,
                    FileSize = fi.Length,
                    LastChangeTime = fi.LastWriteTime,
                    Version = FileVersionInfo.GetVersionInfo(item).FileVersion,
                    MD5 = GetMD5ByMD5CryptoService(item)
                });
            }
            return fileInfos;
        }
        /// <summary>
        /// 终止进程.
        /// </summary>
        public static void ExitProcess()
        {
            try
            {
                // ExitProcesses is a comma-separated list of process names. A missing key throws a
                // NullReferenceException, which the catch below logs.
                var exitProcesses = ConfigurationManager.AppSettings["ExitProcesses"].ToString().Split(',').ToList();

                // A fresh process snapshot is taken for each configured name.
                foreach (var id in exitProcesses)//根据配置文件终止进程
                {
                    Process[] processes = Process.GetProcesses();
                    foreach (Process proc in processes)
                    {
                        // The comparison ignores case through ToUpper. Only the first matching
                        // process per name is killed, then Delay pumps for 200 ms; other instances
                        // with the same name keep running. An exception from Kill ends the whole
                        // loop.
                        if (id.ToUpper() == proc.ProcessName.ToUpper())
                        {
                            proc.Kill();
                            Delay(200, 10);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
        }
        /// <summary>
        /// 开始进程.
        /// </summary>
        public static void StartProcess(string dir)
        {
            // StartExeName is used as a Directory.GetFiles search pattern, and the first match
            // anywhere under dir is started.
            var filter = ConfigurationManager.AppSettings["StartExeName"].ToString();       
            var exe = Directory.GetFiles(dir, filter, SearchOption.AllDirectories).FirstOrDefault();
            // When nothing matches, exe is null, File.Exists returns false, and the method returns
            // without starting anything or logging.
            if (File.Exists(exe))
            {
                Process process = new Process();
                // The working directory is the executable's own folder, so relative paths inside
                // the started program resolve there. The "runas" verb asks the shell to start it
                // elevated, and the call does not wait for it to exit.
                process.StartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = new FileInfo(exe).Directory.FullName,
                    FileName = exe,
                    Verb = "runas",
                };
                process.Start();
            }
        }

        /// <summary>
        /// 从注册表中获取应用程序的完整路径
        /// </summary>
        /// <param name="appName">应用程序名称（如 notepad.exe）</param>
        /// <returns>应用程序的完整路径，如果未找到则返回空字符串</returns>
        public static string GetPathFromRegistry(string appName)
        {
            // Searches two HKEY_LOCAL_MACHINE keys in a fixed order and returns the first existing
            // file found. It returns "" after logging when neither key yields one.
            string path = "";

            // 方法1：从 Tracing 键尝试查找
            using (var key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\WOW6432Node\Microsoft\Tracing"))
            {
                // OpenSubKey returns null for a missing key, and the helper treats that as "not
                // found", so the search falls through to the next key.
                if (TryGetPathFromRegistryKey(key1, appName, ref path))
                    return path;
            }

            // 方法2：从 App Paths 键查找（Windows 标准方式）
            using (var key2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths"))
            {
                if (TryGetPathFromRegistryKey(key2, appName, ref path))
                    return path;
            }


            logger.Info($"未在注册表中找到应用程序: {appName}");
            return path;
        }

        /// <summary>
        /// 尝试从指定的注册表键中获取应用程序路径
        /// </summary>
        /// <param name="key">注册表键</param>
        /// <param name="appName">应用程序名称</param>
        /// <param name="path">输出参数：应用程序路径</param>
        /// <returns>是否成功获取路径</returns>
        private static bool TryGetPathFromRegistryKey(Microsoft.Win32.RegistryKey key, string appName, ref string path)
        {
            if (key == null)
                return false;

            // Matching is a case-insensitive prefix test, so any subkey name starting with appName
            // qualifies; "note" matches both "notepad.exe" and "notepad2". The first qualifying
            // subkey in enumeration order wins.
            foreach (string subKeyName in key.GetSubKeyNames())
            {
                // 检查子键名称是否与应用程序名称匹配
                if (subKeyName.StartsWith(appName, StringComparison.OrdinalIgnoreCase) ||
                    subKeyName.StartsWith(appName + ".exe", StringComparison.OrdinalIgnoreCase))
                {
                    using (var subKey = key.OpenSubKey(subKeyName))
                    {
                        // 尝试从默认值字段获取路径
                        string localizedName = subKey?.GetValue("")?.ToString();
                        if (!string.IsNullOrEmpty(localizedName) && File.Exists(localizedName))
                        {
                            path = localizedName;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Launches the given setup file elevated from its own folder without waiting for it.
        /// Nothing happens when the file does not exist.
        /// </summary>
        public static void Install(string setup)
        {
            if (File.Exists(setup))
            {
                Process process = new Process();
                process.StartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = new FileInfo(setup).Directory.FullName,
                    FileName = setup,
                    Verb = "runas",
                };
                process.Start();
            }
        }

        /// <summary>
        /// Forces a full collection and then blocks until pending finalizers finish. It returns
        /// true in every case.
        /// </summary>
        public static bool GCMemary()
        {
            // 当调用此方法时，CLR会强制执行垃圾回收，以便内存的及时释放，避免浪费  
            GC.Collect();
            GC.WaitForPendingFinalizers();//挂起当前线程，派遣终结器线程执行队列中由于已调用垃圾收集执行终结操作的所有对象的终结器  
            return true;
        }
        /// <summary>
        /// Extension that returns the enum value's DescriptionAttribute text, or the value's name
        /// when the attribute is absent. It returns "" when no field has the ToString text, as with
        /// an undefined numeric value or a combination of flags.
        /// </summary>
        public static string Description(this System.Enum e)
        {
            FieldInfo info = e.GetType().GetField(e.ToString());
            if (info == null)
            {
                return "";
            }
            DescriptionAttribute[] attributes = (DescriptionAttribute[])info.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return ((attributes.Length > 0) ? attributes[0].Description : e.ToString());
        }

        /// <summary>
        /// 上传升级信息
        /// </summary>
        /// <param name="software">升级包属性</param>
        /// <param name="softName">软件升级包名称</param>
        /// <param name="localSoftVer">下载完升级包后 API 返回的版本号</param>
        /// <param name="updateSoftInfo">下载完的升级包信息</param>
        /// <returns></returns>
        internal static bool SaveUpgradeInfo(UpdateType software, string softName, string localSoftVer, SoftwareInfo updateSoftInfo)
        {
            try
            {
                // A missing ServerAddress key throws here and is reported as false through the
                // catch.
                var sAddr = ConfigurationManager.AppSettings["ServerAddress"].ToString();

                var url = sAddr + @"/UpgradeInfo/AddOneUpgradeInfo";

                var log = new UpdateInfoLog();
                // DownloadType comes from the Description extension above, so it is the attribute
                // text of the UpdateType value.
                log.DownloadType = software.Description();
                log.ProductName = softName;
                log.Version = updateSoftInfo.Version;
                log.OldVersion = localSoftVer;
                log.PackageUrl = updateSoftInfo.PackageUrl;
                log.Platform = GetSystemVersion();
                log.DownloadIP = GetIpAddress();
                // The timing fields are read from the FTPHelper singleton, so this should run
                // after the download has recorded them.
                log.DownloadBeginTime = FTPHelper.Instance.DownloadBeginTime;
                log.DownloadTime = FTPHelper.Instance.DownloadTime;
                // Sends the position of LCT within Enum.GetValues order (sorted by underlying
                // value) as a string, e.g. "0" when LCT is first, not its name.
                log.ProductType = Array.IndexOf(Enum.GetValues(typeof(ProductType)), ProductType.LCT).ToString();
                var bodyformat = JsonConvert.SerializeObject(log, Newtonsoft.Json.Formatting.Indented);

                logger.Info(bodyformat);
                var ret = HttpHelper.Post(url, bodyformat, "");
                logger.Info(ret);
                var data = JsonConvert.DeserializeObject<WebResult>(ret);
                // The result is the server's Successed flag. Any failure in the post, the parse or
                // the field access is logged and returns false.
                return data.Successed;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Deletes bottom-up: files first, then subfolders, then the folder itself. The folder must
        /// come last because Directory.Delete without the recursive flag needs an empty directory.
        /// A missing path is a no-op, and exceptions are not caught.
        /// </summary>
        internal static void DeleteFolder(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                return;
            }

            // 1. 删除当前目录中的所有文件
            foreach (string file in Directory.GetFiles(folderPath))
            {
                File.Delete(file);
            }

            // 2. 递归删除当前目录中的所有子文件夹
            foreach (string subFolder in Directory.GetDirectories(folderPath))
            {
                DeleteFolder(subFolder); // 递归调用，处理子文件夹
            }

            // 3. 删除当前目录自身
            Directory.Delete(folderPath);
        }


        /// <summary>
        /// Presence of the key is checked on the exe configuration file, but the value is read
        /// through ConfigurationManager.AppSettings. A missing or non-integer value returns 1024,
        /// so "4096" gives 4096 and "abc" gives 1024; negative integers pass through.
        /// </summary>
        public static int GetBufferCache()
        {
            // 打开配置文件
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            
            // 检查键是否存在
            if (config.AppSettings.Settings.AllKeys.Contains("BufferCache"))
            {
                // 尝试将配置值转换为整数
                bool success = int.TryParse(ConfigurationManager.AppSettings["BufferCache"], out int result);
                
                if (success)
                {
                    // 转换成功，返回转换后的整数
                    return result;
                }
                else
                {
                    // 转换失败，返回默认值
                    return 1024;
                }
            }
            else
            {
                // 键不存在，返回默认值
                return 1024;
            }
        }

        /// <summary>
        /// Merges sourceDir into targetDir, files first and then subfolders, overwriting files with
        /// the same name. Files that exist only in the target are kept. The first failure returns
        /// false and leaves whatever was already copied in place.
        /// </summary>
        public static bool MergeDirectories(string sourceDir, string targetDir)
        {
            if (!Directory.Exists(sourceDir))
            {
                logger.Error($"源目录不存在: {sourceDir}");
                return false;
            }
            // 创建目标目录（如果不存在）
            Directory.CreateDirectory(targetDir);

            // 拷贝文件（同名文件直接覆盖）
            if (!CopyAllFiles(sourceDir, targetDir)) return false;

            // 拷贝子目录（递归合并）
            if (!CopyAllDirectories(sourceDir, targetDir)) return false;

            logger.Info($"目录合并完成: {sourceDir} -> {targetDir}");
            return true;
        }

        /// <summary>
        /// Copies only the files directly inside sourceDir, keeping their names; subfolders are
        /// handled by CopyAllDirectories.
        /// </summary>
        private static bool CopyAllFiles(string sourceDir, string targetDir)
        {
            // 获取源目录中的所有文件
            string[] files = Directory.GetFiles(sourceDir);

            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                string destFile = Path.Combine(targetDir, fileName);

                try
                {
                    // 覆盖同名文件
                    File.Copy(file, destFile, overwrite: true);
                }
                catch (Exception ex)
                {
                    logger.Error($"复制文件 {file} 失败: {ex.Message}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each subfolder is merged into a folder of the same name under targetDir by recursing
        /// through MergeDirectories, so the whole tree is copied.
        /// </summary>
        private static bool CopyAllDirectories(string sourceDir, string targetDir)
        {
            // 获取源目录中的所有子目录
            string[] subDirs = Directory.GetDirectories(sourceDir);

            foreach (string subDir in subDirs)
            {
                string dirName = Path.GetFileName(subDir);
                string destSubDir = Path.Combine(targetDir, dirName);

                try
                {
                    // 递归合并子目录
                    if (!MergeDirectories(subDir, destSubDir)) return false;
                }
                catch (Exception ex)
                {
                    logger.Error($"处理子目录 {subDir} 失败: {ex.Message}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 将A目录中存在且B目录中存在的文件复制到C目录(C目录用B中的文件覆盖)
        /// 
        /// 使用逻辑：
        /// 1.在ota服务器上上传omp_beta前，通过本程序，将机器人相关，控制卡相关的ui等文件，复制到对于目录；
        /// 2.当界面程序检查更新时，将覆盖omp_beta,通过逻辑去进行选择适配机器人控制卡
        /// 
        /// 同名文件用B中的文件覆盖
        /// </summary>
        /// <param name="sourceA">源目录A</param>
        /// <param name="sourceB">源目录B</param>
        /// <param name="targetC">目标目录C</param>
        public static void CopyMatchingFiles(string sourceA, string sourceB, string targetC)
        {
            // 检查目录是否存在
            if (!Directory.Exists(sourceA))
            {
                // A missing A or B is logged and nothing is copied, not even the target folder.
                logger.Error($"目录不存在: {sourceA}");
                return;
            }
            if (!Directory.Exists(sourceB))
            {
                logger.Error($"目录不存在: {sourceB}");
                return;
            }

            // 创建目标目录（如果不存在）
            Directory.CreateDirectory(targetC);

            // 处理当前目录下的所有文件
            ProcessFiles(sourceA, sourceB, targetC);

            // 递归处理所有子目录
            ProcessDirectories(sourceA, sourceB, targetC);
        }

        /// <summary>
        /// For each file directly in A, a file with the same name in B is copied into C. Files only
        /// in A are logged and skipped, and files only in B are ignored. A failed copy is logged
        /// and the loop continues, unlike CopyAllFiles, which stops.
        /// </summary>
        private static void ProcessFiles(string sourceA, string sourceB, string targetC)
        {
            // 获取A目录下的所有文件
            string[] filesInA = Directory.GetFiles(sourceA);

            foreach (string fileA in filesInA)
            {
                string fileName = Path.GetFileName(fileA);
                string fileInB = Path.Combine(sourceB, fileName);

                // 如果文件在B目录中也存在
                if (File.Exists(fileInB))
                {
                    // 计算相对路径
                    string relativePath = GetRelativePath(fileA, sourceA);
                    // For a file directly in sourceA the relative path is just its name, so the
                    // destination is targetC\name.
                    string destinationFile = Path.Combine(targetC, relativePath);

                    // 创建目标子目录（如果不存在）
                    Directory.CreateDirectory(Path.GetDirectoryName(destinationFile));

                    try
                    {
                        // 复制文件（覆盖同名文件）
                        File.Copy(fileInB, destinationFile, overwrite: true);
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"复制文件失败: {fileInB} -> {destinationFile}, 错误: {ex.Message}");
                    }
                }
                else
                {
                    logger.Error($"跳过文件: {fileName} (在B目录中未找到)");
                }
            }
        }

        /// <summary>
        /// Only subfolders present in both A and B are recursed into, through CopyMatchingFiles.
        /// Because that call always creates its target, C can receive empty folders when no files
        /// match.
        /// </summary>
        private static void ProcessDirectories(string sourceA, string sourceB, string targetC)
        {
            // 获取A目录下的所有子目录
            string[] subDirsInA = Directory.GetDirectories(sourceA);

            foreach (string subDirA in subDirsInA)
            {
                string subDirName = Path.GetFileName(subDirA);
                string subDirInB = Path.Combine(sourceB, subDirName);

                // 如果子目录在B目录中也存在，则递归处理
                if (Directory.Exists(subDirInB))
                {
                    string relativePath = GetRelativePath(subDirA, sourceA);
                    string destinationSubDir = Path.Combine(targetC, relativePath);

                    // 递归调用
                    CopyMatchingFiles(subDirA, subDirInB, destinationSubDir);
                }
                else
                {
                    logger.Error($"跳过目录: {subDirName} (在B目录中未找到)");
                }
            }
        }

        /// <summary>
        /// Uses Uri.MakeRelativeUri to get a path relative to basePath; both paths must be
        /// absolute, or the Uri constructor throws.
        /// </summary>
        private static string GetRelativePath(string fullPath, string basePath)
        {
            // 获取相对于基础路径的相对路径
            Uri fullUri = new Uri(fullPath);
            // The trailing separator makes the base URI a directory. Without it the result would
            // be computed from the parent folder and keep the base's last segment. For example,
            // base "D:\A" with full "D:\A\x\y.txt" gives "x\y.txt".
            Uri baseUri = new Uri(basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar);
            // URI escaping such as %20 for spaces is undone, and '/' is turned back into the
            // platform separator.
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fullUri).ToString().Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
