using log4net;
using System;
using System.Reflection;
using System.Windows.Input;
using AutoUpgrade.Utils;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using System.Collections.Generic;
using AutoUpgrade.Entities;
using AutoUpgrade.Controls;
using System.Windows;
using System.Diagnostics;
using Nova.Codec.KeyCodec;

namespace AutoUpgrade.ViewModel
{
    public class ZipToolsVM : ViewModelBase
    {
        private static readonly ILog logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Defaults to a folder under the user's roaming application data, which the folder picker
        /// can change.
        /// </summary>
        private string packagePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Example Vendor\ExampleLCT\Bin");
        public string PackagePath
        {
            get { return packagePath; }
            set { SetProperty(ref packagePath, value); }
        }

        private RelayCommand selectPackageCmd;
        public ICommand SelectPackageCmd
        {
            get
            {
                if (selectPackageCmd == null)
                {
                    selectPackageCmd = new RelayCommand(PerformSelectPackageCmd);
                }
                return selectPackageCmd;
            }
        }

        private void PerformSelectPackageCmd(object commandParameter)
        {
            FolderBrowserDialog browserDialog = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(PackagePath))
            {
                browserDialog.SelectedPath = this.PackagePath;
            }
            if (browserDialog.ShowDialog() == DialogResult.OK)
            {
                PackagePath = browserDialog.SelectedPath;
            }
        }

        private double processValue;
        public double ProcessValue
        {
            get => processValue;
            set => SetProperty(ref processValue, value);
        }
        private RelayCommand zipPackage;
        public ICommand ZipPackage
        {
            get
            {
                if (zipPackage == null)
                {
                    zipPackage = new RelayCommand(PerformZipPackage);
                }
                return zipPackage;
            }
        }

