/*
 * Wraps FtpWebRequest in a process-wide helper that probes an FTP server, downloads files (whole,
 * resumed, appended from an offset, or into memory), uploads files, byte arrays or streams,
 * deletes files, creates directories and lists directory contents. Every operation builds a fresh
 * request from FTPURI plus a relative path and the same fixed credentials, so FTPURI is the one
 * piece of shared state; it is set from ConstValue.FTP_URI when Instance is first built and reset
 * by CheckFTP. The bool-returning downloads first call GetFileSize, treat a negative size as an
 * unreachable server, and finally compare the local file length with that size. Uploads first call
 * CheckDirectoryOrMake, which walks the target path and issues MKD for each level that ExistDir
 * does not report. GetAllFiles repeats the LIST-based GetFileList level by level to collect every
 * file below a directory.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace AutoUpgrade.Utils
{
    public class FTPHelper
    {
        /// <summary>
        /// Logger named after the declaring type, resolved through reflection at type
        /// initialisation.
        /// </summary>
        private static ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Guards only the creation of the single instance in Instance; FTP calls themselves run
        /// without any lock.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// userName and password are attached through a new NetworkCredential to every request this
        /// class builds.
        /// </summary>
        private static readonly string userName = "ftp_user";

        private static readonly string password = "FTP_PASSWORD_PLACEHOLDER";
        
        /// <summary>
        /// Created lazily by Instance and then shared by all callers for the life of the process.
        /// </summary>
        private static FTPHelper instance;

        /// <summary>
        /// Private so Instance is the only way to obtain an object; the server root is copied from
        /// ConstValue.FTP_URI once here.
        /// </summary>
        private FTPHelper()
        {
            FTPURI = ConstValue.FTP_URI;
        }

        public bool IsDownLoadCompleted { get; set; } = false;

        public string FTPURI { get; set; }

        public string DownloadBeginTime { get; set; }

        public string DownloadTime { get; set; }
		
#region property
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops a second object being built by a thread that waited on the lock
        /// while another created it.
        /// </summary>
        public static FTPHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new FTPHelper();
                        }
                    }
                }
                return instance;
            }
        }
#endregion

        /// <summary>
        /// Succeeds only if an NLST on the root gets any response within the timeout; the listing
        /// itself is discarded.
        /// </summary>
        public bool CheckFTP()
        {
            try
            {
                // Resets the shared root to the configured constant, so a value a caller assigned
                // to FTPURI earlier is overwritten by every check.
                Instance.FTPURI = ConstValue.FTP_URI;
                FtpWebRequest ftplink = (FtpWebRequest)WebRequest.Create(FTPURI);
                ftplink.Method = "NLST";  //  List all real filenames
                ftplink.Credentials = new NetworkCredential(userName, password);
                // 3000 ms bounds how long GetResponse may wait for the server before the catch
                // returns false.
                ftplink.Timeout = 3000;
                //  Response for web request
                FtpWebResponse response = (FtpWebResponse)ftplink.GetResponse();
                response.Close();
                return true;
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Resumes a download: bytes already in localFileName are kept and only the rest is fetched
        /// from that offset.
        /// </summary>
        public bool BreakPointDownload(string ftpFileName, string localFileName)
        {
            long fileSize = GetFileSize(ftpFileName);
            int readCount;

            // check network
            if (fileSize < 0)
            {
                // GetFileSize returns -1 on any failure, so a negative size is taken as no
                // connection and nothing is touched locally.
                return false;
            }

            try
            {
                int bufferSize = 2048;
                readCount = 0;
                FtpWebRequest ftplink = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftplink.Method = "RETR";  //  "RETR" for download
                ftplink.Credentials = new NetworkCredential(userName, password);
                ftplink.UseBinary = true;

                long fileLength = 0;
                // The length of an existing partial file becomes the resume offset; with no local
                // file the offset stays 0 and the whole file is fetched.
                if (File.Exists(localFileName))
                {
                    FileInfo fileInfo = new FileInfo(localFileName);
                    fileLength = fileInfo.Length;
                }
                // ContentOffset makes the server start sending at this byte instead of at the
                // beginning.
                ftplink.ContentOffset = fileLength;

                // OpenOrCreate keeps the bytes already on disk, and the Seek puts new data right
                // after them.
                using (FileStream outputStream = new FileStream(localFileName, FileMode.OpenOrCreate))
                {
                    outputStream.Seek(fileLength, SeekOrigin.Begin);
                    using (FtpWebResponse response = (FtpWebResponse)ftplink.GetResponse())
                    {
                        using (Stream ftpStream = response.GetResponseStream())
                        {
                            byte[] content = new byte[bufferSize];
                            readCount = ftpStream.Read(content, 0, bufferSize);
                            while (readCount > 0)
                            {
                                outputStream.Write(content, 0, readCount);
                                readCount = ftpStream.Read(content, 0, bufferSize);
                            }
                        }
                    }
                }

                FileInfo fileInfo1 = new FileInfo(localFileName);
                // Success means the local size now equals the server size; for example a
                // 10000-byte file with 4096 bytes local gets offset 4096, receives 5904 bytes,
                // ends at 10000 and returns true.
                return fileInfo1.Length == fileSize;
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Full download into localFileName; true only if the written length matches the size the
        /// server reported.
        /// </summary>
        public bool Download(string ftpFileName, string localFileName)
        {
            long fileSize = GetFileSize(ftpFileName);
            int readCount;

            // check network
            if (fileSize < 0)
            {
                return false;
            }

            try
            {
                int bufferSize = 2048;
                readCount = 0;
                FtpWebRequest ftplink = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftplink.Method = "RETR";  //  "RETR" for download
                ftplink.Credentials = new NetworkCredential(userName, password);
                ftplink.UseBinary = true;

                // FileMode.Create truncates any existing file, so each call starts from byte 0
                // unlike BreakPointDownload.
                using (FileStream outputStream = new FileStream(localFileName, FileMode.Create))
                {
                    using (FtpWebResponse response = (FtpWebResponse)ftplink.GetResponse())
                    {
                        using (Stream ftpStream = response.GetResponseStream())
                        {
                            byte[] content = new byte[bufferSize];
                            readCount = ftpStream.Read(content, 0, bufferSize);
                            while (readCount > 0)
                            {
                                outputStream.Write(content, 0, readCount);
                                readCount = ftpStream.Read(content, 0, bufferSize);
                            }
                        }
                    }
                }
                FileInfo fileInfo = new FileInfo(localFileName);
                return fileInfo.Length == fileSize;
            }
            catch(Exception e)
            {
                logger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the whole remote file into a new MemoryStream and returns the server size, or -1
        /// on failure.
        /// </summary>
        public long Download(string ftpFileName, out MemoryStream memmory)
        {
            // Assigned before anything else so the out parameter is non-null on every return path,
            // empty when nothing was read.
            memmory = new MemoryStream();
            long fileSize = GetFileSize(ftpFileName);
            // check network
            if (fileSize <= 0)
            {
                // Both 0 (empty file) and -1 (size query failed) return here without a RETR, so
                // callers tell them apart by value.
                return fileSize;
            }

            try
            {
                int bufferSize = 2048;
                int readCount = 0;
                FtpWebRequest ftplink = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftplink.Method = "RETR";  //  "RETR" for download
                ftplink.Credentials = new NetworkCredential(userName, password);
                ftplink.UseBinary = true;

                using (FtpWebResponse response = (FtpWebResponse)ftplink.GetResponse())
                {
                    using (Stream ftpStream = response.GetResponseStream())
                    {
                        byte[] content = new byte[bufferSize];
                        readCount = ftpStream.Read(content, 0, bufferSize);
                        while (readCount > 0)
                        {
                            memmory.Write(content, 0, readCount);
                            readCount = ftpStream.Read(content, 0, bufferSize);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure after the size check yields -1; memmory keeps whatever bytes were
                // written before the error.
                return -1;
            }

            return fileSize;
        }

        /// <summary>
        /// Appends the remote file from offset onward to localPath; it has no catch, so network and
        /// file errors reach the caller.
        /// </summary>
        public void Download(string remotePath, string localPath, long offset)
        {
            int bufferCache = CommonMethod.GetBufferCache();
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + remotePath);
            // 2000 ms limits each read or write on the data stream, and ReadTimeout below sets the
            // same limit on the response stream.
            ftpWebRequest.ReadWriteTimeout = 2000;
            ftpWebRequest.Method = "RETR";
            ftpWebRequest.Credentials = new NetworkCredential(userName, password);
            // Because localPath is opened in Append mode, bytes from offset land after whatever
            // the file already holds; offset has to equal that length for the result to match the
            // server copy.
            ftpWebRequest.ContentOffset = offset;

            using (FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
            {
                using (Stream ftpStream = ftpWebResponse.GetResponseStream())
                {
                    using (FileStream fileStream = new FileStream(localPath, FileMode.Append))
                    {
                        logger.Info("开始下载");
                        byte[] bytes = new byte[bufferCache];
                        ftpStream.ReadTimeout = 2000;
                        int num = ftpStream.Read(bytes, 0, bytes.Length);

                        while (num > 0)
                        {
                            fileStream.Write(bytes, 0, num);
                            num = ftpStream.Read(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Issues SIZE and returns the length the server reports, or -1 if the request fails for
        /// any reason.
        /// </summary>
        public long GetFileSize(string ftpFileName)
        {
            long contentLength = 0;
            FtpWebRequest ftpWebRequest;
            try
            {
                ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftpWebRequest.Method = "SIZE";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.UseBinary = true;

                using (FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
                {
                    using (Stream ftpStream = ftpWebResponse.GetResponseStream())
                    {
                        // For a SIZE request the response ContentLength carries the remote file
                        // size rather than a body length.
                        contentLength = ftpWebResponse.ContentLength;
                        return contentLength;

                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                // -1 is the sentinel the download methods check for before transferring anything.
                return -1;
            }
        }

        /// <summary>
        /// Uploads a local file with STOR; false on any exception, including a missing local file.
        /// </summary>
        public bool Upload(string loaclFileName, string ftpFileName)
        {
            try
            {
                // Creates the remote parent directories first so STOR to a nested path can find
                // its target folder.
                CheckDirectoryOrMake(ftpFileName);
                FileInfo fileInfo = new FileInfo(loaclFileName);

                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftpWebRequest.Method = "STOR";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.UseBinary = true;
                // KeepAlive false closes the control connection after this request instead of
                // returning it to the pool.
                ftpWebRequest.KeepAlive = false;
                // ContentLength is taken from the local file size before the transfer starts.
                ftpWebRequest.ContentLength = fileInfo.Length;

                int buffLength = 2048;
                int contentLen;
                byte[] fileContent = new byte[buffLength];

                using (FileStream fs = fileInfo.OpenRead())
                {
                    using (Stream reqStream = ftpWebRequest.GetRequestStream())
                    {
                        contentLen = fs.Read(fileContent, 0, buffLength);
                        while (contentLen > 0)
                        {
                            reqStream.Write(fileContent, 0, contentLen);
                            contentLen = fs.Read(fileContent, 0, buffLength);
                        }
                    }
                }

            }
            catch(Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same STOR flow as the file overload, but the bytes come from data through a MemoryStream
        /// in 2048-byte pieces.
        /// </summary>
        public bool Upload(byte[] data, string ftpFileName)
        {
            try
            {
                CheckDirectoryOrMake(ftpFileName);
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftpWebRequest.Method = "STOR";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.KeepAlive = false;
                ftpWebRequest.ContentLength = (long)data.Length;
                int buffLength = 2048;
                int contentLen;
                byte[] fileContent = new byte[buffLength];

                using (Stream reqStream = ftpWebRequest.GetRequestStream())
                {
                    using (MemoryStream fs = new MemoryStream(data, 0, data.Length))
                    {
                        contentLen = fs.Read(fileContent, 0, buffLength);
                        while (contentLen > 0)
                        {
                            reqStream.Write(fileContent, 0, contentLen);
                            contentLen = fs.Read(fileContent, 0, buffLength);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads from the stream's current position to its end, while ContentLength is the full
        /// Length, so the caller should rewind before calling.
        /// </summary>
        public bool Upload(Stream fileStream, string ftpFileName)
        {
            try
            {
                CheckDirectoryOrMake(ftpFileName);
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpFileName);
                ftpWebRequest.Method = "STOR";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.KeepAlive = false;
                ftpWebRequest.ContentLength = fileStream.Length;

                int buffLength = 2048;
                int contentLen;
                byte[] fileContent = new byte[buffLength];

                using (Stream reqStream = ftpWebRequest.GetRequestStream())
                {
                    contentLen = fileStream.Read(fileContent, 0, buffLength);
                    while (contentLen > 0)
                    {
                        reqStream.Write(fileContent, 0, contentLen);
                        contentLen = fileStream.Read(fileContent, 0, buffLength);
                    }
                }

            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                // The caller's stream is closed here on success and on failure alike, so it cannot
                // be reused after this call.
                fileStream.Close();
            }
            return true;
        }

        /// <summary>
        /// Sends DELE; the response body is read and discarded, and true means only that no
        /// exception occurred.
        /// </summary>
        public bool Delete(string fileName)
        {
            try
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + fileName);
                ftpWebRequest.Method = "DELE";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.KeepAlive = false;
                string result = String.Empty;
                using (FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse())
                {
                    long size = ftpWebResponse.ContentLength;
                    using (Stream datastream = ftpWebResponse.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(datastream))
                        {
                            result = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Sends MKD for one path; an error reply from the server, for example when the directory
        /// already exists, raises a WebException and returns false.
        /// </summary>
        public bool CreateDirectory(string directoryName)
        {
            try
            {
                string result = String.Empty;
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + directoryName);
                ftpWebRequest.Method = "MKD";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.KeepAlive = false;
                using (FtpWebResponse response = (FtpWebResponse)ftpWebRequest.GetResponse())
                {
                    using (Stream ftpStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(ftpStream))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// LIST with filtering: listType 1 keeps entries without a &lt;DIR&gt; marker, 2 keeps only
        /// entries with it, any other value keeps the raw lines.
        /// </summary>
        public List<string> GetFileDirectoriesList(string url, int listType)
        {
            List<string> strings = new List<string>();

            try
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + url);
                ftpWebRequest.Method = "LIST";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                using (WebResponse webResponse = ftpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        string str = streamReader.ReadLine();
                        // Reading stops at the first empty line as well as at end of stream.
                        while (!string.IsNullOrEmpty(str))
                        {
                            switch (listType)
                            {
                                case 1:
                                    {
                                        if (!Regex.IsMatch(str, "<DIR>"))
                                        {
                                            // Only the last space-separated token is kept, so a
                                            // line ending in "<DIR>          bin" gives "bin" and
                                            // a name containing spaces yields just its last word.
                                            strings.Add(str.Split(new char[] { ' ' }).Last<string>());
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        if (Regex.IsMatch(str, "<DIR>"))
                                        {
                                            strings.Add(str.Split(new char[] { ' ' }).Last<string>());
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        strings.Add(str);
                                        break;
                                    }
                            }
                            str = streamReader.ReadLine();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure returns the entries gathered so far, possibly none.
                return strings;
            }
            return strings;
        }

        /// <summary>
        /// NLST names whose lower-cased text contains mask; errors are swallowed and the partial
        /// list is returned.
        /// </summary>
        public List<string> GetFileList(string ftpDirectory, string mask)
        {            
            List<string> strings = new List<string>();

            try
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpDirectory);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.Method = "NLST";
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);

                using (WebResponse webResponse = ftpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        string str = streamReader.ReadLine();
                        while (str != null)
                        {
                            // NLST may return paths, so only the text after the last slash is
                            // kept.
                            str = str.Split(new char[] { '/' }).Last<string>();
                            // The name is lower-cased but mask is not, so mask must be lower case
                            // to match; an empty mask matches every name because IndexOf returns 0
                            // for it.
                            if (str.ToLower().IndexOf(mask) >= 0)
                            {
                                strings.Add(str);
                            }
                            str = streamReader.ReadLine();
                        }
                    }
                }

            }
            catch (Exception e)
            {
            }
            return strings;
        }

        /// <summary>
        /// Splits one LIST into files (return value) and subdirectories (directories), each
        /// prefixed with ftpDirectory and a slash.
        /// </summary>
        public List<string> GetFileList(string ftpDirectory,out List<string> directories)
        {          
            List<string> strings = new List<string>();
            directories = new List<string>();
            CommonMethod.Delay(10, 10);

            try
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI + ftpDirectory);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.KeepAlive = false;
                // Uses active mode, so the server opens the data connection back to this machine.
                ftpWebRequest.UsePassive = false;
                ftpWebRequest.ReadWriteTimeout = 3000;
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.Method = "LIST";

                using (WebResponse webResponse = ftpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        string content = streamReader.ReadLine();
                        while (content != null)
                        {
                            // The <DIR> test is case-insensitive; a marker at position 0 does not
                            // count because the check is > 0.
                            if (content.ToUpper().IndexOf("<DIR>") > 0)
                            {
                                directories.Add(ftpDirectory + "/" + content.Split(new char[] { ' ' }).Last<string>());
                            }
                            else
                            {
                                strings.Add(ftpDirectory + "/" + content.Split(new char[] { ' ' }).Last<string>());
                            }
                            content = streamReader.ReadLine();
                        }
                    }
                }

            }
            catch(Exception e)
            {
                // Rethrown so GetAllFiles stops at the first directory that cannot be listed
                // instead of returning a partial tree.
                throw;
            }
            return strings;
        }

        /// <summary>
        /// Breadth-first walk: each pass lists every directory of the current level and collects
        /// the subdirectories found for the next pass, ending when a level has none.
        /// </summary>
        public List<string> GetAllFiles(string ftpDirectory)
        {

            List<string> files;
            List<string> directories;

            // Paths grow as they descend, for example "a" yields "a/b", which yields "a/b/c", and
            // files found there come back as "a/b/c/name".
            files = GetFileList(ftpDirectory, out directories);

            List<string> listDir = new List<string>();
            listDir.AddRange(directories);
            while (listDir.Count > 0)
            {
                List<string> dirs_second = new List<string>();

                foreach (string dir in listDir)
                {
                    files.AddRange(GetFileList(dir, out directories));
                    dirs_second.AddRange(directories);
                }

                listDir.Clear();
                listDir.AddRange(dirs_second);
            }

            return files;
        }

        /// <summary>
        /// Returns everything before the last separator, either slash or backslash; for
        /// "up\v2/app.exe" the last '/' is at index 5, giving "up\v2".
        /// </summary>
        public static string PraseDirectory(string destfilePath)
        {
            // The replace affects only the index search, so the returned text keeps its original
            // separators; with no separator LastIndexOf gives -1 and Substring throws.
            return destfilePath.Substring(0, destfilePath.Replace("\\", "/").LastIndexOf("/"));
        }

        /// <summary>
        /// Creates each level of the target's parent path in turn, from the root down, skipping
        /// levels ExistDir reports.
        /// </summary>
        public void CheckDirectoryOrMake(string destfilePath)
        {
            //check directory
            string currentDir = PraseDirectory(destfilePath);

            // get all directory
            string[] dirs = currentDir.Split(new char[] { '/', '\\' });                

            // Accumulates "/a/", then "/a/b/", and so on, so each MKD names the full path from the
            // root.
            string curDir = "/";
            foreach (var dir in dirs)
            {
                // Empty segments come from leading, trailing or doubled separators and would
                // otherwise produce "//" in the path.
                if (string.IsNullOrWhiteSpace(dir))
                {
                    continue;
                }
                try
                {
                    curDir = curDir + dir + "/";

                    if (!ExistDir(curDir))
                    {
                        CreateDirectory(curDir);
                    }                    
                }
                catch(Exception e)
                {
                    // A failure at one level is skipped and the loop goes on to the next, deeper
                    // level.
                    continue;
                }
            }
        }

        /// <summary>
        /// Compares the path with slashes trimmed ("/a/b/" becomes "a/b") against the directory
        /// names listed at the root.
        /// </summary>
        private bool ExistDir(string curDir)
        {
            List<string> dirs = GetDirectories();

            return dirs.Contains(curDir.TrimStart(new char[] { '/' }).TrimEnd(new char[] { '/' }));
        }

        /// <summary>
        /// Lists only FTPURI itself with a 1000 ms timeout and returns the names of entries marked
        /// &lt;DIR&gt;; a failure returns whatever was collected.
        /// </summary>
        private List<string> GetDirectories()
        {
            List<string> strings = new List<string>();
            try
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(FTPURI);               
                ftpWebRequest.Credentials = new NetworkCredential(userName, password);
                ftpWebRequest.Method = "LIST";
                ftpWebRequest.Timeout = 1000;

                using (WebResponse webResponse = ftpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        string str = streamReader.ReadLine();
                        while (!string.IsNullOrEmpty(str))
                        {
                            if (Regex.IsMatch(str, "<DIR>"))
                            {
                                strings.Add(str.Split(new char[] { ' ' }).Last<string>());
                            }
                            str = streamReader.ReadLine();
                        }
                    }
                }
            }
            catch(Exception e)
            {
                return strings;
            }
            return strings;
        }
    }
}
