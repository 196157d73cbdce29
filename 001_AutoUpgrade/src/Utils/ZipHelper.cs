/*
 * Creates and extracts zip archives with SharpZipLib, either in memory or on disk. Archives can be
 * built from a name-to-bytes map or from files on disk, and they can be read back into a folder or
 * into a map. Any password is first turned into an MD5 Base64 string by MD5Encrypt. Each
 * extraction that writes to disk checks the resolved target with IsInsideDirectory and skips
 * entries that would land outside the destination.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using log4net;
using System.Reflection;

namespace AutoUpgrade.Utils
{
	public static class ZipHelper
    {
        private static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Guards only the dictionary overload of ZipFiles, so two such calls never write archives
        /// at the same time.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// Entries are written in dictionary order under their keys. A level of 0 or less leaves
        /// the library's default compression, and any exception yields an empty array instead of a
        /// partial archive.
        /// </summary>
        public static byte[] CompressionData(Dictionary<string, byte[]> data,string pwd=null,int level=0)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (ZipOutputStream zipOut = new ZipOutputStream(ms))
                    {
                        if(!string.IsNullOrEmpty(pwd))
                            zipOut.Password = MD5Encrypt(pwd);
                        if (level > 0)
                            zipOut.SetLevel(level);
                        foreach (var kv in data)
                        {
                            ZipEntry entry = new ZipEntry(kv.Key);
                            zipOut.PutNextEntry(entry);
                            zipOut.Write(kv.Value, 0, kv.Value.Length);
                        }

                        // Finish writes the archive's central directory, without which the bytes
                        // would not read back as a zip.
                        zipOut.Finish();  
                    }
                   // MemoryStream.ToArray still returns the contents after the stream is closed,
                   // so reading it here, after the zip stream is disposed, works.
                   return ms.ToArray();
                }  
            }
            catch (Exception)
            {
                return new byte[0];
            }
         
        }
        public static void UnZip(string fileToUnZip, string unZipDestination)
        {
            ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUnZip));
            ZipEntry entry;
            unZipDestination += "/";
            while ((entry = s.GetNextEntry()) != null)
            {
                if (!IsInsideDirectory(unZipDestination, unZipDestination + entry.Name))
                {
                    logger.Error("跳过条目: " + entry.Name);
                    continue;
                }
                string fileName = Path.GetFileName(entry.Name);
                string dir = Path.GetDirectoryName(unZipDestination + entry.Name) + "/";
                Directory.CreateDirectory(dir);
                // Directory entries such as sub/ have an empty file name, so they only create the
                // folder; file entries are copied in 2048-byte chunks until Read returns 0.
                if (fileName != String.Empty)
                {
                    FileStream streamWriter = File.Create(dir + fileName);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                            streamWriter.Write(data, 0, size);
                        else
                            break;
                    }
                    streamWriter.Close();
                }

            }
            s.Close();
        }
        /// <summary>
        /// Archives are processed in list order into the same folder; File.Create truncates, so a
        /// path present in two archives ends up with the later archive's content.
        /// </summary>
        public static void MergeZipsToDirectory(List<string> zipFilesPath,string destinationDir)
        {
            Directory.CreateDirectory(destinationDir);
            for (int i = 0; i < zipFilesPath.Count; i++)
            {
                ProcessZipFile(zipFilesPath[i], destinationDir); 
            }
        }
        /// <summary>
        /// A missing archive is logged and skipped. Any exception is logged and ends this archive
        /// only, which leaves the files already extracted and lets the caller's loop go on to the
        /// next archive.
        /// </summary>
        private static  void ProcessZipFile(string zipFilePath, string destinationDir)
        {
            if (!File.Exists(zipFilePath))
            {
                logger.Error("压缩包不存在: " + zipFilePath);
                return;
            }

            try
            {
                using (ZipFile zipFile = new ZipFile(zipFilePath))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        if (entry.IsDirectory)
                            continue;  // 跳过目录条目
                        string entryName = RemoveTopLevelDirectory(entry.Name);
                        if (string.IsNullOrEmpty(entryName))
                        {// 如果去除顶层目录后路径为空，则跳过（顶层文件本身）
                            continue;
                        }

                        string destinationPath = Path.Combine(destinationDir, entryName);
                        if (!IsInsideDirectory(destinationDir, destinationPath))
                        {
                            logger.Error("跳过条目: " + entry.Name);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));

                        using (Stream inputStream = zipFile.GetInputStream(entry))
                        using (FileStream outputStream = File.Create(destinationPath))
                        {
                            inputStream.CopyTo(outputStream);
                        }
                        logger.Info("解压: " + entry.Name + " -> " + destinationPath);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("处理 " + zipFilePath + " 时出错: " + ex.Message);
            }
        }
        /// <summary>
        /// Drops everything up to and including the first slash or backslash: "pkg/bin/a.dll"
        /// becomes "bin/a.dll", and a name with no separator is returned unchanged.
        /// </summary>
        private static  string RemoveTopLevelDirectory(string fullPath)
        {
            int index = fullPath.IndexOfAny(new[] { '/', '\\' });
            if (index < 0)
                return fullPath;
            return fullPath.Substring(index + 1);
        }
        /// <summary>
        /// Both paths are made absolute, and the root is given a trailing separator so that
        /// C:\outer\x is not taken as inside C:\out. The target counts as inside when it starts
        /// with that root, ignoring case, or when it is the root itself without the separator.
        /// Example: base C:\out with entry ../x.txt resolves to C:\x.txt and is rejected. An empty
        /// base means the current directory.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string targetPath)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(targetPath);
            if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()) && !full.EndsWith(Path.AltDirectorySeparatorChar.ToString())
                && string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase))
                return true;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Performs the same extraction as the path overload, but reads from a stream supplied by
        /// the caller.
        /// </summary>
        public static void UnZip(Stream fileStream, string unZipDestination)
        {
            ZipInputStream s = new ZipInputStream(fileStream);
            ZipEntry entry;
            unZipDestination += "/";
            while ((entry = s.GetNextEntry()) != null)
            {
                if (!IsInsideDirectory(unZipDestination, unZipDestination + entry.Name))
                {
                    logger.Error("跳过条目: " + entry.Name);
                    continue;
                }
                string fileName = Path.GetFileName(entry.Name);
                string dir = Path.GetDirectoryName(unZipDestination + entry.Name) + "/";
                Directory.CreateDirectory(dir);
                if (fileName != String.Empty)
                {
                    FileStream streamWriter = File.Create(dir + fileName);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                            streamWriter.Write(data, 0, size);
                        else
                            break;
                    }
                    streamWriter.Close();
                }

            }
            s.Close();
        }
        /// <summary>
        /// Reads every entry with a non-empty name into a map keyed by the raw entry name, with
        /// directory entries stored as zero-length arrays. Nothing is written to disk, so no path
        /// check is made. A repeated entry name makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string,byte[]> UnZip(Stream fileStream)
        {
            var fileDic = new Dictionary<string, byte[]>();
            ZipInputStream s = new ZipInputStream(fileStream);
            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null)
            {
                var name = entry.Name;
                if (name != String.Empty)
                {
                    var bufferStream = new MemoryStream();
                    int size = 2048;
                    byte[] data = new byte[size];
                    size = s.Read(data, 0, size);
                    while (size > 0)
                    {
                        bufferStream.Write(data, 0, size);
                        size = s.Read(data, 0, data.Length);
                    }
                    var buffer = bufferStream.ToArray();
                    fileDic.Add(name, buffer);
                    bufferStream.Close();
                }
            }
             s.Close();
            return fileDic;
        }

        /// <summary>
        /// Writes the map to a file on disk; any exception is caught and only logged, so it does
        /// not reach the caller.
        /// </summary>
        public static void ZipFiles(string zipfile, Dictionary<string,byte[]> files, string pwd = "",int level=0)
        {
            try
            {
                lock (locker)
                {
                    using (ZipOutputStream s = new ZipOutputStream(File.Create(zipfile)))
                    {
                        s.NameTransform = null;//条目名保持原样(如 \Bin\SoftFileList.xml), 升级时按此名查找
                        // A null pwd is not equal to "", so it reaches MD5Encrypt, where the UTF-8
                        // conversion throws and the catch below logs the error.
                        if (pwd != "")
                            s.Password = MD5Encrypt(pwd);

                        foreach(var item in  files)
                        {
                            ZipEntry entry = new ZipEntry(item.Key);
                            entry.DateTime = DateTime.Now;

                            entry.Size = item.Value.Length;
                            s.PutNextEntry(entry);
                            s.Write(item.Value, 0, item.Value.Length);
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
        /// Each file is read whole into memory and stored under its bare file name, so folder
        /// structure is lost and same-named files from different folders produce duplicate entry
        /// names. This overload has no catch and no lock, so exceptions reach the caller.
        /// </summary>
        public static void ZipFiles(string zipfile, string[] filenames, string password = "")
        {
            ZipOutputStream s = new ZipOutputStream(File.Create(zipfile));
            if(password!="")
            {
                s.Password = MD5Encrypt(password);
            }
            foreach (string file in filenames)
            {
                FileStream fileStream = File.OpenRead(file);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                string fileName = Path.GetFileName(file);
                ZipEntry entry = new ZipEntry(fileName);
                entry.DateTime = DateTime.Now;
                entry.Size = fileStream.Length;
                fileStream.Close();
                s.PutNextEntry(entry);
                s.Write(buffer, 0, buffer.Length);
            }
            s.Finish();
            s.Close();
        }
        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and Base64-encodes the 16-byte result into a
        /// 24-character string. That string, not the raw text, becomes the zip password, so any
        /// other tool must be given the derived string to open the archive.
        /// </summary>
        public static string MD5Encrypt(string str)
        { 
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] res = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            return Convert.ToBase64String(res);
        }
    }
}
