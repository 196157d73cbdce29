/*
 * Exercises FTPHelper, ZipHelper, XmlHelper, CommonMethod, HttpHelper and
 * AutoUpgradeVM.MultiFileDownloader against real files and servers. The FtpServer fixture starts
 * one FTP server for the whole class, so files written under its root stay there for later tests.
 * The HTTP tests start an UpgradeServer at the configured address over a folder they fill first,
 * and stop it when the using block ends. Each test gets its own temporary folder, which Dispose
 * deletes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using AutoUpgrade.ViewModel;
using ICSharpCode.SharpZipLib.Zip;
using ICUpdateServer.ModeData;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The helpers under 001 AutoUpgrade's jobs (its view models are WPF and do not run here).
    /// FTPURL, ServerAddress and GatewayAddress in the tests' App.config point the code at an FTP server
    /// (pyftpdlib, Debian's python3-pyftpdlib) and at stubs/UpgradeServer on 127.0.0.1.
    /// </summary>
    public class AutoUpgradeTests : IClassFixture<AutoUpgradeTests.FtpServer>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the Guid gives every test a folder of its
        /// own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "AutoUpgradeTests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared by all tests of the class: files written here are not removed between tests.
        /// </summary>
        private readonly string ftpRoot;
        private readonly string server = ConfigurationManager.AppSettings["ServerAddress"];

        public AutoUpgradeTests(FtpServer ftp)
        {
            ftpRoot = ftp.Root;
        }

        public void Dispose()
        {
            // Some tests never create the folder (the FTP listing test writes only under the FTP
            // root).
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Creates any missing parent folders, so a test can write a nested relative path such as
        /// Bin/a.dll in one call; returns the full path.
        /// </summary>
        private string Write(string root, string relative, string text)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Seeded with the count, so the same count always gives the same bytes, e.g. Bytes(50000)
        /// in both the server's file and the expected content.
        /// </summary>
        private static byte[] Bytes(int count)
        {
            var data = new byte[count];
            new Random(count).NextBytes(data);
            return data;
        }

        [Fact]
        public void FtpListsThePackageFiles()
        {
            Write(ftpRoot, "pkg/Bin/SoftFileList.xml", "<list />");
            Write(ftpRoot, "pkg/LCT Setup.exe", "exe");
            Write(ftpRoot, "pkg/readme.txt", "txt");
            Write(ftpRoot, "pkg/update.exe", "exe");

            Assert.True(FTPHelper.Instance.CheckFTP());
            Assert.Contains("SoftFileList.xml", FTPHelper.Instance.GetFileDirectoriesList("pkg/Bin", 1));
            // readme.txt is left out by the extension filter; the names are sorted because the
            // listing order is not fixed.
            Assert.Equal(new[] { "LCT Setup.exe", "update.exe" }, FTPHelper.Instance.GetFileList("pkg", "exe").OrderBy(n => n));
            // Paths come back with the listed folder in front of each file name.
            Assert.Equal(new[] { "pkg/Bin/SoftFileList.xml" }, FTPHelper.Instance.GetAllFiles("pkg/Bin"));
            // A listing that fails is no empty folder.
            Assert.ThrowsAny<WebException>(() => FTPHelper.Instance.GetAllFiles("pkg/missing"));
        }

        [Fact]
        public void FtpDownloadsAndResumesAFile()
        {
            byte[] content = Bytes(50000);
            File.WriteAllBytes(Path.Combine(ftpRoot, "setup.exe"), content);
            Directory.CreateDirectory(dir);
            string local = Path.Combine(dir, "setup.exe");

            // Downloads into a memory stream and returns the byte count, 50000 here.
            Assert.Equal(content.Length, FTPHelper.Instance.Download("setup.exe", out MemoryStream memory));
            Assert.Equal(content, memory.ToArray());
            Assert.True(FTPHelper.Instance.Download("setup.exe", local));
            Assert.Equal(content, File.ReadAllBytes(local));
            // A file the server lacks gives false rather than an exception.
            Assert.False(FTPHelper.Instance.Download("missing.exe", local));

            // Local copy cut to its first 20000 bytes; resuming at offset 20000 must fetch the
            // remaining 30000 and end with all 50000.
            File.WriteAllBytes(local, content.Take(20000).ToArray());
            FTPHelper.Instance.Download("setup.exe", local, 20000);
            Assert.Equal(content, File.ReadAllBytes(local));
        }

        [Fact]
        public void PackageArchiveReadsBackAndReplacesALongerOne()
        {
            Directory.CreateDirectory(dir);
            string zip = Path.Combine(dir, "LCT_1.2.zip");
            // The first archive holds a 90000-byte entry, so it is longer than the one written
            // over it; the read-back below shows nothing of it remains.
            ZipHelper.ZipFiles(zip, new Dictionary<string, byte[]> { [@"\Bin\old.dll"] = Bytes(90000) });
            var files = new Dictionary<string, byte[]> { [@"\Bin\SoftFileList.xml"] = Bytes(300), [@"\LCT.exe"] = Bytes(500) };

            ZipHelper.ZipFiles(zip, files, "", 0);

            // The entries read back equal the dictionary written, keys with their leading
            // backslash included.
            using (Stream stream = File.OpenRead(zip))
                Assert.Equal(files, ZipHelper.UnZip(stream));
            // Entry names are stored as given and in the order written, and old.dll is gone.
            using (ZipFile archive = new ZipFile(zip))
                Assert.Equal(files.Keys, archive.Cast<ZipEntry>().Select(e => e.Name));
        }

        [Fact]
        public void PasswordArchivesOpenWithTheHashedPassword()
        {
            Directory.CreateDirectory(dir);
            string zip = Path.Combine(dir, "secret.zip");
            var files = new Dictionary<string, byte[]> { ["a.bin"] = Bytes(1000) };

            // The same files written once to disk and once to a byte array, both with the password
            // pwd.
            ZipHelper.ZipFiles(zip, files, "pwd");
            byte[] data = ZipHelper.CompressionData(files, "pwd");

            // Both archives open only with the MD5Encrypt form of the password, not with pwd
            // itself.
            foreach (Stream stream in new Stream[] { File.OpenRead(zip), new MemoryStream(data) })
                using (ZipFile archive = new ZipFile(stream) { Password = ZipHelper.MD5Encrypt("pwd") })
                using (Stream entry = archive.GetInputStream(archive.GetEntry("a.bin")))
                {
                    var read = new MemoryStream();
                    entry.CopyTo(read);
                    Assert.Equal(files["a.bin"], read.ToArray());
                }
        }

        [Fact]
        public void FileListDiffFindsTheChangedFiles()
        {
            string package = Path.Combine(dir, "package"), install = Path.Combine(dir, "install");
            Write(package, "Bin/a.dll", "new");
            Write(package, "Bin/b.dll", "same");
            Write(package, "c.txt", "same");
            Write(install, "Bin/a.dll", "old");
            Write(install, "Bin/b.dll", "same");
            // C.TXT differs from the package's c.txt only in case; the test expects it to count as
            // unchanged.
            Write(install, "C.TXT", "same");

            // The package list goes through the XML list file and back, as it would when taken
            // from a package.
            byte[] listFile = XmlHelper.SerializeData(CommonMethod.CaculatorFileInfos(package));
            var packageFiles = new List<PackageFileInfo>();
            Assert.True(XmlHelper.DeSerializeData(listFile, ref packageFiles));
            List<PackageFileInfo> local = CommonMethod.CaculatorFileInfos(install);
            // A package file is changed when no local entry equals it: a.dll differs in content,
            // while b.dll and c.txt match.
            var diff = packageFiles.Where(p => !local.Exists(l => l.Equals(p))).ToList();

            Assert.Equal(3, packageFiles.Count);
            Assert.Equal("a.dll", Assert.Single(diff).FileName);
        }

        [Fact]
        public void ChipLibraryZipsMergeIntoTheInstallationAfterABackup()
        {
            string zips = Path.Combine(dir, "zip"), files = Path.Combine(dir, "files"), backup = Path.Combine(dir, "backup");
            string install = Path.Combine(dir, "install");
            Directory.CreateDirectory(zips);
            string zip = Path.Combine(zips, "ICA.zip");
            // Disposing the stream finishes the archive before it is read. The entry sits under a
            // top folder ICA, which the install path below does not have.
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                s.PutNextEntry(new ZipEntry("ICA/Resource/ChipLib/x.dll"));
                s.Write(Encoding.UTF8.GetBytes("new"), 0, 3);
            }
            Write(install, "Resource/ChipLib/x.dll", "old");
            Write(install, "Resource/ChipLib/y.dll", "kept");

            // A missing zip in the list is passed on purpose; the merge is expected to carry on
            // without it.
            ZipHelper.MergeZipsToDirectory(new List<string> { zip, Path.Combine(zips, "missing.zip") }, files);
            // The backup must come before the merge, or it would hold the new x.dll. Only install
            // files that also exist in files are copied, so y.dll is not backed up.
            CommonMethod.CopyMatchingFiles(files, install, backup);
            // Overwrites x.dll and leaves y.dll, which the merged files do not have.
            Assert.True(CommonMethod.MergeDirectories(files, install));

            Assert.Equal("old", File.ReadAllText(Path.Combine(backup, "Resource/ChipLib/x.dll")));
            Assert.False(File.Exists(Path.Combine(backup, "Resource/ChipLib/y.dll")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "Resource/ChipLib/x.dll")));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(install, "Resource/ChipLib/y.dll")));
        }

        [Fact]
        public void ChipLibraryMergeFailsWhenAFileInASubfolderIsLocked()
        {
            string files = Path.Combine(dir, "files"), install = Path.Combine(dir, "install");
            Write(files, "Resource/ChipLib/x.dll", "new");
            Write(install, "Resource/ChipLib/x.dll", "old");
            // The locked file sits in a subfolder; the merge must report false rather than throw.
            using (File.Open(Path.Combine(install, "Resource/ChipLib/x.dll"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.False(CommonMethod.MergeDirectories(files, install));
        }

        [Fact]
        public void HttpChecksForAnUpgradeAndResumesTheInstallerDownload()
        {
            byte[] setup = Bytes(70000);
            // Two releases on the server, V1.3.0 and V1.1.0; asking as V1.2.0, the test expects
            // only the newer one back.
            Write(dir, "server/software.json", JsonConvert.SerializeObject(new[]
            {
                new SoftwareInfo { SoftwareName = "LCT", Version = "V1.3.0", PackageType = "全量", ObsUrl = server + "/files/LCT.exe" },
                new SoftwareInfo { SoftwareName = "LCT", Version = "V1.1.0", PackageType = "全量" },
            }));
            Directory.CreateDirectory(Path.Combine(dir, "server/files"));
            File.WriteAllBytes(Path.Combine(dir, "server/files/LCT.exe"), setup);
            string local = Path.Combine(dir, "LCT.exe");
            // The local installer holds the first 30000 of its 70000 bytes, so the download below
            // resumes from offset 30000.
            File.WriteAllBytes(local, setup.Take(30000).ToArray());

            using (new UpgradeServer(server, Path.Combine(dir, "server")))
            {
                string ask = "{\"Name\":\"LCT\",\"Version\":\"V1.2.0\",\"PublishState\":\"0\",\"ProductType\":\"LCT\",\"DownloadIP\":\"\",\"ExtensionType\":\"\"}";
                var result = JsonConvert.DeserializeObject<WebResult>(HttpHelper.Post(server + "/SoftwareUpgrade/GetSoftwareUpgradeReqs", ask, "token"));
                SoftwareInfo found = Assert.Single(JsonConvert.DeserializeObject<SoftwareInfo[]>(result.Result.ToString()));
                Assert.Equal("V1.3.0", found.Version);

                Assert.True(HttpHelper.CheckIfFileExists(found.ObsUrl));
                // A null address gives false rather than an exception.
                Assert.False(HttpHelper.CheckIfFileExists(null));
                Assert.Equal(setup.Length, HttpHelper.GetFileSize(found.ObsUrl));
                HttpHelper.Download(found.ObsUrl, local, 30000);
                Assert.Equal(setup, File.ReadAllBytes(local));
                // A missing file gives null.
                Assert.Null(HttpHelper.HttpGet(server + "/files/missing.exe", "token"));
            }
        }

        [Fact]
        public void FirmwareListAndPackageDownload()
        {
            Write(dir, "server/firmware.json", JsonConvert.SerializeObject(new[]
            {
                new FmwInfo { CardType = "A8s", Version = "4.6", Package = "FW_A8s_4.6.zip" },
                new FmwInfo { CardType = "MRV336", Version = "1.0", Package = "FW_MRV336_1.0.zip" },
            }));
            Write(dir, "server/files/FW_A8s_4.6.zip", "firmware");
            string target = Path.Combine(dir, "FW_A8s_4.6.zip");

            using (new UpgradeServer(server, Path.Combine(dir, "server")))
            {
                string all = HttpHelper.HttpGet(server + "/HardwareUpgrade/GetAllFirmwareInfo", "token");
                var packages = JsonConvert.DeserializeObject<FmwInfo[]>(JsonConvert.DeserializeObject<WebResult>(all).Result.ToString());
                Assert.Equal(2, packages.Length);

                // The server is asked for a package by its file name from the list, sent as the
                // JSON body.
                string json = JsonConvert.SerializeObject(new DownloadInfo { TargetFilePath = packages[0].Package }, Formatting.Indented);
                Assert.True(HttpHelper.LoadFile(server + "/HardwareUpgrade/DowloadHardwarePackage?token=token", target, "token", json));
                Assert.Equal("firmware", File.ReadAllText(target));
            }
        }

        [Fact]
        public void ChipLibraryPackagesDownloadFromTheGatewayList()
        {
            string gateway = ConfigurationManager.AppSettings["GatewayAddress"];
            // One entry of the chip-library list, addressed at a file on the gateway's files
            // folder.
            string Package(string name, int status, string file) =>
                $"{{\"SoftwareId\":3,\"Status\":{status},\"Name\":\"{name}\",\"Version\":\"1.0\",\"Address\":\"{gateway}/files/{file}\"}}";
            Write(dir, "server/products.json", "[{\"ID\":2,\"Name\":\"CabinetTool\"},{\"ID\":3,\"Name\":\"LCT\"}]");
            // ICC's file does not exist, and Beta has status 0, so the status filter below leaves
            // it out; if it were downloaded, Beta.zip would appear among the completed files.
            Write(dir, "server/dlls.json", "[" + Package("ICA", 1, "a.zip") + "," + Package("ICB", 1, "b.zip") + ","
                + Package("ICC", 1, "missing.zip") + "," + Package("Beta", 0, "a.zip") + "]");
            Write(dir, "server/files/a.zip", "A");
            Write(dir, "server/files/b.zip", "BB");
            // The gateway takes the API path base64-encoded in its vnnox query parameter.
            string Gateway(string api) => HttpHelper.GetHttpResponse(gateway + "/gateway/apis?vnnox=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(api)));
            // Ends with the separator, so names can be added straight on.
            string zips = Path.Combine(dir, "ic") + Path.DirectorySeparatorChar;
            var done = new List<AutoUpgradeVM.DownloadStatus>();
            var downloader = new AutoUpgradeVM.MultiFileDownloader(maxParallelDownloads: 2);
            // Statuses come from parallel downloads, so the list is locked; only final states are
            // kept.
            downloader.DownloadStatusChanged += s => { lock (done) if (s.IsCompleted || s.IsFailed) done.Add(s); };

            using (new UpgradeServer(gateway, Path.Combine(dir, "server")))
            {
                // Looks up LCT's product ID, 3 here, which the page query filters on together with
                // status 1.
                int id = JsonConvert.DeserializeObject<ProductInfo>(Gateway("v1/pingboss-management-service/dll/software")).ProductList.Single(p => p.Name == "LCT").ID;
                var list = JsonConvert.DeserializeObject<ICUpdateInfo>(Gateway($"v1/pingboss-management-service/dll/page?%24filter=software_id%20eq%20{id}%20and%20status%20eq%201"));
                downloader.DownloadFiles(list.ICInfoList.Select(i => new KeyValuePair<string, string>(i.Address, zips + i.Name + ".zip"))
                    .Append(new KeyValuePair<string, string>(null, zips + "none.zip")));
            }

            // These checks run after the server stops, so they rely on DownloadFiles returning
            // only once every file has finished or failed.
            Assert.Equal("A", File.ReadAllText(zips + "ICA.zip"));
            Assert.Equal("BB", File.ReadAllText(zips + "ICB.zip"));
            Assert.False(File.Exists(zips + "ICC.zip"));
            // Distinct lets a file be reported complete more than once.
            Assert.Equal(new[] { zips + "ICA.zip", zips + "ICB.zip" }, done.Where(s => s.IsCompleted).Select(s => s.FilePath).Distinct().OrderBy(p => p));
            // ICC.zip, whose file is missing, and none.zip, which has no address.
            Assert.Equal(2, done.Count(s => s.IsFailed));
        }

        /// <summary>
        /// The FTP server of the package tests, on the address of the FTPURL setting, with the
        /// account FTPHelper logs in with.
        /// </summary>
        public sealed class FtpServer : IDisposable
        {
            /// <summary>
            /// Taken first and released last in Dispose, so the hold spans the server's whole life.
            /// </summary>
            private readonly IDisposable _machine = MachineWide.Hold();
            /// <summary>
            /// A fresh folder for each run holds the script and the served root.
            /// </summary>
            private readonly string home = Path.Combine(Path.GetTempPath(), "AutoUpgradeFtp", Guid.NewGuid().ToString("N"));
            private readonly Process process;

            public string Root => Path.Combine(home, "root");

            public FtpServer()
            {
                Directory.CreateDirectory(Root);
                // The setting is in host:port form; the two parts are passed to the script and
                // used to poll the port.
                string[] address = ConfigurationManager.AppSettings["FTPURL"].Split(':');
                // A pyftpdlib server with one account whose home is the root given as the third
                // argument, with every permission in the perm string.
                const string script = "import sys\n"
                    + "from pyftpdlib.authorizers import DummyAuthorizer\n"
                    + "from pyftpdlib.handlers import FTPHandler\n"
                    + "from pyftpdlib.servers import FTPServer\n"
                    + "class Handler(FTPHandler):\n"
                    // Mono's FtpWebRequest asks SIZE without the TYPE I that the .NET Framework sends first.
                    + "    def ftp_SIZE(self, path):\n"
                    + "        self._current_type = 'i'\n"
                    + "        return FTPHandler.ftp_SIZE(self, path)\n"
                    + "Handler.authorizer = DummyAuthorizer()\n"
                    + "Handler.authorizer.add_user('ftp_user', 'FTP_PASSWORD_PLACEHOLDER', sys.argv[3], perm='elradfmw')\n"
                    + "FTPServer((sys.argv[1], int(sys.argv[2])), Handler).serve_forever()\n";
                File.WriteAllText(Path.Combine(home, "ftpserver.py"), script);
                // Arguments: script path, host, port and root, the paths quoted because they may
                // contain spaces.
                process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"\"{Path.Combine(home, "ftpserver.py")}\" {address[0]} {address[1]} \"{Root}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                });
                // Standard error is read and discarded so that a full pipe cannot block the
                // server.
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                // Polls up to 100 times at 100 ms, about 10 seconds, until a TCP connection
                // succeeds; the first success returns from the constructor.
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        using (new TcpClient(address[0], int.Parse(address[1])))
                            return;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                throw new InvalidOperationException("the FTP server did not start");
            }

            public void Dispose()
            {
                // Waits for the process to end before deleting the folder it serves from.
                process.Kill();
                process.WaitForExit();
                Directory.Delete(home, true);
                _machine.Dispose();
            }
        }
    }
}
