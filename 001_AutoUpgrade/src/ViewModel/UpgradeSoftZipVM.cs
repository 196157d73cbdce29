/*
 * Lets the user pick an upgrade zip, works out which of its files differ from the installed
 * software, and then backs up and overwrites those files. After the dialog closes, a background
 * task unpacks the whole zip into ZipFileData, keyed by each entry's path. It decrypts the
 * \Bin\SoftFileList.xml entry into UpgradeFileInfo and keeps in DiffFileInfo every listed file
 * that is neither ignored nor matched locally. PerformUpgradeCmd later reads DiffFileInfo,
 * ZipFileData and softDir, so it depends on a detection having run first. The five panel
 * visibility properties keep at most one panel shown.
 */
using Microsoft.Win32;
using Nova.Codec.KeyCodec;
using log4net;
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Configuration;
using System.Linq;
using AutoUpgrade.Controls;

namespace AutoUpgrade.ViewModel
{
    public class UpgradeSoftZipVM : ViewModelBase
    {
        /// <summary>
        /// Replaced by reference during deserialization, so it holds only the latest package's file
        /// list.
        /// </summary>
        public List<PackageFileInfo> UpgradeFileInfo = new List<PackageFileInfo>();
        public List<PackageFileInfo> DiffFileInfo = new List<PackageFileInfo>();
        /// <summary>
        /// Holds the bytes of every zip entry in memory, keyed by entry path such as "\Bin\a.dll",
        /// which is the same form as PackageFileInfo.FilePath.
        /// </summary>
        public Dictionary<string, byte[]> ZipFileData = new Dictionary<string, byte[]>();

        private static readonly ILog logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private int replaceFileCount = 0;
        public int ReplaceFileCount
        {
            get { return replaceFileCount; }
            set { SetProperty(ref replaceFileCount, value); }
        }

        /// <summary>
        /// A percentage from 0 to 100 that is shared by the backup phase and the replace phase of
        /// one upgrade.
        /// </summary>
        private double curFileIndex = 0;
        public double CurFileIndex
        {
            get { return curFileIndex; }
            set { SetProperty(ref curFileIndex, value); }
        }

        private Visibility showProcessVisible = Visibility.Collapsed;
        public Visibility ShowProcessVisible
        {
            get { return showProcessVisible; }
            set { SetProperty(ref showProcessVisible, value); }
        }


        private Visibility tipsVisible = Visibility.Visible;

        private Visibility sameWithLocalVisible = Visibility.Collapsed;

        private Visibility watingVisible = Visibility.Collapsed;

        private bool upgradeEnable = false;
        public bool UpgradeEnable
        {
            get { return upgradeEnable; }
            set { SetProperty(ref upgradeEnable, value); }
        }

        private Visibility fileInfoVisible = Visibility.Collapsed;
        private Visibility errorInfoVisible = Visibility.Collapsed;

        /// <summary>
        /// Setting this Visible collapses the other four panels. Setting it Collapsed changes
        /// nothing else, so the nested setters never recurse back.
        /// </summary>
        public Visibility WatingVisible
        {
            get => watingVisible;
            set
            {
                SetProperty(ref watingVisible, value);
                if (value == Visibility.Visible)
                {
                    FileInfoVisible = Visibility.Collapsed;
                    ErrorInfoVisible = Visibility.Collapsed;
                    TipsVisible = Visibility.Collapsed;
                    SameWithLocalVisible = Visibility.Collapsed;
                }
            }
        }

        public Visibility SameWithLocalVisible
        {
            get => sameWithLocalVisible;
            set
            {
                SetProperty(ref sameWithLocalVisible, value);
                if (value == Visibility.Visible)
                {
                    FileInfoVisible = Visibility.Collapsed;
                    ErrorInfoVisible = Visibility.Collapsed;
                    TipsVisible = Visibility.Collapsed;
                    WatingVisible = Visibility.Collapsed;
                }
            }
        }

        public Visibility TipsVisible
        {
            get { return tipsVisible; }
            set
            {
                SetProperty(ref tipsVisible, value);
                if (value == Visibility.Visible)
                {
                    FileInfoVisible = Visibility.Collapsed;
                    ErrorInfoVisible = Visibility.Collapsed;
                    SameWithLocalVisible = Visibility.Collapsed;
                    WatingVisible = Visibility.Collapsed;
                }
            }
        }


        private string zipFilePath = null;
        public string ZipFilePath
        {
            get { return zipFilePath; }
            set { SetProperty(ref zipFilePath, value); }
        }

        public Visibility FileInfoVisible
        {
            get { return fileInfoVisible; }
            set
            {
                SetProperty(ref fileInfoVisible, value);
                if (value == Visibility.Visible)
                {
                    TipsVisible = Visibility.Collapsed;
                    ErrorInfoVisible = Visibility.Collapsed;
                    SameWithLocalVisible = Visibility.Collapsed;
                    WatingVisible = Visibility.Collapsed;
                }
            }
        }