        /// <summary>
        /// Both paths are checked before anything is disabled, so an early return leaves the form
        /// usable.
        /// </summary>
        private void PerformZipPackage(object commandParameter)
        {
            if (string.IsNullOrEmpty(PackagePath))
            {
                CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("SelectPackDir", "请选择安装包目录！"));

                return;
            }
            if (string.IsNullOrEmpty(this.TargetPath))
            {
                CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("SelectExpDir", "请选择存储路径！"));
                return;
            }

            // BeginInvoke queues the work on the UI dispatcher rather than a background thread, so
            // it runs after this handler returns.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.GridEnable = false;
                var files = Directory.GetFiles(PackagePath, "*.*", SearchOption.AllDirectories);

                string fileName = string.Empty;
                if (IsSoftWare) //打软件包
                {
                    var cfiles = files.ToList();
                    var copyrightFile = cfiles.FirstOrDefault(r => r.EndsWith(@"CopyRight.xml"));
                    if (string.IsNullOrEmpty(copyrightFile))
                    {
                        CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("VerNotFound", "未找到软件版本信息文件!"));
                        this.GridEnable = true;
                        CommonMethod.GCMemary();
                        Message = LanguageHelper.GetLanguageResource("PackageFailed", "打包失败！");
                        return;
                    }
                    CopyRightInfo copyRightInfo = new CopyRightInfo();
                    if (XmlHelper.DeSerializeData(copyrightFile, ref copyRightInfo))
                    {
                        fileName = copyRightInfo.SoftName + "_" + copyRightInfo.Version + ".zip";
                    }
                    else
                    {
                        CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("ParseVerionFailed", "软件版本文件解析失败!"));
                        this.GridEnable = true;
                        CommonMethod.GCMemary();
                        Message = LanguageHelper.GetLanguageResource("PackageFailed", "打包失败！");
                        return;
                    }
                }
                else
                {
                    // Uses the last backslash-separated segment, so "D:\Out\Pkg" gives "Pkg.zip".
                    // A path ending in a backslash gives ".zip".
                    fileName = PackagePath.Split('\\').Last() + ".zip";
                }

                string fileFullName = string.Empty;
                if (!string.IsNullOrEmpty(fileName))
                {
                    fileFullName = Path.Combine(TargetPath, fileName);

                    // An existing zip with the same name is deleted so the new package replaces
                    // it.
                    if (File.Exists(fileFullName))
                    {
                        File.Delete(fileFullName);
                    }
                }


                // The count includes .log files even though they are skipped, so when any are
                // present the progress ends below 96.
                int allFilesCount = files.Count();

                List<PackageFileInfo> pfilelist = new List<PackageFileInfo>();
                Dictionary<string, byte[]> zipFileInfos = new Dictionary<string, byte[]>();

                int fileCount = 0;
                foreach (var file in files)
                {
                    if (Path.GetExtension(file).ToLower() == ".log")
                    {
                        continue;
                    }
                    FileInfo fileInfo = new FileInfo(file);
                    // Produces a path relative to the package root with its leading backslash,
                    // such as "\Bin\a.dll". The upgrader appends this to its install root.
                    string filePath = file.Replace(PackagePath, string.Empty);
                    // FileVersion is null for files without version resources, such as xml or
                    // images.
                    string fileVersion = FileVersionInfo.GetVersionInfo(file).FileVersion;
                    PackageFileInfo pfInfo = new PackageFileInfo()
                    {
                        FileName = fileInfo.Name,
                        FilePath = filePath,
                        FileSize = fileInfo.Length,
                        LastChangeTime = fileInfo.LastWriteTime,
                        Version = fileVersion,
                        MD5 = CommonMethod.GetMD5ByMD5CryptoService(file)
                    };
                    pfilelist.Add(pfInfo);
                    // The file loop fills 0 to 96%. Writing the list sets 98%, and the finished
                    // zip sets 100%.
                    ProcessValue = (++fileCount) * 96.0 / allFilesCount;
                    Message = LanguageHelper.GetLanguageResource("Processing", "正在处理:") + filePath;
              
                    // Dictionary.Add throws on a duplicate key, so in software mode the folder
                    // must not already contain \Bin\SoftFileList.xml.
                    zipFileInfos.Add(filePath, File.ReadAllBytes(file));
                    CommonMethod.Delay(20, 5);
                }

                Message = LanguageHelper.GetLanguageResource("Compressing", "开始压缩... ...");
                if (IsSoftWare)
                {
                    // The list is serialized and encrypted with the same codec the upgrader uses
                    // to decrypt it, under the key the upgrader looks up.
                    byte[] buffer = XmlHelper.SerializeData(pfilelist);
                    byte[] cypher = null;
                    DataFileKeyCodec.EncryptData(buffer, ref cypher);
                    zipFileInfos.Add(@"\Bin\SoftFileList.xml", cypher);
                    Message = LanguageHelper.GetLanguageResource("Processing", "正在处理:") + @"/Bin/SoftFileList.xml";
                    ProcessValue = 98;
                }

                ZipHelper.ZipFiles(fileFullName, zipFileInfos, "", 0);
                ProcessValue = 100;
                zipFileInfos.Clear();
                CommonMethod.Delay(100, 10);
                pfilelist.Clear();
 
                CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("FilePackComp", "文件打包完成!"));
                this.GridEnable = true;
                CommonMethod.GCMemary();
                Message = LanguageHelper.GetLanguageResource("PackageSuccess", "打包成功！");
            }));

        }

        private string targetPath =Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        public string TargetPath
        {
            get { return targetPath; }
            set { SetProperty(ref targetPath, value); }
        }

        private RelayCommand selectTargetCmd;
        public ICommand SelectTargetCmd
        {
            get
            {
                if (selectTargetCmd == null)
                {
                    selectTargetCmd = new RelayCommand(PerformSelectTargetCmd);
                }
                return selectTargetCmd;
            }
        }

        private void PerformSelectTargetCmd(object commandParameter)
        {
            FolderBrowserDialog browserDialog = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(this.TargetPath))
            {
                browserDialog.SelectedPath = this.TargetPath;
            }
            if (browserDialog.ShowDialog() == DialogResult.OK)
            {
                this.TargetPath = browserDialog.SelectedPath;
            }
        }


        private bool isSoftWare = true;
        /// <summary>
        /// Selects software packaging, with the version file and encrypted list, or a plain zip of
        /// the folder. It defaults to software.
        /// </summary>
        public bool IsSoftWare
        {
            get => isSoftWare;
            set => SetProperty(ref isSoftWare, value);
        }

        private bool gridEnable = true;
        /// <summary>
        /// Set false while packing; the success path and both version-file failure paths set it
        /// true again.
        /// </summary>
        public bool GridEnable
        {
            get => gridEnable;
            set => SetProperty(ref gridEnable, value);
        }


        private string message;
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }
    }
}
