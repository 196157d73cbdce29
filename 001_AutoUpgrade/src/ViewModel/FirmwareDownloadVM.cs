/*
 * Backs a firmware download view with two lists: zip packages already stored under
 * ConstValue.HARDWARE_TEMP, and packages reported by the server named in the ServerAddress app
 * setting. The constructor starts both loads on separate background tasks and sends list changes
 * through the WPF dispatcher. Each cloud item is wired so that raising its RefreshLocal event
 * rescans the local folder. The SearchPackage command reloads the cloud list, either in full or
 * filtered by chip name. Linked visibility setters keep the cloud panel in one of three states
 * (loading, no network, data) and the local panel in one of two (nothing found, files shown).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AutoUpgrade.Controls;
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using Newtonsoft.Json;

namespace AutoUpgrade.ViewModel
{
    public class FirmwareDownloadVM : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// Current selection in the cloud list; this class only stores it.
        /// </summary>
        FirmwareInfo selectFrwFile;
        ObservableCollection<FirmwareInfo> cloudFileList = new ObservableCollection<FirmwareInfo>();
        //下载历史列表
        ObservableCollection<FirmwareInfo> localFrwFiles = new ObservableCollection<FirmwareInfo>();
        /// <summary>
        /// Both titles start as the bare localized label, and a space and the item count are added
        /// once files load, so 12 cloud packages give "&lt;label&gt; 12".
        /// </summary>
        string cloudTitle = LanguageHelper.GetLanguageResource("CloudLib", "云端库");
        /// <summary>
        /// Starting state: the cloud panel shows its loading tip and the local panel shows its
        /// not-found tip, both centered, until data arrives.
        /// </summary>
        VerticalAlignment leftStkVAling = VerticalAlignment.Center;
        Visibility noNetTipVisible = Visibility.Collapsed;
        Visibility loadingTipVisible = Visibility.Visible;
        Visibility cloudFileDataVisible = Visibility.Collapsed;
        VerticalAlignment localStkVAling = VerticalAlignment.Center;
        Visibility notFountTipVisible = Visibility.Visible;
        Visibility localFileVisible = Visibility.Collapsed;
        string localTitle = LanguageHelper.GetLanguageResource("LocalLib", "本地库");
        object selectLocalFile;
        string searchChipName;
        #endregion

        /// <summary>
        /// The two tasks run independently, so the local and cloud lists can fill in either order,
        /// and the constructor returns before either finishes.
        /// </summary>
        public FirmwareDownloadVM()
        {
            {
                // Setting this Visible collapses both tips, but the cloud task then sets
                // LoadingTipVisible, which collapses the data panel again until the request
                // finishes.
                CloudFileDataVisible = Visibility.Visible;
                // If the ServerAddress key is missing, AppSettings returns null and ToString
                // throws here in the constructor, before either task starts.
                string serverAddr = ConfigurationManager.AppSettings["ServerAddress"].ToString();

                //读取本地
                Task.Factory.StartNew(() =>
                {
                    // Bound ObservableCollections are changed through Dispatcher.Invoke because
                    // WPF rejects changes to a bound collection from a background thread; Invoke
                    // also blocks the task until the UI thread has applied each change.
                    Application.Current.Dispatcher.Invoke(new Action(() => LocalFrwFiles.Clear()));
                    // SearchOption.AllDirectories includes subfolders, so every zip anywhere under
                    // the folder is listed.
                    List<string> filePaths = Directory.GetFiles(ConstValue.HARDWARE_TEMP, "*.zip", SearchOption.AllDirectories).ToList();
                    foreach (var filePath in filePaths)
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        // The name without its extension is split on underscores: "fw_A1_2.0.zip"
                        // becomes "fw_A1_2.0", giving CardType "A1" from the second part and
                        // Version "2.0" from the last; a name with no underscore has no second
                        // part and throws.
                        FirmwareInfo fmware = new FirmwareInfo()
                        {
                            Name = fileInfo.Name,
                            CardType = fileInfo.Name.Replace(fileInfo.Extension, "").Split('_')[1],
                            LocalPath = fileInfo.FullName,
                            Version = fileInfo.Name.Replace(fileInfo.Extension, "").Split('_').Last(),
                            Operation = LanguageHelper.GetLanguageResource("Use", "使用"),
                        };
                        Application.Current.Dispatcher.Invoke(new Action(() => LocalFrwFiles.Add(fmware)));
                    }
                    // With no files found nothing changes here, so the not-found tip that was
                    // visible from the start stays shown.
                    if (LocalFrwFiles.Count > 0)
                    {
                        LocalFileVisible = Visibility.Visible;
                        LocalTitle = LanguageHelper.GetLanguageResource("LocalLib", "本地库") + " " + LocalFrwFiles.Count.ToString();
                    }
                });

                //读取云端
                Task.Factory.StartNew(() =>
                {
                    CloudFileList.Clear();
                    // Showing the loading tip also collapses the no-network tip and the data panel
                    // through the LoadingTipVisible setter.
                    LoadingTipVisible = Visibility.Visible;
                    CommonMethod.Delay(10, 10);
                    // The full list is fetched with a GET that carries AppConfig.Token.
                    string url = serverAddr + @"/HardwareUpgrade/GetAllFirmwareInfo";
                    try
                    {
                        string responses = HttpHelper.HttpGet(url, AppConfig.Token);
                        // A null response, a result with Successed false, and any exception in
                        // this block all end the same way: the no-network tip is shown, which
                        // hides the loading tip.
                        if (responses == null)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                NoNetTipVisible = Visibility.Visible;
                            }));
                            return;
                        }
                        WebResult result = JsonConvert.DeserializeObject<WebResult>(responses);
                        if (!result.Successed)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                NoNetTipVisible = Visibility.Visible;
                            }));
                            return;
                        }
                        else
                        {
                            // The envelope's Result payload is turned back into JSON text and
                            // parsed a second time as an array of FmwInfo.
                            FmwInfo[] fmws = JsonConvert.DeserializeObject<FmwInfo[]>(result.Result.ToString());
                            foreach (var fmw in fmws)
                            {
                                // The server's Package becomes the display Name and PackageUrl
                                // becomes URL; LocalPath stays unset for cloud items.
                                FirmwareInfo fmwInfo = new FirmwareInfo
                                {
                                    CardType = fmw.CardType,
                                    URL = fmw.PackageUrl,
                                    Name = fmw.Package,
                                    Version = fmw.Version
                                };
                                // Subscribing here lets any cloud item trigger a rescan of the
                                // local folder through Info_RefreshLocal.
                                fmwInfo.RefreshLocal += Info_RefreshLocal;
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    CloudFileList.Add(fmwInfo);
                                }));
                            }
                            // If the server returns an empty array, nothing collapses the loading
                            // tip, so it stays visible.
                            if (CloudFileList.Count > 0)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    CloudFileDataVisible = Visibility.Visible;
                                    // The count is appended to the title as it currently stands,
                                    // which at construction is still the bare label.
                                    CloudTitle = CloudTitle + " " + CloudFileList.Count.ToString();
                                }));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            NoNetTipVisible = Visibility.Visible;
                        }));
                    }

                });
            }
        }


        /// <summary>
        /// Repeats the constructor's folder scan, but changes LocalFrwFiles directly rather than
        /// through the dispatcher, so RefreshLocal has to be raised on the UI thread.
        /// </summary>
        void Info_RefreshLocal()
        {
            LocalFrwFiles.Clear();
            List<string> filePaths = Directory.GetFiles(ConstValue.HARDWARE_TEMP, "*.zip", SearchOption.AllDirectories).ToList();
            foreach (var filePath in filePaths)
            {
                FileInfo fileInfo = new FileInfo(filePath);
                FirmwareInfo fmware = new FirmwareInfo()
                {
                    Name = fileInfo.Name,
                    CardType = fileInfo.Name.Replace(fileInfo.Extension, "").Split('_')[1],
                    LocalPath = fileInfo.FullName,
                    Version = fileInfo.Name.Replace(fileInfo.Extension, "").Split('_').Last(),
                    Operation = LanguageHelper.GetLanguageResource("Use", "使用"),
                };
                LocalFrwFiles.Add(fmware);
            }
            // When the rescan finds no files the list is emptied, but the visibility and title
            // keep the values from the last scan.
            if (LocalFrwFiles.Count > 0)
            {
                LocalFileVisible = Visibility.Visible;
                LocalTitle = LanguageHelper.GetLanguageResource("LocalLib", "本地库") + " " + LocalFrwFiles.Count.ToString();
            }
        }

        #region 界面显示相关
        /// <summary>
        /// 界面上左侧TextBlBlock标题
        /// 列表项名称不一样
        /// </summary>
        public string CloudTitle
        {
            get => cloudTitle;
            set => SetProperty(ref cloudTitle, value);
        }

        public VerticalAlignment LeftStkVAling
        {
            get => leftStkVAling;
            set => SetProperty(ref leftStkVAling, value);
        }

        /// <summary>
        /// 无网络提示信息是否可见
        /// </summary>
        public Visibility NoNetTipVisible
        {
            get => noNetTipVisible;
            set
            {
                // The three cloud-panel setters act as a one-of-three switch: setting any of them
                // to Visible collapses the other two and sets the alignment, while setting
                // Collapsed changes nothing else. Because a cascade only ever assigns Collapsed,
                // it never sets off a further cascade.
                SetProperty(ref noNetTipVisible, value);
                //当NoNetTipVisible = Visibility.Visible时  
                if (value == Visibility.Visible)
                {
                    LoadingTipVisible = Visibility.Collapsed;
                    CloudFileDataVisible = Visibility.Collapsed;
                    LeftStkVAling = VerticalAlignment.Center;
                }
            }
        }
        /// <summary>
        /// 界面上加载中的提示信息是否显示
        /// </summary>
        public Visibility LoadingTipVisible
        {
            get => loadingTipVisible;
            set
            {
                SetProperty(ref loadingTipVisible, value);
                if (value == Visibility.Visible)
                {
                    NoNetTipVisible = Visibility.Collapsed;
                    CloudFileDataVisible = Visibility.Collapsed;
                    LeftStkVAling = VerticalAlignment.Center;
                }
            }
        }
        /// <summary>
        /// 获取到数据时,表示数据的visibility
        /// </summary>
        public Visibility CloudFileDataVisible
        {
            get => cloudFileDataVisible;
            set
            {
                SetProperty(ref cloudFileDataVisible, value);
                //当数据可见的时候
                if (value == Visibility.Visible)
                {
                    LoadingTipVisible = Visibility.Collapsed;
                    NoNetTipVisible = Visibility.Collapsed;
                    // Data is laid out from the top, whereas both tip states center their content.
                    LeftStkVAling = VerticalAlignment.Top;
                }
            }
        }

        public VerticalAlignment LocalStkVAling
        {
            get => localStkVAling;
            set
            {
                SetProperty(ref localStkVAling, value);
            }
        }
        /// <summary>
        /// 本地未找到任何文件提示信息
        /// </summary>
        public Visibility NotFountTipVisible
        {
            get => notFountTipVisible;
            set
            {
                // The local panel uses the same scheme with two states: showing either the
                // not-found tip or the file list collapses the other and sets LocalStkVAling.
                SetProperty(ref notFountTipVisible, value);
                if (value == Visibility.Visible)
                {
                    //未找到文件
                    LocalStkVAling = VerticalAlignment.Center;
                    LocalFileVisible = Visibility.Collapsed;
                }
            }
        }
        public Visibility LocalFileVisible
        {
            get => localFileVisible;
            set
            {
                SetProperty(ref localFileVisible, value);
                //当数据可见的时候
                if (value == Visibility.Visible)
                {
                    //显示文件
                    LocalStkVAling = VerticalAlignment.Top;
                    NotFountTipVisible = Visibility.Collapsed;
                }
            }
        }

        public string LocalTitle
        {
            get => localTitle;
            set => SetProperty(ref localTitle, value);
        }
        #endregion

        #region 云端数据绑定
        /// <summary>
        /// 绑定的是一个集合List(IC、FRW列表)
        /// </summary>
        public ObservableCollection<FirmwareInfo> CloudFileList
        {
            get => cloudFileList;
            set => SetProperty(ref cloudFileList, value);
        }

        public FirmwareInfo SelectFrwFile
        {
            get => selectFrwFile;
            set => SetProperty(ref selectFrwFile, value);
        }
        #endregion

        #region 本地数据绑定
        public ObservableCollection<FirmwareInfo> LocalFrwFiles
        {
            get => localFrwFiles;
            set => SetProperty(ref localFrwFiles, value);
        }

        //柱形列表选中项
        public object SelectLocalFile
        {
            get => selectLocalFile;
            set => SetProperty(ref selectLocalFile, value);
        }
        #endregion

        /// <summary>
        /// 固件包查询条件绑定
        /// </summary>
        public string SearchChipName
        {
            get => searchChipName;
            set => SetProperty(ref searchChipName, value);
        }

        RelayCommand searchPackage;
        /// <summary>
        /// The command is built on first access and the same instance is returned after that.
        /// </summary>
        public ICommand SearchPackage
        {
            get
            {
                if (searchPackage == null)
                    searchPackage = new RelayCommand(param => this.PerformSearchPackage(param));
                return searchPackage;
            }
        }

        /// <summary>
        /// Runs on the thread that executes the command, so unlike the constructor it changes the
        /// bound lists directly.
        /// </summary>
        private void PerformSearchPackage(object commandParameter)
        {
            try
            {
                // A missing ServerAddress key throws here, and the outer catch passes the
                // exception on to the caller.
                string serverAddr = ConfigurationManager.AppSettings["ServerAddress"].ToString();

                //查询全部
                if (SearchChipName == null)
                {
                    // Only a null SearchChipName selects the full list; an empty string is sent to
                    // the chip query below as a chip name.
                    string url = serverAddr + @"/HardwareUpgrade/GetAllFirmwareInfo";
                    try
                    {
                        string responses = HttpHelper.HttpGet(url, AppConfig.Token);
                        if (responses == null)
                        {
                            NoNetTipVisible = Visibility.Visible;
                            return;
                        }
                        WebResult result = JsonConvert.DeserializeObject<WebResult>(responses);
                        if (!result.Successed)
                        {
                            NoNetTipVisible = Visibility.Visible;
                            return;
                        }
                        else
                        {
                            // The list is cleared only after a successful response, so a failed
                            // request leaves the previous results in place.
                            CloudFileList.Clear();
                            FmwInfo[] fmws = JsonConvert.DeserializeObject<FmwInfo[]>(result.Result.ToString());
                            foreach (var fmw in fmws)
                            {
                                FirmwareInfo fmwInfo = new FirmwareInfo
                                {
                                    CardType = fmw.CardType,
                                    URL = fmw.PackageUrl,
                                    Name = fmw.Package,
                                    Version = fmw.Version
                                };
                                fmwInfo.RefreshLocal += Info_RefreshLocal;
                                CloudFileList.Add(fmwInfo);
                            }
                            if (CloudFileList.Count > 0)
                            {
                                CloudFileDataVisible = Visibility.Visible;
                                // The title is rebuilt from the bare label rather than appended
                                // to, so a search returning 3 and then one returning 5 ends with
                                // "<label> 5", not "<label> 3 5".
                                CloudTitle = LanguageHelper.GetLanguageResource("CloudLib", "云端库") + " " + CloudFileList.Count.ToString();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        NoNetTipVisible = Visibility.Visible;
                    }
                }
                else
                {
                    //查询指定
                    string url = serverAddr + @"/HardwareUpgrade/GetPackagesByChip";
                    // An anonymous object gives a body like {"ChipName":"ABC"} for a search text
                    // of ABC.
                    string body = JsonConvert.SerializeObject(new { ChipName = SearchChipName });
                    string respnose = HttpHelper.Post(url, body, AppConfig.Token);
                    // A null or empty response shows a failure dialog instead of the no-network
                    // tip and keeps the current list.
                    if (!string.IsNullOrEmpty(respnose))
                    {
                        WebResult result = JsonConvert.DeserializeObject<WebResult>(respnose);
                        if (!result.Successed)
                        {
                            NoNetTipVisible = Visibility.Visible;
                            return;
                        }
                        else
                        {
                            // Parsing happens before the clear, so a malformed payload throws with
                            // the old list still shown; in this branch such exceptions are not
                            // caught locally.
                            FmwInfo[] fmws = JsonConvert.DeserializeObject<FmwInfo[]>(result.Result.ToString());
                            CloudFileList.Clear();
                            foreach (var fmw in fmws)
                            {
                                FirmwareInfo fmwInfo = new FirmwareInfo
                                {
                                    CardType = fmw.CardType,
                                    URL = fmw.PackageUrl,
                                    Name = fmw.Package,
                                    Version = fmw.Version
                                };
                                fmwInfo.RefreshLocal += Info_RefreshLocal;
                                CloudFileList.Add(fmwInfo);
                            }
                            if (CloudFileList.Count > 0)
                            {
                                CloudFileDataVisible = Visibility.Visible;
                                CloudTitle = LanguageHelper.GetLanguageResource("CloudLib", "云端库") + " " + CloudFileList.Count.ToString();
                            }
                        }
                    }
                    else
                    {
                        CustomerMessageBox.ShowDialog(LanguageHelper.GetLanguageResource("QueryFailed", "查询失败!"));
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions from the chip query or the configuration read reach the command's
                // caller, while the full-list branch handles its own failures by showing the
                // no-network tip.
                throw;
            }
        }
    }
}