        public Visibility ErrorInfoVisible
        {
            get { return errorInfoVisible; }
            set
            {
                SetProperty(ref errorInfoVisible, value);
                if (value == Visibility.Visible)
                {
                    FileInfoVisible = Visibility.Collapsed;
                    TipsVisible = Visibility.Collapsed;
                    SameWithLocalVisible = Visibility.Collapsed;
                    WatingVisible = Visibility.Collapsed;
                }
            }
        }


        private RelayCommand selectZipFileCommad;
        public ICommand SelectZipFileCommad
        {
            get
            {
                if (selectZipFileCommad == null)
                {
                    selectZipFileCommad = new RelayCommand(PerformSelectZipFileCommad);
                }
                return selectZipFileCommad;
            }
        }

        /// <summary>
        /// Resets progress and the old diff list before the dialog opens, so a cancelled dialog
        /// still leaves them cleared.
        /// </summary>
        private void PerformSelectZipFileCommad(object commandParameter)
        {
            ShowProcessVisible = Visibility.Collapsed;
            CurFileIndex = 0;
            DiffFileInfo.Clear();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = LanguageHelper.GetLanguageResource("ZipFile", "zip压缩文件") + "|*.zip";
            openFileDialog.Multiselect = false;
            openFileDialog.Title = LanguageHelper.GetLanguageResource("SelectUpPackage", "选择升级包文件");
            bool? dialogresult = openFileDialog.ShowDialog();
            if (true == dialogresult)
            {
                string fileName = openFileDialog.FileName;
                // Only starts the background task and returns at once; the task later switches to
                // one of the result panels.
                DetectingLoaclDiffence(fileName);
                WatingVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each failure leaves ErrorInfoVisible shown: an unreadable or empty zip, a missing list
        /// entry, a failed decryption or a failed deserialization. An exception thrown inside the
        /// task is logged by the faulted continuation, which also shows the error panel.
        /// </summary>
        private void DetectingLoaclDiffence(string fileName)
        {
            Task.Factory.StartNew(() =>
            {
                using (Stream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    ZipFileData = ZipHelper.UnZip(fs);
                }

                // The key matches the entry ZipToolsVM adds when it packs in software mode,
                // including the leading backslash.
                if (ZipFileData == null || ZipFileData.Count <= 0 ||
                    !ZipFileData.TryGetValue("\\Bin\\SoftFileList.xml", out var value))
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }

                if (!DataFileKeyCodec.DecryptData(value, out var source))
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }

                if (!XmlHelper.DeSerializeData<List<PackageFileInfo>>(source, ref this.UpgradeFileInfo))
                {
                    ErrorInfoVisible = Visibility.Visible;
                    return;
                }

                // If the IgnoreFileName setting is missing, ToUpper throws and the faulted
                // continuation reports it. Entries are uppercased but not trimmed, so "a.dll,
                // b.dll" yields " B.DLL", which matches no file name.
                string ignorfiles = ConfigurationManager.AppSettings["IgnoreFileName"].ToUpper();
                List<string> ignors = ignorfiles.Split(',').ToList<string>();

                // softDir is the parent of the application's base directory, so the install root
                // sits one level above this program's own folder. It is assigned only here.
                softDir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;

                logger.Info("Running Directory:" + softDir);
                var localFileInfos = CommonMethod.CaculatorFileInfos(softDir);
                foreach (var item in UpgradeFileInfo)
                {

                    // Ignored names are compared by file name alone and without case, so an
                    // ignored name matches in every folder.
                    if (ignors.Exists(r => r == item.FileName.ToUpper()))
                    {
                        continue;
                    }
                    // A file is a difference when no local entry is equal to it under
                    // PackageFileInfo's Equals, whether the file is missing locally or its
                    // contents have changed.
                    if (!localFileInfos.Exists(p => p.Equals(item)))
                    {
                        this.DiffFileInfo.Add(item);
                    }
                }

                logger.Info(string.Format("差异文件数量:{0}", this.DiffFileInfo.Count));

                if (this.DiffFileInfo.Count > 0)
                {
                    logger.Info(string.Format("绿色升级，升级文件{0}个", this.DiffFileInfo.Count));
                    ZipFilePath = fileName;
                    FileInfoVisible = Visibility.Visible;
                    ShowProcessVisible = Visibility.Visible;
                    ReplaceFileCount = this.DiffFileInfo.Count;
                    UpgradeEnable = true;
                     
                }
                else
                {
                    SameWithLocalVisible = Visibility.Visible;
                }
            }).ContinueWith(t =>
            {
                logger.Error(t.Exception.GetBaseException().Message);
                ErrorInfoVisible = Visibility.Visible;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private string softDir;

        private RelayCommand upgradeCmd;
        public ICommand UpgradeCmd
        {
            get
            {
                if (upgradeCmd == null)
                {
                    upgradeCmd = new RelayCommand(PerformUpgradeCmd);
                }
                return upgradeCmd;
            }
        }

        private Brush processBg=Brushes.Green;
        public Brush ProcessBg
        {
            get { return processBg; }
            set { SetProperty(ref processBg, value); }
        }

        private bool gridEnable = true;

        public bool GridEnable
        {
            get => gridEnable;
            set => SetProperty(ref gridEnable, value);
        }

        /// <summary>
        /// Backs up the whole install tree, then writes each differing file from ZipFileData. It
        /// restarts the software and exits only if the backup succeeded. One counter spans both
        /// phases. For example, with 40 installed files and 10 differences, totalCount is 50, so
        /// the backup ends at 80% and each replaced file adds 2%.
        /// </summary>
        private void PerformUpgradeCmd(object commandParameter)
        {
            ProcessBg = Brushes.Green;

            GridEnable = false;
            CommonMethod.ExitProcess();

            var orginFiles = Directory.GetFiles(softDir, "*.*", SearchOption.AllDirectories).ToList();
            int totalCount = orginFiles.Count + this.DiffFileInfo.Count;
            int bkIndex = 0;
            // The backup comes first, so no file is overwritten unless every original was copied.
            if (BackupSoftWare(orginFiles, "", ref bkIndex, totalCount))
            {
                foreach (var item in this.DiffFileInfo)
                {
                    try
                    {
                        logger.Info("准备替换文件:" + item.FilePath);
                        // A listed file that has no zip entry is not written, but it still
                        // advances the progress counter.
                        if (ZipFileData.TryGetValue(item.FilePath, out var value))
                        {
                            logger.Info("替换文件:" + item.FilePath);
                            string fullFileName2 = softDir + item.FilePath;
                            // Skips any entry whose path resolves outside softDir, for example
                            // "\..\x.dll". Such a skipped entry does not advance the progress
                            // counter.
                            if (!IsUnderDirectory(softDir, fullFileName2))
                            {
                                logger.Error("File path outside installation directory:" + item.FilePath);
                                continue;
                            }
                            var fileinfo = new FileInfo(fullFileName2);
                            DirectoryInfo directory = fileinfo.Directory;
                            if (!directory.Exists)
                            {
                                Directory.CreateDirectory(directory.FullName);
                            }
                            try
                            {
                                File.WriteAllBytes(fullFileName2, value);
                            }
                            catch (Exception)
                            {
                                // If the target cannot be written, for example because it is
                                // locked, the bytes go beside it with a ".rep" suffix instead.
                                File.WriteAllBytes(fullFileName2 + ".rep", value);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure of one file is logged and the loop moves on; that file does
                        // not advance the progress counter.
                        logger.Error(ex.Message);
                        continue;
                    }

                    CurFileIndex = (++bkIndex) * 100.0 / totalCount;

                    CommonMethod.Delay(20, 10);
                }
                CommonMethod.StartProcess(softDir);
                CommonMethod.GCMemary();
                App.Exit(0);


            }
            else
            {
                ProcessBg = Brushes.Red;
                CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("BackupFailed", "备份文件失败!"));
            }


        }

        /// <summary>
        /// Deletes any earlier backup in the backup folder, then copies every file into it with its
        /// relative layout kept. The first exception stops the copy and returns false, which can
        /// leave a partial backup. index is passed by reference so the caller continues counting
        /// progress from where the backup stopped.
        /// </summary>
        private bool BackupSoftWare(List<string> backFiles, string loaclpath, ref int index, int totalCount)
        {
            try
            {
         
                string bkdir = Path.Combine(ConstValue.SOFTWARE_BACKUP, loaclpath);
               
                if (Directory.Exists(bkdir))
                {
                    Directory.Delete(bkdir, true);
                }

                Directory.CreateDirectory(bkdir);
                foreach (var backfilepath in backFiles)
                {
                    // Strips the install root from each path, leaving "\Bin\a.dll". The leading
                    // backslash is then trimmed, because Path.Combine returns a rooted second
                    // argument unchanged and would point the copy back at the original.
                    string fpath = backfilepath.Replace(softDir, "");
                    string fullFileName = Path.Combine(bkdir, fpath.TrimStart('\\'));

                    string dir = new FileInfo(fullFileName).Directory.FullName;
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.Copy(backfilepath, fullFileName, true);
                    CurFileIndex = (++index) * 100.0 / totalCount;
                    CommonMethod.Delay(10, 10);
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A trailing separator is added to the root so that "C:\Soft" does not also accept
        /// "C:\SoftX\...". GetFullPath resolves ".." segments before the case-insensitive prefix
        /// test.
        /// </summary>
        private static bool IsUnderDirectory(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
