/*
 * Drives an updater window with two flows that share UI state in this view model. The chip-package
 * flow asks a gateway for a software ID, a package list and a chip library, and turns the list
 * into rows, marking versions already recorded as installed. It then downloads the pending zips in
 * parallel, merges them into the parent folder of the running program with a backup copy used for
 * restore, records what was installed and restarts the configured executable. The software flow
 * posts the local name and version to an upgrade server and picks an incremental or full package,
 * which the download and install commands then fetch and apply. Several Visibility setters hide
 * their sibling states when set visible, so one assignment switches the window's page state.
 */
using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using ICUpdateServer.ModeData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.Codec.KeyCodec;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using ICUpdateServer.ModeData;
using System.Security.Cryptography.X509Certificates;
namespace AutoUpgrade.ViewModel
{
    public class AutoUpgradeVM : ViewModelBase
    {
        #region 芯片升级

        /// <summary>
        /// 获取软件类型URL
        /// </summary>
        string _softwareTypeURL = ConfigurationManager.AppSettings["GatewayAddress"] + "/gateway/apis?vnnox=";
        /// <summary>
        /// Every gateway request is the base address plus "/gateway/apis?vnnox=" followed by one of
        /// these relative paths, Base64-encoded by EncodeUrlPart before it is appended.
        /// </summary>
        string _partsoftwareTypeURL = "v1/pingboss-management-service/dll/software";

        /// <summary>
        /// 获取芯片库
        /// </summary>
        private string _chipLibraryURL = ConfigurationManager.AppSettings["GatewayAddress"] + "/gateway/apis?vnnox=";
        /// <summary>
        /// 获取完整地址：域名+参数
        /// </summary>
        string _partChipLibraryURL = "v1/pingboss-management-service/ic/public";

        /// <summary>
        /// b包更新列表
        /// </summary>
        string _icUpdateListURL = ConfigurationManager.AppSettings["GatewayAddress"] + "/gateway/apis?vnnox=";
        /// <summary>
        /// b包更新列表
        /// </summary>
        string _partUpdateListURL = "v1/pingboss-management-service/dll/page?%24filter=software_id%20eq%201%20and%20status%20eq%200&%24orderBy=create_at%20desc";

        /// <summary>
        /// Local zip paths queued in DownloadFiles, cleared at the start of each batch and handed
        /// to ZipHelper.MergeZipsToDirectory afterwards; it holds every queued path, whatever its
        /// download outcome.
        /// </summary>
        List<string> _localDownLoadFiles = new List<string>();//下载的文件路径

        /// <summary>
        /// 芯片包下载目录
        /// </summary>
        string _icDownloadDir;

        /// <summary>
        /// 芯片更新使用的字段
        /// </summary>
        List<HasUpdatedICInfo> _hasUpdatedICInfo = new List<HasUpdatedICInfo>();

        /// <summary>
        /// Holds every package row including the CommonFile entry; DownloadFiles queues downloads
        /// from this list and its rows carry the per-download status.
        /// </summary>
        ICUIMode _icAndCommonFileInfos = new ICUIMode();

        /// <summary>
        /// Holds the same rows minus CommonFile entries; the UI binds to it, and it decides whether
        /// anything is pending and what gets written to the installed-record file.
        /// </summary>
        ICUIMode _icUIInfos = new ICUIMode();
        public ICUIMode ICUIInfos
        {
            get => _icUIInfos;
            set => SetProperty(ref _icUIInfos, value);
        }
        /// <summary>
        /// 当前选中的IC信息
        /// </summary>
        public OneICMode SelectedICItem
        {
            get => _selectedICItem;
            set => SetProperty(ref _selectedICItem, value);
        }

        OneICMode _selectedICItem = new OneICMode();

        /// <summary>
        /// 是否启用更新
        /// </summary>
        public bool UpdateEnable
        {
            get => _updateEnable;
            set => SetProperty(ref _updateEnable, value);
        }

        /// <summary>
        /// Starts true and is set false by DetectICUpgraderInfo when every listed package is
        /// already recorded as installed.
        /// </summary>
        bool _updateEnable = true;

        /// <summary>
        /// 正在检测软件与芯片更新
        /// </summary>
        public bool IsICUpdateDetecting { get; set; }

        /// <summary>
        /// 芯片更新的检测
        /// </summary>
        public void DetectICUpgraderInfo()
        {
            // Raised before the background task starts and cleared in its finally block, so it
            // drops back to false on both the early-return paths and on exceptions.
            IsICUpdateDetecting = true;
            // All gateway calls run on a pool thread; the three requests are sequential, because
            // the second needs the software ID from the first and the third annotates rows built
            // from the second.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    #region 获取软件类型的ID

                    // Fallback ID used when the software list can't be fetched, is empty, or has
                    // no matching product.
                    int softtypeID = 1;//当前软件类型的ID
                    string response = HttpHelper.GetHttpResponse(_softwareTypeURL + EncodeUrlPart(_partsoftwareTypeURL));
                    logger.Info("获取软件类型ID：" + response);
                    if (response != null)
                    {
                        var productInfo = JsonConvert.DeserializeObject<ProductInfo>(response);
                        if (productInfo != null && productInfo.ProductList.Count > 0)
                        {
                            // A missing SoftType setting falls back to a fixed default name.
                            string softType = ConfigurationManager.AppSettings["SoftType"] == null ? "LCT" : ConfigurationManager.AppSettings["SoftType"].ToString();
                            // Matches when the configured name contains the product name, so a
                            // setting "AB-Pro" selects a product named "AB"; with several matches
                            // the first in server order wins.
                            var selectedProduct = productInfo.ProductList.Where(p => softType.Contains(p.Name)).FirstOrDefault();
                            if (selectedProduct != null)
                            {
                                softtypeID = selectedProduct.ID;
                            }
                        }
                    }

                    #endregion


                    #region 解析芯片更新信息

                    // Normal publishing queries status 1, any other publish state queries status
                    // 0.
                    int productEnvironment = PublishState == PublishType.Normal ? 1 : 0;
                    // Rebuilds the filter with the resolved software ID and status, replacing the
                    // default path set at construction and dropping its ordering clause.
                    _partUpdateListURL = $"v1/pingboss-management-service/dll/page?%24filter=software_id%20eq%20{softtypeID}%20and%20status%20eq%20{productEnvironment}";//公测版的，正式版是1

                    string responseUpdateInfo = HttpHelper.GetHttpResponse(_icUpdateListURL + EncodeUrlPart(_partUpdateListURL));
                    logger.Info("获取芯片更新列表返回结果：" + responseUpdateInfo);
                    // No answer from the gateway leaves the first tab selected and skips the chip
                    // flow.
                    if (responseUpdateInfo == null)
                    {
                        SelectedTabIndex = 0;
                        return;
                    }

                    var icUpdateInfo = JsonConvert.DeserializeObject<ICUpdateInfo>(responseUpdateInfo);
                    // Loads the installed-package records written by OnAllICUpdateCommand;
                    // DataConvert uses them to flag rows already installed, and without the file
                    // the list stays empty and every row counts as pending.
                    if (File.Exists(ConstValue.ICUPDATE_CONFIG))
                    {
                        XmlHelper.DeSerializeData(ConstValue.ICUPDATE_CONFIG, ref _hasUpdatedICInfo);
                    }

                    #region UI数据转换
                    // Replaces both row lists from the response; on a null response it returns
                    // early and the lists keep their previous contents.
                    DataConvert(icUpdateInfo);
                    if (_icUIInfos == null || _icUIInfos.ICInfoList.Count == 0)
                    {
                        SelectedTabIndex = 0;
                        return;
                    }

                    // Every row is already installed, so the IC tab stays hidden and the update
                    // button is disabled.
                    if (_icUIInfos.ICInfoList.Where(i => i.HasUpdated == false).FirstOrDefault() == null)
                    {
                        SelectedTabIndex = 0;
                        UpdateEnable = false;

                    }
                    else
                    {
                        // At least one pending package switches to the IC tab and writes the flag
                        // file read elsewhere.
                        SelectedTabIndex = 1;

                        SetICUpdateInfo();
                    }
                    #endregion

                    #endregion



                    #region 解析硬件厂商

                    // The chip library only fills in TradeName; if this request fails the rows
                    // keep an empty or earlier trade name and the tab choice above already stands.
                    string responseChipLibrary = HttpHelper.GetHttpResponse(_chipLibraryURL + EncodeUrlPart(_partChipLibraryURL));
                    if (responseChipLibrary == null)
                    {
                        return;
                    }
                    var icLibaryInfo = JsonConvert.DeserializeObject<ChipsLibraryInfo>(responseChipLibrary);
                    if (icLibaryInfo == null || icLibaryInfo.ChipInfoList.Count == 0)
                    {
                        return;
                    }
                    foreach (var item in _icUIInfos.ICInfoList)
                    {
                        // A row matches a library entry only when both the chip ID and the IC type
                        // agree.
                        var chipInfo = icLibaryInfo.ChipInfoList.
                            Where(c => c.ChipId == item.ICCode && c.Type == item.Type).
                            FirstOrDefault();

                        if (chipInfo == null)
                        {
                            item.TradeName = "";
                            continue;
                        }
                        item.TradeName = chipInfo.FactoryName;

                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    // Any exception in the three requests or in parsing is logged and ends the
                    // detection; rows built before the failure remain.
                    logger.Error(ex.Message);
                }
                finally
                {
                    IsICUpdateDetecting = false;
                }

            });
        }

        /// <summary>
        /// 将字符串编码为一个Base64字符串
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string EncodeUrlPart(string url)
        {
            // The gateway takes the relative API path as a Base64 string of its UTF-8 bytes in the
            // vnnox query value; the result is appended without further URL escaping.
            byte[] encbuff = Encoding.UTF8.GetBytes(url);
            string encodedUserName = Convert.ToBase64String(encbuff);
            return encodedUserName;
        }

        /// <summary>
        /// 数据格式转换
        /// </summary>
        /// <param name="icUpdateInfo"></param>
        private void DataConvert(ICUpdateInfo icUpdateInfo)
        {
            // A null response leaves both lists and ICUIInfos untouched.
            if (icUpdateInfo == null)
            {
                return;
            }

            // Clears the lists currently bound before building fresh ones, so a caller never sees
            // a mix of old and new rows.
            _icUIInfos.ICInfoList.Clear();
            _icAndCommonFileInfos.ICInfoList.Clear();


            // Builds into new ICUIMode objects and swaps them in at the end; ICUIInfos is assigned
            // through its property so bindings get the change notification.
            ICUIMode tempICUIInfos = new ICUIMode();
            ICUIMode tempICCommonUIInfos = new ICUIMode();
            tempICUIInfos.Total = icUpdateInfo.Total;
            tempICCommonUIInfos.Total = icUpdateInfo.Total;
            foreach (var item in icUpdateInfo.ICInfoList)
            {
                bool hasCurrentSoft = false;

                // Versions are compared as bare digit strings: "V5.3.1" becomes "531".
                string currentSoftVer = LocalSoftVer.Replace("V","").Replace("v","").Replace(".", "");
                foreach (var soft in item.SoftwareInfoList)
                {
                    // A server entry may list several versions separated by ';': "V5.3.1;v5.3.2"
                    // becomes ["531","532"].
                    string[] sVer = soft?.Version.Replace("V","").Replace("v","").Replace(".", "").Split(';');
                    for (int i = 0; i < sVer.Length; i++)
                    {
                        // The test is substring containment on the local digits, so with local
                        // "531" a server version "53" or "31" also counts as supporting this
                        // software.
                        if (currentSoftVer.Contains(sVer[i]))
                        {
                            hasCurrentSoft = true;
                            break;
                        }
                    }

                }
                // Packages that list no version matching the running software are left out of both
                // lists.
                if (!hasCurrentSoft)
                {
                    continue;
                }
                OneICMode temp = new OneICMode();
                temp.Type = item.Type;
                // Name and code come from the first driver or decode chip entry; a package of
                // these types with an empty chip list keeps the defaults of a new OneICMode.
                switch (temp.Type)
                {
                    case ICType.DriverIC:
                        if (item.DriverIcList.Count > 0)
                        {
                            // The "Chip_" prefix is removed from driver chip names before display.
                            temp.ICName = item.DriverIcList[0].ChipName.Replace("Chip_", "");
                            temp.ICCode = item.DriverIcList[0].DecimalDigit;
                        }
                        break;
                    case ICType.LightIC:
                        if (item.DecodeIcList.Count > 0)
                        {
                            temp.ICName = item.DecodeIcList[0].ChipName;
                            temp.ICCode = item.DecodeIcList[0].DecimalDigit;
                        }
                        break;
                    // CommonFile rows use code 0, so the installed-record lookup below keys them
                    // by version alone.
                    case ICType.CommonFile:
                        temp.ICName = "CommonFiles";
                        temp.ICCode = 0;
                        break;
                    default:
                        temp.ICName = "";
                        temp.ICCode = 0;
                        break;
                }
                temp.FileName = item.Name;
                temp.Version = item.Version;
                // Description follows the configured language: "zh-CN" or "Chinese" in any case
                // picks the Chinese text, anything else the English one.
                if (ConstValue.Language.ToUpper() == "ZH-CN" || ConstValue.Language.ToUpper() == "CHINESE")
                {
                    temp.Description = item.ChineseIntroduction;
                }
                else
                {
                    temp.Description = item.EnglishIntroduction;
                }

                // Removes the "T" date/time separator from the server timestamp without inserting
                // a space.
                temp.UpdateDateTime = item.CreateAt.Replace("T", "");
                temp.Address = item.Address;
                if (_hasUpdatedICInfo != null && _hasUpdatedICInfo.Count() > 0)
                {
                    // A row counts as installed when a stored record has the same chip code and
                    // version; a newer version of the same chip stays pending.
                    var cur = _hasUpdatedICInfo.Where(ic => ic.ICCode == temp.ICCode && ic.Version == temp.Version).FirstOrDefault();
                    if (cur != null)
                    {
                        temp.HasUpdated = true;
                    }
                }

                // Every row goes into the combined list, CommonFile entries included, so they are
                // downloaded too.
                tempICCommonUIInfos.ICInfoList.Add(temp);

                // CommonFile rows are kept out of the UI list and so never shown, counted as
                // pending, or recorded as installed.
                if (temp.Type == ICType.CommonFile)
                {
                    continue;
                }
                tempICUIInfos.ICInfoList.Add(temp);
            }

            _icAndCommonFileInfos = tempICCommonUIInfos;
            ICUIInfos = tempICUIInfos;
        }




        /// <summary>
        /// 修改芯片更新检测的信息
        /// </summary>
        private void SetICUpdateInfo()
        {
            //更新配置，让ICUpdate使用
            string icUpdateInfoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2012\Config\ICUpdateInfo.txt");

            // The flag file is recreated with "True" so other programs reading it know chip
            // updates exist; one SoftType value redirects it to a separate config folder that is
            // created first if missing.
            string softType = ConfigurationManager.AppSettings["SoftType"] == null ? "LCT" : ConfigurationManager.AppSettings["SoftType"].ToString();
            if (!string.IsNullOrEmpty(softType))
            {
                if (softType == "CabinetTool")
                {
                    if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig")))
                    {
                        Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig"));
                    }
                    icUpdateInfoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig\ICUpdateInfo.txt");
                }
            }

            // Deleting first and then writing produces a fresh file whose content is only "True".
            if (File.Exists(icUpdateInfoFile))
            {
                File.Delete(icUpdateInfoFile);
            }

            File.WriteAllText(icUpdateInfoFile, "True");

        }
        #region 第二页显示




        /// <summary>
        /// b包更新
        /// </summary>
        public ICommand ICUpdateCommand
        {
            get
            {
                // A new RelayCommand is built on every read of this property.
                return new RelayCommand(OnICUpdateCommand);
            }
        }



        public ICommand AllICUpdateCommand
        {
            get
            {
                return new RelayCommand(OnAllICUpdateCommand);
            }
        }
        private void OnICUpdateCommand(object obj)
        {

        }

        private void OnAllICUpdateCommand(object obj)
        {
            // Empties the zip, backup and extracted folders so leftovers from an earlier run can't
            // be merged or restored.
            CommonMethod.DeleteFolder(ConstValue.ICUPDATE_ZIP);
            CommonMethod.DeleteFolder(ConstValue.ICUPDATE_BACKUP);
            CommonMethod.DeleteFolder(ConstValue.ICUPDATE_FILES);

            // Only rows from the UI list count here, so a batch holding nothing but CommonFile
            // entries is treated as nothing to update.
            var icUpdateInfo = _icUIInfos.ICInfoList.
                      Where(i => i.HasUpdated == false).
                      FirstOrDefault();
            if (icUpdateInfo == null)
            {
                logger.Error("没有需要更新的芯片");
                return;
            }
            // Blocks until every queued download has finished or failed; statuses are written by
            // the downloader callback.
            DownloadFiles();


            // Checks the combined list, so success of the CommonFile download alone is enough to
            // continue.
            var downSucceedFiles = _icAndCommonFileInfos.ICInfoList.
                    Where(i => i.DownLoadStatu == DownLoadStatu.succeed).
                    FirstOrDefault();
            if (downSucceedFiles == null)
            {
                logger.Error("全部下载失败");
                return;
            }
            // Extracts the queued zips into one folder, which is then merged into the program
            // folder.
            ZipHelper.MergeZipsToDirectory(_localDownLoadFiles, ConstValue.ICUPDATE_FILES);

            CommonMethod.ExitProcess();

            // The target is the parent of the folder holding this updater, for example "C:\App"
            // when the updater runs from "C:\App\Upgrade".
            string softDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string parentDir = Directory.GetParent(softDir)?.FullName;


            // Copies the target files that the update will replace into the backup folder before
            // anything is overwritten.
            CommonMethod.CopyMatchingFiles(ConstValue.ICUPDATE_FILES, parentDir, ConstValue.ICUPDATE_BACKUP);

            // A failed merge is undone by merging the backup copy back, and then the installed
            // records are not rewritten.
            if (!CommonMethod.MergeDirectories(ConstValue.ICUPDATE_FILES, parentDir))
            {
                CommonMethod.MergeDirectories(ConstValue.ICUPDATE_BACKUP, parentDir);
            }
            else
            {
                // The record list is rebuilt from the UI rows instead of appended to, so records
                // for packages the server no longer lists are dropped.
                _hasUpdatedICInfo.Clear();
                foreach (var item in _icUIInfos.ICInfoList)
                {
                    if (item.Type == ICType.CommonFile)//不记录全量包
                    {
                        continue;
                    }
                    // Rows already marked installed keep their record, and rows downloaded in this
                    // run are added; failed downloads are left out so they stay pending next time.
                    if (item.HasUpdated || item.DownLoadStatu == DownLoadStatu.succeed)//已经保存了的需要一直保存，保存成功的也要保存
                    {

                        _hasUpdatedICInfo.Add(new HasUpdatedICInfo()
                        {
                            ICCode = item.ICCode,
                            ICName = item.ICName,
                            Version = item.Version,
                            Type = item.Type,
                        });
                    }

                }
                // Persists the records that DetectICUpgraderInfo reads on the next detection.
                XmlHelper.SerializeData(ConstValue.ICUPDATE_CONFIG, _hasUpdatedICInfo);
            }

            // StartExeName must be set in app settings; a missing key throws here after the files
            // were already merged.
            string fileName = ConfigurationManager.AppSettings["StartExeName"].ToString();

            // Restarts the configured program from the updated folder and then ends the updater,
            // whether the merge succeeded or was rolled back.
            Process.Start(parentDir + @"\" + fileName);

            App.Exit(0);
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        private void DownloadFiles()
        {
            // Target paths below are formed by plain concatenation, so this folder constant has to
            // end with its own separator.
            _icDownloadDir = ConstValue.ICUPDATE_ZIP;
            if (!Directory.Exists(_icDownloadDir))
            {
                Directory.CreateDirectory(_icDownloadDir);
            }

            // At most three downloads run at once; the downloader's own default would be four.
            MultiFileDownloader multiFileDownloader = new MultiFileDownloader(maxParallelDownloads: 3);

            // 设置下载状态更改的回调
            multiFileDownloader.DownloadStatusChanged += (status) =>
            {
                // The handler runs on downloader threads, up to three at once, and is called
                // several times per file; only the final completed or failed notifications change
                // a row's status.
                if (status.IsCompleted)
                {
                    //这里需要加ICInfoList的，因为全量的已经下载完了，所以不会执行下面的方法
                    var icUpdateInfo = _icUIInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault();
                    // Rows are matched by download URL; CommonFile rows exist only in the combined
                    // list, so the UI list is updated only when a matching row exists there.
                    if (icUpdateInfo != null)
                    {
                        _icUIInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault().DownLoadStatu = DownLoadStatu.succeed;
                    }

                    _icAndCommonFileInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault().DownLoadStatu = DownLoadStatu.succeed;

                }
                else if (status.IsFailed)
                {
                    // Failures are recorded the same way, so OnAllICUpdateCommand can skip failed
                    // rows when rebuilding the installed records.
                    var icUpdateInfo = _icUIInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault();
                    if (icUpdateInfo != null)
                    {
                        _icUIInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault().DownLoadStatu = DownLoadStatu.failed;
                    }
                    _icAndCommonFileInfos.ICInfoList.Where(i => i.Address == status.Url).FirstOrDefault().DownLoadStatu = DownLoadStatu.failed;

                }

            };

            // Cleared per batch so the merge step only sees zips from this run.
            _localDownLoadFiles.Clear();

            List<KeyValuePair<string, string>> downLoads = new List<KeyValuePair<string, string>>();
            foreach (var item in _icAndCommonFileInfos.ICInfoList)
            {

                // Installed rows are not downloaded again, and their status stays as it was.
                if (item.HasUpdated)//已经更新过了
                {
                    continue;
                }
                // Each download maps the server address to "<zip folder><FileName>.zip"; rows
                // sharing a FileName would write the same local file.
                downLoads.Add(new KeyValuePair<string, string>(item.Address, _icDownloadDir + item.FileName + ".zip"));
                item.DownLoadStatu = DownLoadStatu.DownLoading;

                _localDownLoadFiles.Add(_icDownloadDir + item.FileName + ".zip");
            }

            // Returns only after every download thread has joined, which is why
            // OnAllICUpdateCommand can read the statuses right after it.
            multiFileDownloader.DownloadFiles(downLoads);//这个方法是阻塞的，必须全部执行完成

        }
        #endregion
        #endregion




        #region 软件升级




        /// <summary>
        /// 升级类型
        /// </summary>
        public UpgradeEnum Mode { get; internal set; }
        public string SoftName { get; internal set; }
        /// <summary>
        /// Compared against server versions in DataConvert, sent in the upgrade request, and used
        /// in cache folder names and manual-file matching.
        /// </summary>
        public string LocalSoftVer { get; internal set; }

        /// <summary>
        /// Package root on the FTP server; the incremental flow appends "/Bin" and each file's path
        /// to it.
        /// </summary>
        public string SotfFTPUrl { get; internal set; }

        /// <summary>
        /// Direct HTTP address of a full installer; used when the server reports that the file
        /// exists.
        /// </summary>
        public string OBSUrl { get; internal set; }
        public PublishType PublishState { get; internal set; }
        /// <summary>
        /// Read by GetUpgradeTerm, while PerformCloseCmd reads Mode; the two are separate
        /// properties and are set independently.
        /// </summary>
        public UpgradeEnum UpgradeEnum { get; set; }

        /// <summary>
        /// Chosen during detection of a full package and tells the download command whether to use
        /// HTTP or FTP.
        /// </summary>
        public DownEnum DownEnum { get; set; }
        /// <summary>
        /// The package picked by DetectUpgraderInfo; the download and install commands read its
        /// version and package type.
        /// </summary>
        public AutoUpgrade.Entities.SoftwareInfo UpdateSoftInfo { get; set; }
        /// <summary>
        /// 差异文件集合
        /// </summary>
        readonly List<PackageFileInfo> diff = new List<PackageFileInfo>();

        /// <summary>
        /// Reset to false at the start of every detection and set true only by SetExistsUpgrade.
        /// </summary>
        public bool ExistUpgrade { get; internal set; } = false;
        public bool IsDetecting { get; set; }

        /// <summary>
        /// Only one SoftType value changes the look: a light grey background and a different button
        /// style resource; others keep the defaults set in the field initializers.
        /// </summary>
        public void SetUISytle(string softType)
        {
            if (softType == "CabinetTool")
            {
                AutoUpgradeBG = new SolidColorBrush(Color.FromRgb(236, 236, 236));
                ButtonStyle = (Style)Application.Current.FindResource("CabinetToolButtonSytle");
            }
        }
        /// <summary>
        /// 检测软件以及芯片的升级
        /// </summary>
        public void DetectUpgraderInfo()
        {
            // Both file lists are cleared on the calling thread before the background task starts,
            // so a repeated detection can't append to old results.
            diff.Clear();
            local.Clear();

            // ServerAddress must exist in app settings; a missing key throws here on the calling
            // thread, before IsDetecting is raised.
            string serverAddr = ConfigurationManager.AppSettings["ServerAddress"].ToString();
            IsDetecting = true;


            Task.Factory.StartNew(() =>
            {
                // ExistUpgrade is reset before any request, so it stays false on every failure
                // path.
                ExistUpgrade = false;
                try
                {
                    string serverPath = serverAddr + @"/SoftwareUpgrade/GetSoftwareUpgradeReqs";
                    string extensionType = "";

                    string ip = CommonMethod.GetIpAddress() ;
                    string productType = SoftName;
                    // The request body is built by string concatenation; PublishState is sent as
                    // its numeric value and ExtensionType is always empty here.
                    string requestParameter = "{\"Name\":\"" + SoftName + "\",\"Version\":\"" + LocalSoftVer + "\",\"PublishState\":\"" + ((int)PublishState).ToString() + "\",\"ProductType\":\"" + productType + "\",\"DownloadIP\":\"" + ip + "\",\"ExtensionType\":\"" + extensionType + "\"}";

                    // HttpHelper.Post takes the session token from AppConfig; a null response is
                    // treated as no network.
                    string response = HttpHelper.Post(serverPath, requestParameter, AppConfig.Token);

                    logger.Info(response);
                    //-------------------------服务器无响应-------------------
                    if (response == null)
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }


                    // An unparsable reply or one flagged unsuccessful is also shown as the
                    // no-network state.
                    var updateResult = JsonConvert.DeserializeObject<WebResult>(response);
                    if (updateResult == null || updateResult.Successed == false)
                    {
                        NoNetVersionVisible = Visibility.Visible;
                        return;
                    }
                    //1、结果为null---没有更新或者无需更新
                    if (string.IsNullOrEmpty(updateResult.Result.ToString().Trim('[', ']')))
                    {
                        //------------没有更新
                        NoNewVesionVisible = Visibility.Visible;
                        // An empty Result, or one that is only brackets such as "[]", means no
                        // upgrade is available.
                        return;
                    }
                    //2、------------------------检查是否存在合适地升级包列表--------------
                    var softInfos = JsonConvert.DeserializeObject<AutoUpgrade.Entities.SoftwareInfo[]>(updateResult.Result.ToString());
                    // With several packages the incremental one is preferred; otherwise the first
                    // one in server order is used.
                    if (softInfos.Length > 1)
                    {
                        UpdateSoftInfo = softInfos.FirstOrDefault(r => r.PackageType == "增量");
                        if (UpdateSoftInfo == null)
                        {
                            UpdateSoftInfo = softInfos[0];
                        }
                    }
                    else if (softInfos.Length == 1)
                    {
                        UpdateSoftInfo = softInfos[0];
                    }

                    // Also reached when the server returns an empty array literal with content
                    // that deserializes to no entries.
                    if (UpdateSoftInfo == null)
                    {
                        //没有更新
                        NoNewVesionVisible = Visibility.Visible;
                        return;

                    }
                    //更新内容
                    var updateDesc = JsonConvert.DeserializeObject<JObject>(UpdateSoftInfo.Description);
                    // The description is a JSON object holding a "Chinese" and an "English" text;
                    // a missing key shows an empty text.
                    if (ConstValue.Language.ToUpper() == "ZH-CN" || ConstValue.Language.ToUpper() == "CHINESE")
                    {
                        if (updateDesc.TryGetValue("Chinese", out JToken lang))
                        {
                            UpgradeInfo = lang.ToString();
                        }
                        else
                        {
                            UpgradeInfo = "";

                        }
                    }
                    else
                    {
                        if (updateDesc.TryGetValue("English", out JToken lang))
                        {
                            UpgradeInfo = lang.ToString();
                        }
                        else
                        {
                            UpgradeInfo = "";
                        }
                    }

                    // Removes cached downloads for any other target version while keeping a
                    // partial download of this one, so a retry can resume.
                    DeleteCacheInstallFile(UpdateSoftInfo.Version);
                    #region 检查升级
                    //1、获取增量更新的差异文件集合
                    if (UpdateSoftInfo.PackageType == "增量" || string.IsNullOrEmpty(UpdateSoftInfo.PackageType))
                    {
                        // Incremental packages, and packages with no type, need the FTP server to
                        // list and compare files.
                        bool ftpConnect = FTPHelper.Instance.CheckFTP();
                        if (!ftpConnect)
                        {
                            NoNetVersionVisible = Visibility.Visible;
                            return;
                        }

                        // IgnoreFileName is a comma-separated list, uppercased here so
                        // ComparesLocalFiles can compare names without regard to case.
                        List<string> exceuteFiles = ConfigurationManager.AppSettings["IgnoreFileName"].ToUpper().Split(',').ToList();//获取不需要更新的文件的名称
                        SotfFTPUrl = UpdateSoftInfo.PackageUrl;

                        List<string> firFiles = FTPHelper.Instance.GetFileDirectoriesList(SotfFTPUrl + "/Bin",1);

                        // A Bin folder without SoftFileList.xml is treated as no upgrade, because
                        // there is nothing to compare against.
                        if (!firFiles.Exists(r => r.ToUpper().Contains("SOFTFILELIST.XML")))
                        {
                            NoNewVesionVisible = Visibility.Visible;
                            return;
                        }
                        ComparesLocalFiles(exceuteFiles);
                        logger.Info(string.Format("差异文件数量:{0}", diff.Count));
                        // Any remaining difference means an upgrade; with none, the flag file is
                        // rewritten with "False" and the latest-version panel is shown.
                        if (diff.Count > 0)
                        {
                            //有升级
                            SetExistsUpgrade();
                        }
                        else
                        {
                            //----------------没有更新 
                            string upgradeInfoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2012\Config\UpgradeInfo.txt");
                            if (File.Exists(upgradeInfoFile))
                            {
                                File.Delete(upgradeInfoFile);
                            }
                            File.WriteAllText(upgradeInfoFile, "False");
                            IsLatestVersion = Visibility.Visible;
                        }
                    }
                    else
                    {
                        logger.Info(UpdateSoftInfo.PackageUrl?? "");
                        SotfFTPUrl = UpdateSoftInfo.PackageUrl;
                        OBSUrl = UpdateSoftInfo.ObsUrl;

                        // A full package prefers the HTTP address when the file exists there,
                        // otherwise any .exe in the FTP package folder; DownEnum records which
                        // source the download command must use.
                        if (HttpHelper.CheckIfFileExists(OBSUrl))
                        {
                            SetExistsUpgrade();
                            GetUpgradeTerm();
                            DownEnum = DownEnum.HTTP;
                        }
                        else
                        {
                            List<string> setupNames = FTPHelper.Instance.GetFileList(SotfFTPUrl, "exe");

                            if (setupNames.Count > 0)
                            {
                                SetExistsUpgrade();
                                GetUpgradeTerm();
                                DownEnum = DownEnum.FTP;
                            }
                            else
                            {
                                NoNewVesionVisible = Visibility.Visible;
                                return;
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any exception ends detection in the no-new-version state, not the no-network
                    // state.
                    logger.Info(ex.Message);
                    NoNewVesionVisible = Visibility.Visible;
                }
                finally
                {
                    IsDetecting = false;
                }
            });
        }

        /// <summary>
        /// 删除缓存的安装包
        /// </summary>
        /// <param name="verison"></param>
        private void DeleteCacheInstallFile(string verison)
        {
            // The cache root is created if missing so the listing below can't fail on a first run.
            if (!Directory.Exists(ConstValue.SOFTWARE_TEMP))
            {
                Directory.CreateDirectory(ConstValue.SOFTWARE_TEMP);
            }
            string[] directories = Directory.GetDirectories(ConstValue.SOFTWARE_TEMP);

            foreach (string item in directories)
            {
                try
                {
                    // Cache folders are named "<local version>&<target version>"; those with
                    // another target are deleted, while a name without '&' throws, is logged and
                    // is left in place.
                    if (Path.GetFileName(item).Split('&')[1] != verison)
                    {
                        CommonMethod.DeleteFolder(item);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                }
            }

        }


        /// <summary>
        /// 获取检查升级的时间
        /// </summary>
        private void GetUpgradeTerm()
        {

            // Acts only when remindState is set; with a found upgrade at startup the updater exits
            // without showing the dialog, otherwise the exe configuration is saved.
            if (remindState)
            {
                // The log line shows how many days have passed since the term file was created by
                // EditRemindStateConfig.
                logger.Info(string.Format("{0}-{1}== {2}", DateTime.Now, File.GetCreationTime(upDataTermFile),
               (DateTime.Now - File.GetCreationTime(upDataTermFile)).TotalDays));

                if (remindState && UpgradeEnum == UpgradeEnum.Stratup)
                {
                    App.Exit(0);
                }
                else
                {
                    var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    if (UpgradeEnum == UpgradeEnum.Stratup)
                    {
                        configFile.AppSettings.Settings["AutoStartState"].Value = false.ToString();
                    }
                    configFile.Save(ConfigurationSaveMode.Modified);
                }
            }

        }

        /// <summary>
        /// 对比本地文件是否存在。
        /// </summary>
        private void ComparesLocalFiles(List<string> exeNames)
        {
            //下载软文件列表
            MemoryStream stream;
            // The file list is downloaded into memory and decrypted before parsing; it is never
            // written to disk.
            FTPHelper.Instance.Download(SotfFTPUrl + @"/Bin/SoftFileList.xml", out stream);
            DataFileKeyCodec.DecryptData(stream.ToArray(), out byte[] outdata);
            stream.Close();
            List<PackageFileInfo> packageFileInfos = new List<PackageFileInfo>();
            // The decrypted bytes are XML describing every file of the server package.
            XmlHelper.DeSerializeData(outdata, ref packageFileInfos);

            // BaseDirectory ends with a separator, so for "C:\App\Upgrade\" GetParent gives
            // "C:\App\Upgrade" and Parent gives "C:\App": the program folder one level above the
            // updater.
            softDir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            logger.Info("Running Directory:" + softDir);
            // Kept in a field because PerformInstallCmd uses its count to size the progress bar.
            local = CommonMethod.CaculatorFileInfos(softDir);

            //存在服务器列表不存在本地列表中的文件集合
            foreach (var item in packageFileInfos)
            {
                //不存在
                if (!local.Exists(p => p.Equals(item)))
                {
                    // A server entry with no equal local entry (by PackageFileInfo.Equals) needs
                    // updating; local files missing from the server list are never removed.
                    diff.Add(item);
                }
            }

            //提示框优化:需要升级的文件名，如果全部都在忽略文件列表中则不升级
            bool ret = true;
            // If every differing file is on the ignore list the upgrade is dropped: with diff
            // {a.dll, b.cfg} and ignore {B.CFG} it stays, with ignore {A.DLL, B.CFG} it is
            // cleared.
            foreach (var item in diff)
            {
                if (!exeNames.Exists(r => r.ToUpper() == item.FileName.ToUpper()))
                {
                    ret = false;
                    break;
                }
            }
            if (ret) diff.Clear();
        }
        /// <summary>
        /// 存在更新的处理操作
        /// </summary>
        private void SetExistsUpgrade()
        {
            // Same file-location rule as SetICUpdateInfo, but for the software flag; other
            // programs read "True" from it.
            string upgradeInfoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2012\Config\UpgradeInfo.txt");

            string softType = ConfigurationManager.AppSettings["SoftType"] == null ? "LCT" : ConfigurationManager.AppSettings["SoftType"].ToString();
            if (!string.IsNullOrEmpty(softType))
            {
                if (softType == "CabinetTool")
                {
                    if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig")))
                    {
                        Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig"));
                    }
                    upgradeInfoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2022\CabinetToolLibConfig\UpgradeInfo.txt");
                }
            }

            logger.Info(upgradeInfoFile);
            if (File.Exists(upgradeInfoFile))
            {
                File.Delete(upgradeInfoFile);
            }
            // Set before the UI properties so the flag is already true when the visibilities
            // change.
            ExistUpgrade = true;
            //logo信息
            File.WriteAllText(upgradeInfoFile, "True");
            //---------存在更新----------
            HasNewVerVisible = Visibility.Visible;
            //--------确定更新按钮-------
            ConfirmVisible = Visibility.Visible;
            // Confirm and Close are shown together; each hides the download and install buttons.
            CloseVisible = Visibility.Visible;

        }


        /// <summary>
        /// 0 is the software-upgrade page and 1 the chip-update page; DetectICUpgraderInfo switches
        /// between them.
        /// </summary>
        int _selectedTabIndex = 0;

        /// <summary>
        /// 这个是页面的页签
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                SetProperty(ref _selectedTabIndex, value);
            }
        }





        #region 第一页显示

        /// <summary>
        /// 提示信息框的显示
        /// </summary>
        Visibility tipVisible = Visibility.Visible;
        /// <summary>
        /// Showing the tip hides the detailed upgrade text, and UpgradeInfoVisible does the
        /// reverse, so only one of the two is visible.
        /// </summary>
        public Visibility TipVisible
        {
            get => tipVisible;
            set
            {
                SetProperty(ref tipVisible, value);
                if (value == Visibility.Visible)
                {
                    UpgradeInfoVisible = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// 软件版本检测控件的显示
        /// </summary>
        Visibility detectingVersionVisible;
        /// <summary>
        /// The five status panels (detecting, no new version, latest version, new version, no
        /// network) form a group where setting one visible collapses the other four.
        /// </summary>
        public Visibility DetectingVersionVisible
        {
            get => detectingVersionVisible;
            set
            {
                SetProperty(ref detectingVersionVisible, value);
                if (value == Visibility.Visible)
                {
                    IsLatestVersion = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// 当前已经是最新版本控件的显示
        /// </summary>
        Visibility noNewVesionVisible = Visibility.Collapsed;
        /// <summary>
        /// Shown when no upgrade exists or detection failed with an exception.
        /// </summary>
        public Visibility NoNewVesionVisible
        {
            get => noNewVesionVisible;
            set
            {
                SetProperty(ref noNewVesionVisible, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    IsLatestVersion = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// 当前已经是最新版本切需要提示关闭后不再提示
        /// </summary>
        Visibility isLatestVersion = Visibility.Collapsed;
        /// <summary>
        /// Shown only after an incremental comparison found no differing files.
        /// </summary>
        public Visibility IsLatestVersion
        {
            get => isLatestVersion;
            set
            {
                SetProperty(ref isLatestVersion, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// 新版本信息显示
        /// </summary>
        Visibility hasNewVerVisible = Visibility.Collapsed;
        /// <summary>
        /// Set by SetExistsUpgrade; the rest of the status group is collapsed.
        /// </summary>
        public Visibility HasNewVerVisible
        {
            get => hasNewVerVisible;
            set
            {
                SetProperty(ref hasNewVerVisible, value);
                if (value == Visibility.Visible)
                {
                    DetectingVersionVisible = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    IsLatestVersion = Visibility.Collapsed;
                    NoNetVersionVisible = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// 无网络连接显示
        /// </summary>

        Visibility noNetVersion = Visibility.Collapsed;
        /// <summary>
        /// Shown when the server gives no usable answer or the FTP check fails.
        /// </summary>
        public Visibility NoNetVersionVisible
        {
            get => noNetVersion;
            set
            {
                SetProperty(ref noNetVersion, value);
                if (value == Visibility.Visible)
                {
                    IsLatestVersion = Visibility.Collapsed;
                    NoNewVesionVisible = Visibility.Collapsed;
                    HasNewVerVisible = Visibility.Collapsed;
                    DetectingVersionVisible = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// 详细信息
        /// </summary>
        Visibility upgradeInfoVisible = Visibility.Collapsed;
        public Visibility UpgradeInfoVisible
        {
            get => upgradeInfoVisible;
            set
            {
                SetProperty(ref upgradeInfoVisible, value);
                if (value == Visibility.Visible)
                {
                    TipVisible = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        Visibility processVisible = Visibility.Collapsed;
        public Visibility ProcessVisible
        {
            get => processVisible;
            set
            {
                SetProperty(ref processVisible, value);
            }
        }

        /// <summary>
        /// 结果图标控件
        /// </summary>
        Visibility successIconVisible = Visibility.Collapsed;
        public Visibility SuccessIconVisible
        {
            get => successIconVisible;
            set
            {

                SetProperty(ref successIconVisible, value);
            }
        }
        /// <summary>
        /// 结果失败显示
        /// </summary>
        Visibility failedIconVisible = Visibility.Collapsed;
        public Visibility FailedIconVisible
        {
            get => failedIconVisible;
            set
            {

                SetProperty(ref failedIconVisible, value);
            }
        }

        /// <summary>
        /// 按钮显示
        /// </summary>
        Visibility btnStackPanVisible = Visibility.Visible;
        public Visibility BtnStackPanVisible
        {
            get => btnStackPanVisible;
            set
            {
                SetProperty(ref btnStackPanVisible, value);
            }
        }

        /// <summary>
        /// 结果信息显示控件
        /// </summary>
        Visibility downloadResVisible = Visibility.Collapsed;
        public Visibility DownloadResVisible
        {
            get => downloadResVisible;
            set
            {
                SetProperty(ref downloadResVisible, value);
            }
        }


        #region 按钮组
        /// <summary>
        /// 确认按钮
        /// </summary>
        Visibility confirmVisible = Visibility.Collapsed;
        /// <summary>
        /// Confirm and Close hide the download and install buttons; Download and Install in turn
        /// hide Confirm, Close and the remind checkbox, which gives the button row its step-by-step
        /// states.
        /// </summary>
        public Visibility ConfirmVisible
        {
            get => confirmVisible;
            set
            {
                SetProperty(ref confirmVisible, value);
                if (value == Visibility.Visible)
                {
                    DownloadBtnVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        Visibility closeVisible = Visibility.Visible;
        public Visibility CloseVisible
        {
            get => closeVisible;
            set
            {
                SetProperty(ref closeVisible, value);
                if (value == Visibility.Visible)
                {
                    DownloadBtnVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;

                }
            }
        }

        /// <summary>
        /// 下载按钮
        /// </summary>
        Visibility downloadBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// Visible before a download and again after a failed one, so the user can retry.
        /// </summary>
        public Visibility DownloadBtnVisible
        {
            get => downloadBtnVisible;
            set
            {
                SetProperty(ref downloadBtnVisible, value);
                if (value == Visibility.Visible)
                {
                    ConfirmVisible = Visibility.Collapsed;
                    CloseVisible = Visibility.Collapsed;
                    InstallBtnVisible = Visibility.Collapsed;
                    RemindStateVisibility = Visibility.Collapsed;

                }

            }
        }
        /// <summary>
        /// 安装按钮
        /// </summary>
        Visibility installBtnVisible = Visibility.Collapsed;
        /// <summary>
        /// Shown after a successful download, or again after a failed install attempt.
        /// </summary>
        public Visibility InstallBtnVisible
        {
            get => installBtnVisible;
            set
            {
                SetProperty(ref installBtnVisible, value);
                if (value == Visibility.Visible)
                {
                    if (value == Visibility.Visible)
                    {
                        ConfirmVisible = Visibility.Collapsed;
                        CloseVisible = Visibility.Collapsed;
                        DownloadBtnVisible = Visibility.Collapsed;
                        RemindStateVisibility = Visibility.Collapsed;

                    }
                }

            }
        }
        #endregion


        private ICommand confirmUpgrade;
        public ICommand ConfirmUpgrade
        {
            get
            {
                if (confirmUpgrade == null)
                {
                    confirmUpgrade = new RelayCommand(PerformConfirmUpgrade);
                }
                return confirmUpgrade;
            }
        }
        /// <summary>
        /// Moves from the prompt to the detail page: the upgrade text and download button replace
        /// the tip and the confirm button.
        /// </summary>
        private void PerformConfirmUpgrade(object commandParameter)
        {

            TipVisible = Visibility.Collapsed;//隐藏
            ConfirmVisible = Visibility.Collapsed;//隐藏
            DownloadBtnVisible = Visibility.Visible; ;
            UpgradeInfoVisible = Visibility.Visible;
            RemindStateVisibility = Visibility.Collapsed;
        }

        private ICommand closeCmd;
        public ICommand CloseCmd
        {
            get
            {
                if (closeCmd == null)
                {
                    closeCmd = new RelayCommand(PerformCloseCmd);
                }
                return closeCmd;
            }
        }

        /// <summary>
        /// In startup mode a timestamp is written to the tag file before exiting, replacing any
        /// older one.
        /// </summary>
        private void PerformCloseCmd(object commandParameter)
        {
            string existsTempFile = Path.Combine(ConstValue.UPGRADE_TEMP, "UpgradeTag.txt");
            string destPath = ConstValue.UPGRADE_TEMP1;
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }
            // Compares Mode, not UpgradeEnum; outside startup mode the app exits without writing
            // the tag.
            if (Mode == UpgradeEnum.Stratup)
            {
                if (File.Exists(existsTempFile))
                    File.Delete(existsTempFile);
                File.WriteAllText(existsTempFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            App.Exit(0);
        }

        /// <summary>
        /// 服务器上的更新信息
        /// </summary>
        string upgradeInfo = "";
        /// <summary>
        /// Holds the language-specific description chosen in DetectUpgraderInfo.
        /// </summary>
        public string UpgradeInfo
        {
            get => upgradeInfo;
            set => SetProperty(ref upgradeInfo, value);
        }


        private ICommand downloadCmd;
        public ICommand DownloadCmd
        {
            get
            {
                if (downloadCmd == null)
                {
                    downloadCmd = new RelayCommand(PerformDownloadCmd);
                }
                return downloadCmd;
            }
        }
        /// <summary>
        /// Retry limit shared by both full-download paths.
        /// </summary>
        readonly int maxTries = 3; // 最大重试次数
        /// <summary>
        /// Stored as a field and reset in PerformDownloadCmd, so the budget of three attempts
        /// covers one download command, not each call.
        /// </summary>
        int tries = 0; // 当前尝试次数

        /// <summary>
        /// Incremental packages download each differing file; full packages download one installer
        /// over HTTP or FTP, resuming from whatever is already on disk.
        /// </summary>
        private void PerformDownloadCmd(object commandParameter)
        {
            tries = 0;
            // Hides buttons and old results and resets colours to green before progress is shown.
            StepDownloadInit();
            bool isComplate = false;//是否完成
            bool isSuccess = false;

            //下载增量文件
            downloadDir = Path.Combine(ConstValue.SOFTWARE_TEMP, LocalSoftVer + '&' + UpdateSoftInfo.Version);


            // The folder is named "<local version>&<target version>", which is the pattern
            // DeleteCacheInstallFile parses to keep this cache.
            if (!Directory.Exists(downloadDir))
            {
                Directory.CreateDirectory(downloadDir);
            }
            // Any type other than the full-package value takes the per-file path, including an
            // empty type.
            if (UpdateSoftInfo.PackageType != "全量")
            {
                // The per-file download is queued onto the UI dispatcher, and the loop below waits
                // until it sets isComplate.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Files already in the cache count as progress, so a resumed download starts
                    // its bar partly filled.
                    List<string> existsFiles = Directory.GetFiles(downloadDir, "*.*", SearchOption.AllDirectories).ToList();//已经下载的文件列表
                    int existsFileCount = existsFiles.Count;
                    //已经下载的文件数，累计文件下载数就从它开始
                    fileIndex = existsFileCount;

                    SetProcessValue(fileIndex);
                    // DownloadFile returns true whether or not it succeeded, so the wait below
                    // always ends; isSuccess carries the outcome.
                    isComplate = DownloadFile(downloadDir, existsFiles, existsFileCount, ref downloadFiles, out isSuccess);
                }));
                ProcessVisible = Visibility.Visible;
                // Polls every 100 ms through CommonMethod.Delay until the dispatched work has run.
                while (!isComplate)
                {

                    CommonMethod.Delay(100);
                }
                BtnStackPanVisible = Visibility.Visible;
            }
            else
            {
                //全量下载
                logger.Info(string.Format("下载类型：{0}", DownEnum));
                if (DownEnum == DownEnum.HTTP)
                {
                    FullOBSDownload(out isSuccess);
                }
                else
                {
                    FullFTPDownload(out isSuccess);
                }
            }
            // Both paths end here, where the dispatcher updates the buttons and the result text.
            DownLoadResultDisplay(isSuccess);
        }

        /// <summary>
        /// Downloads the full installer from OBSUrl into the cache folder, resuming at the current
        /// file length and polling the file size for progress.
        /// </summary>
        private void FullOBSDownload(out bool isSuccess)
        {
            isSuccess = false;
            long obsFileSize = 0;
            // The local name is "<SoftwareName> <Version>.exe" inside the cache folder.
            downloadSetup = downloadDir + @"//" + UpdateSoftInfo.SoftwareName + " " + UpdateSoftInfo.Version + ".exe";


            try
            {
                // An empty file is created first so its length can be read as the resume offset.
                if (!File.Exists(downloadSetup))
                {
                    FileStream f = File.Create(downloadSetup);
                    f.Close();
                }
                FileInfo fileInfo = new FileInfo(downloadSetup);

                obsFileSize = HttpHelper.GetFileSize(OBSUrl);

                // A negative remote size is treated as a failure without starting the transfer.
                if (obsFileSize < 0)
                {
                    logger.Info("下载失败obsFileSize < 0");
                    return;
                }

                // A local file exactly as long as the remote one is taken as already downloaded:
                // success with no transfer.
                if (fileInfo.Length == obsFileSize)
                {
                    isSuccess = true;
                    return;
                }
                // The transfer runs on a worker task while this method polls the file size; the
                // task returns true on success.
                var task = Task.Factory.StartNew(() =>
                {
                    logger.Info("下载地址：" + OBSUrl);
                    // Start time and upgrade info are saved before the transfer and again after
                    // success.
                    FTPHelper.Instance.DownloadBeginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);

                    logger.Info(string.Format("{0}下载开始{1}", downloadSetup, DateTime.Now));
                    // Each attempt re-reads the file length so a retry continues where the
                    // previous one stopped instead of restarting.
                    while (tries++ < maxTries)
                    {
                        try
                        {
                            fileInfo = new FileInfo(downloadSetup);
                            long offset = fileInfo.Length;
                            HttpHelper.Download(OBSUrl, downloadSetup, offset);
                            FTPHelper.Instance.DownloadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            FTPHelper.Instance.IsDownLoadCompleted = true;
                            CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);
                            logger.Info(string.Format("{0}下载成功{1}", downloadSetup, DateTime.Now));
                            return true; // 下载成功，跳出重试循环
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.ToString());
                            // On the third failure the task gives up; earlier failures wait two
                            // seconds and try again.
                            if(tries== maxTries)
                            {
                                logger.Error("三次重连失败！");
                                return false; // 达到最大重试次数，下载失败
                            }
                           

                            Thread.Sleep(2000); // 等待2秒后重试
                            continue;
                        }
                    }
                  return false;
                });
                // A short pause gives the task time to start before polling begins.
                CommonMethod.Delay(100);
                ProcessVisible = Visibility.Visible;
                // Progress polling stops when the file reaches the remote size or the task ends.
                while (fileInfo.Length < obsFileSize && !task.IsCompleted)
                {

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Percent of bytes on disk: 30 MB of 120 MB shows 25.00; text is capped at
                        // "100".
                        ProcessValue = (fileInfo.Length * 100.0 / obsFileSize);
                        ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                    }));
                    CommonMethod.Delay(500, 10);
                    fileInfo = new FileInfo(downloadSetup);
                }
                // Blocks until the task finishes and takes its result as the outcome.
                isSuccess = task.Result;
            }
            catch (Exception ex)
            {
                // An exception outside the task, such as failing to create the local file, leaves
                // isSuccess false.
                logger.Error("下载失败" + ex);
            }
        }
        /// <summary>
        /// 校验FTP服务端证书是否有效
        /// </summary>
        /// <param name="sender">发送FTP请求的对象</param>
        /// <param name="certificate">服务端返回的证书</param>
        /// <param name="chain">证书链</param>
        /// <param name="sslPolicyErrors">证书链验证错误代码</param>
        /// <returns></returns>
        protected bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // 如果证书有效，则返回true
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// Same resume-and-poll scheme as FullOBSDownload, but over FTP, using the first .exe
        /// listed in the package folder and keeping its server file name.
        /// </summary>
        private void FullFTPDownload(out bool isSuccess)
        {
            isSuccess = false;
            List<string> setupNames = FTPHelper.Instance.GetFileList(SotfFTPUrl, "exe");
            if (setupNames.Count > 0)
            {
                string setup = SotfFTPUrl + @"//" + setupNames[0];
                downloadSetup = downloadDir + @"//" + setupNames[0];
                // A negative size returns with failure, after the empty local file has already
                // been created.
                long size = FTPHelper.Instance.GetFileSize(setup);

                if (!File.Exists(downloadSetup))
                {
                    FileStream f = File.Create(downloadSetup);
                    f.Close();
                }
                FileInfo fileInfo = new FileInfo(downloadSetup);
                if (size < 0)
                {
                    return;
                }

                var task = Task.Factory.StartNew(() =>
                {
                    // The completion flag is reset so a failed run can't report success left over
                    // from an earlier download.
                    FTPHelper.Instance.IsDownLoadCompleted = false;
                    FTPHelper.Instance.DownloadBeginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);
                    while (tries++ < maxTries)
                    {
                        try
                        {
                            fileInfo = new FileInfo(downloadSetup);
                            long offset = fileInfo.Length;
                            FTPHelper.Instance.Download(setup, downloadSetup, offset);
                            FTPHelper.Instance.DownloadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            FTPHelper.Instance.IsDownLoadCompleted = true;
                            CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);
                            logger.Info("下载完成");
                            // Success returns the completion flag, which was just set true.
                            return FTPHelper.Instance.IsDownLoadCompleted; // 下载成功，跳出重试循环
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.ToString());
                            if (tries == maxTries)
                            {
                                logger.Error("三次重连失败！");
                                return FTPHelper.Instance.IsDownLoadCompleted; // 达到最大重试次数，下载失败
                            }
                            Thread.Sleep(2000); // 等待2秒后重试
                            continue;
                        }
                    }
                    return FTPHelper.Instance.IsDownLoadCompleted;
                });

                //等待启动
                CommonMethod.Delay(100);
                ProcessVisible = Visibility.Visible;
                // Percent of bytes on disk, polled about every 500 ms until the size is reached or
                // the task ends.
                while (fileInfo.Length < size && !task.IsCompleted)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ProcessValue = (fileInfo.Length * 100.0 / size);
                        ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                    }));
                    CommonMethod.Delay(500, 10);
                    fileInfo = new FileInfo(downloadSetup);
                }

                // Blocks until the task finishes, then reports its result.
                isSuccess = task.Result;
            }

        }


        /// <summary>
        /// 显示下载结果
        /// </summary>
        /// <param name="isSuccess"></param>
        private void DownLoadResultDisplay(bool isSuccess)
        {
            // Runs synchronously on the UI thread because the callers may be on other threads.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                BtnStackPanVisible = Visibility.Visible;
                // Success shows the install button and a green result; failure shows the download
                // button again for a retry with a red result.
                if (isSuccess)
                {
                    InstallBtnVisible = Visibility.Visible;
                    ResultString = LanguageHelper.GetLanguageResource("DownloadCmoplate", "下载完成");
                    ResultBg = Brushes.Green;
                    SuccessIconVisible = Visibility.Visible;
                    FailedIconVisible = Visibility.Collapsed;
                }
                else
                {
                    DownloadBtnVisible = Visibility.Visible;
                    ResultString = LanguageHelper.GetLanguageResource("DownloadError", "下载失败,请检查网络!");
                    ResultBg = Brushes.Red;
                    SuccessIconVisible = Visibility.Collapsed;
                    FailedIconVisible = Visibility.Visible;
                }
                ProcessVisible = Visibility.Collapsed;
                DownloadResVisible = Visibility.Visible;
            }));


        }

        /// <summary>
        /// Resets the result area and colours before a new download; ProcessFg turns red later if a
        /// file fails.
        /// </summary>
        private void StepDownloadInit()
        {
            DownloadBtnVisible = Visibility.Collapsed;
            BtnStackPanVisible = Visibility.Collapsed;
            SuccessIconVisible = Visibility.Collapsed;
            FailedIconVisible = Visibility.Collapsed;
            DownloadResVisible = Visibility.Collapsed;
            ResultBg = Brushes.Green;
            ProcessFg = Brushes.Green;
        }

        double processValue = 0.0;
        public double ProcessValue
        {
            get => processValue;
            set => SetProperty(ref processValue, value);
        }

        /// <summary>
        /// Downloads each differing file into a mirror of its server path under the cache folder,
        /// skipping files already cached with the right size; the return value only means
        /// "finished", and downloadResult holds the outcome.
        /// </summary>
        public bool DownloadFile(string downloadDir,
                                        List<string> exisFiles,
                                        int index,
                                        ref List<string> downloadFiles,
                                        out bool downloadResult)
        {
            downloadResult = false;
            int fileIndex = index;
            // Starts from an empty list and, on success, ends with downloaded plus previously
            // cached files.
            downloadFiles.Clear();
            // Points the FTP helper at the configured root before the connection check.
            FTPHelper.Instance.FTPURI = ConstValue.FTP_URI;
            if (FTPHelper.Instance.CheckFTP())
            {
                //---------------3、ftp连接成功 开始下载
                foreach (var packageFile in diff)
                {
                    string downdir = downloadDir;
                    // A path with a folder part gets a matching subfolder: "\Bin\Lang\en.xml"
                    // trimmed to "Bin\Lang\en.xml" gives "<cache>\Bin\Lang"; a top-level file
                    // stays in the cache root.
                    if (packageFile.FilePath.TrimStart('\\').IndexOf('\\') > 0)
                    {
                        downdir = downloadDir + @"\" + packageFile.FilePath.TrimStart('\\').Substring(0, packageFile.FilePath.TrimStart('\\').LastIndexOf('\\'));
                        if (!Directory.Exists(downdir))
                        {
                            Directory.CreateDirectory(downdir);
                        }
                    }

                    //下载文件至本地下载目录
                    string file = Path.Combine(downdir, packageFile.FileName);


                    // A cached file is reused only when its full path matches and its length
                    // equals the size in the server list.
                    if (exisFiles.Exists(r => new FileInfo(r).FullName == new FileInfo(file).FullName && new FileInfo(r).Length == packageFile.FileSize))
                    {
                        continue;
                    }

                    //------------------防止文件被占用-----------------
                    if (File.Exists(file))
                    {
                        // A leftover file with the wrong size is deleted before it is downloaded
                        // again.
                        File.Delete(file);
                    }
                    //--------------------------------------------
                    string path = SotfFTPUrl + packageFile.FilePath;

                    // Server path is the package root plus the entry's path.
                    if (FTPHelper.Instance.Download(path, file))
                    {
                        downloadFiles.Add(file);
                        fileIndex++;
                        SetProcessValue(fileIndex);
                    }
                    else
                    {
                        // The first failed file stops the loop: the bar turns red and the outcome
                        // is failure.
                        ProcessFg = Brushes.Red;
                        downloadResult = false;
                        return true;
                    }
                }

                // Adds cached files that were skipped, so the install step sees the complete set.
                downloadFiles = downloadFiles.Union(exisFiles).ToList();
                downloadResult = true;
                return true;
            }
            else
            {
                // A failed FTP connection check ends with failure before any file is tried.
                ProcessFg = Brushes.Red;
                downloadResult = false;
                return true;
            }
        }

        /// <summary>
        /// Progress is downloaded files over differing files: 3 of 12 shows 25.00.
        /// </summary>
        private void SetProcessValue(int fileIndex)
        {
            ProcessValue = fileIndex * 100.0 / diff.Count;
            ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
            CommonMethod.Delay(20, 5);
        }



        Brush processFg = Brushes.Green;
        public Brush ProcessFg
        {
            get => processFg;
            set => SetProperty(ref processFg, value);
        }
        private ICommand installCmd;
        public ICommand InstallCmd
        {
            get
            {
                if (installCmd == null)
                {
                    installCmd = new RelayCommand(PerformInstallCmd);
                }
                return installCmd;
            }
        }
        /// <summary>
        /// Incremental packages copy downloaded files over the program folder and restart it; full
        /// packages run the downloaded installer; both paths exit the updater on success.
        /// </summary>
        private void PerformInstallCmd(object commandParameter)
        {
            // Called before any copying so the files being replaced are not in use.
            CommonMethod.ExitProcess();

            if (UpdateSoftInfo.PackageType != "全量")
            {
                ProcessValue = 0;
                fileIndex = 0;
                ResultBg = Brushes.Green;
                // The bar counts against local plus differing files, so copying alone stays below
                // 100 and the value is then forced to 100.
                maxCount = local.Count + diff.Count;

                SuccessIconVisible = Visibility.Collapsed;
                DownloadResVisible = Visibility.Collapsed;
                ProcessVisible = Visibility.Visible;
                InstallBtnVisible = Visibility.Collapsed;

                // Uses softDir set during ComparesLocalFiles, so the install needs a detection in
                // the same session.
                List<string> existsFiles = Directory.GetFiles(softDir, "*.*", SearchOption.AllDirectories).ToList();
                // Old backup folders are pruned before copying.
                ClearBackupDirectory();
                {
                    //2、开始覆盖
                    if (!(existsFiles.Count < 0))
                    {
                        ProcessName = LanguageHelper.GetLanguageResource("Overwirting", "开始覆盖");

                        //由于需要删除旧的文件，全部重装升级时不行，现在特殊处理使其只选增量升级。安装SyveTra的软件需要删除之前的版本
                        if (downloadFiles.Exists(r => r.Contains(@"SyveTra")
                             && (r.Contains(@"用户手册") || r.Contains(@"User Manual"))))
                        {
                            // When the downloads include a user manual file, manuals of the
                            // current version are deleted from the Help folder first.
                            DeleteUserManualFile(softDir + @"\Help");
                        }
                        foreach (var dfile in downloadFiles)
                        {
                            // Only files whose path contains a differing entry's path are copied;
                            // server paths may use '/', so the download path is normalized to '\'
                            // before the check.
                            if (diff.Exists(r => dfile.Replace('/', '\\').IndexOf(r.FilePath) >= 0))//文件是否存在才安装?服务器返回是/
                            {
                                // Maps a cache path to the program path by replacing the cache
                                // folder prefix: "<cache>\Bin\a.dll" becomes
                                // "<softDir>\Bin\a.dll".
                                string file = dfile.Replace(downloadDir, softDir);
                                string dir = file.Substring(0, file.LastIndexOf(@"\"));

                                if (!Directory.Exists(dir))
                                {
                                    Directory.CreateDirectory(dir);
                                }
                                try
                                {
                                    File.Copy(dfile, file, true);
                                }
                                catch (Exception)//文件被占用
                                {
                                    File.Copy(dfile, file + ".rep", true);//先复制随机文件  然后重启删除、复制
                                }
                                fileIndex++;
                                ProcessValue = fileIndex * 100.0 / maxCount;
                                ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                                CommonMethod.Delay(10, 10);
                            }
                        }

                        ProcessValue = 100;
                        ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
                        // The cache folder is removed after copying, so a later download starts
                        // from scratch.
                        Directory.Delete(downloadDir, true);

                        CommonMethod.SaveUpgradeInfo(UpdateType.Software, SoftName, LocalSoftVer, UpdateSoftInfo);

                        // The program is started from the updated folder before the updater exits.
                        CommonMethod.StartProcess(softDir);

                        App.Exit(0);

                    }
                    else
                    {
                        //灭有可覆盖的文件
                        ResultBg = Brushes.Red;
                        InstallBtnVisible = Visibility.Visible;
                        ProcessVisible = Visibility.Collapsed;
                    }
                }

            }
            else
            {
                // Installs only if the installer from the full download still exists; otherwise
                // the install button stays available with a red failure message.
                if (File.Exists(downloadSetup))
                {
                    logger.Info("开始安装");
                    CommonMethod.Install(downloadSetup);
                    CommonMethod.Delay(100);
                    App.Exit(0);
                }
                else
                {
                    ResultBg = Brushes.Red;
                    InstallBtnVisible = Visibility.Visible;
                    ProcessVisible = Visibility.Collapsed;
                    SuccessIconVisible = Visibility.Collapsed;
                    FailedIconVisible = Visibility.Visible;
                    ResultString = LanguageHelper.GetLanguageResource("InstallFail", "安装失败,请检查安装包是否存在!");
                    logger.Info("安装失败,请检查安装包是否存在! 文件路径：" + downloadSetup);
                }
            }
        }
        /// <summary>
        /// SyveTra时一些用户手册会冲突,需删除
        /// </summary>
        /// <param name="target"></param>
        private void DeleteUserManualFile(string target)
        {
            // Deletes every file under the Help folder whose path contains the same product
            // marker, the current local version and a manual word in either language.
            List<string> existsFiles = Directory.GetFiles(target, "*.*", SearchOption.AllDirectories).ToList();
            foreach (var item in existsFiles)
            {
                if (item.Contains(@"SyveTra") && item.Contains(LocalSoftVer)
                    && (item.Contains(@"用户手册") || item.Contains(@"User Manual")))
                {
                    logger.Info("删除文件:" + item);
                    File.Delete(item);
                }
            }
        }
        /// <summary>
        /// custom删除过期的备份文件
        /// </summary>
        private void ClearBackupDirectory()
        {
            // Backup folders are removed when last written more than 90 days ago; of the rest only
            // the three newest by creation time are kept: with five left, the two oldest are
            // deleted.
            try
            {
                List<DirectoryInfo> directoryInfos = new List<DirectoryInfo>();

                //清除过期的文件夹
                string[] directions = Directory.GetDirectories(ConstValue.SOFTWARE_BACKUP);

                foreach (string item in directions)
                {
                    DirectoryInfo directory = new DirectoryInfo(item);
                    if (directory.Exists && (DateTime.Now - directory.LastWriteTime).TotalDays > 90)
                    {
                        Directory.Delete(item, true);
                    }
                    else
                    {
                        directoryInfos.Add(directory);
                    }
                }

                //按照创建时间排序
                directoryInfos = directoryInfos.OrderByDescending(r => r.CreationTime).ToList();
                //删除前三个之后的文件夹
                var deleteDirectorys = directoryInfos.Skip(3);
                // Any failure is logged and stops pruning without affecting the install.
                foreach (var item in deleteDirectorys)
                {
                    Directory.Delete(item.FullName, true);
                }
            }
            catch (Exception ex)
            {

                logger.Error(ex.Message);
            }
        }

        private bool BackupSoftWare(List<string> backFiles, string loaclpath)
        {
            try
            {
                ProcessName = LanguageHelper.GetLanguageResource("Backingup", "开始备份");


                string backDir = Path.Combine(ConstValue.SOFTWARE_BACKUP, loaclpath);

                if (Directory.Exists(backDir))
                {
                    Directory.Delete(backDir, true);
                }
                Directory.CreateDirectory(backDir);

                foreach (string file in backFiles)
                {
                    string name = file.Replace(softDir, "");
                    string target = Path.Combine(backDir, name.TrimStart('\\'));

                    string tempDir = new FileInfo(target).Directory.FullName;
                    if (!Directory.Exists(tempDir))
                    {
                        Directory.CreateDirectory(tempDir);
                    }
                    File.Copy(file, target, true);

                    fileIndex++;
                    ProcessValue = fileIndex * 100.0 / maxCount;
                    ProcessValueText = ProcessValue > 100 ? "100" : ProcessValue.ToString("F2");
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
        /// Text form of the progress value with two decimals, capped at "100".
        /// </summary>
        string processValueText = "0.0";
        /// <summary>
        /// 进度条数值
        /// </summary>
        public string ProcessValueText
        {
            get => processValueText;
            set => SetProperty(ref processValueText, value);
        }


        Geometry resultData;
        public Geometry ResultData
        {
            get => resultData;
            set => SetProperty(ref resultData, value);
        }

        string resultString;
        public string ResultString
        {
            get => resultString;
            set => SetProperty(ref resultString, value);
        }


        Brush resultBg;
        public Brush ResultBg
        {
            get => resultBg;
            set => SetProperty(ref resultBg, value);
        }


        /// <summary>
        /// Label above the progress bar, looked up in the language resources with a Chinese
        /// fallback.
        /// </summary>
        string processName = LanguageHelper.GetLanguageResource("Downloading", "正在下载");
        public string ProcessName
        {
            get => processName;
            set => SetProperty(ref processName, value);
        }

        Brush autoUpgradeBG = Brushes.AliceBlue;
        public Brush AutoUpgradeBG
        {
            get => autoUpgradeBG;
            set => SetProperty(ref autoUpgradeBG, value);
        }
        Brush richTextBoxBG = Brushes.White;
        public Brush RichTextBoxBG
        {
            get => richTextBoxBG;
            set => SetProperty(ref richTextBoxBG, value);
        }

        /// <summary>
        /// Default button style; SetUISytle swaps it for one SoftType value. The resource must
        /// exist when this view model is created.
        /// </summary>
        Style buttonStyle = (Style)Application.Current.FindResource("LCTButtonSytle");
        public Style ButtonStyle
        {
            get => buttonStyle;
            set => SetProperty(ref buttonStyle, value);
        }

        bool canMinSizeWindow = true;
        public bool CanMinSizeWindow
        {
            get => canMinSizeWindow;
            set => SetProperty(ref canMinSizeWindow, value);
        }
        /// <summary>
        /// Bound to the "don't remind" checkbox; EditRemindStateConfig persists it and
        /// GetUpgradeTerm acts on it.
        /// </summary>
        private bool remindState = false;
        public bool RemindState
        {
            get => remindState;
            set => SetProperty(ref remindState, value);
        }

        Visibility remindStateVisibility = Visibility.Collapsed;
        public Visibility RemindStateVisibility
        {
            get => remindStateVisibility;
            set => SetProperty(ref remindStateVisibility, value);
        }
        private ICommand setStartStateCmd;

        /// <summary>
        /// 退出是否提醒升级
        /// </summary>
        readonly string upDataTermFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SyveTra 2012\Config\UpgradeTerm.txt");
        /// <summary>
        /// Holds the file whose creation time marks when reminders were turned off.
        /// </summary>
        public ICommand SetStartStateCmd
        {
            get
            {
                if (setStartStateCmd == null)
                {
                    setStartStateCmd = new RelayCommand(EditRemindStateConfig);
                }
                return setStartStateCmd;
            }
        }

        /// <summary>
        /// Writes the checkbox state to AutoStartState in the exe configuration; when it is set,
        /// the term file is recreated empty so its creation time marks this moment.
        /// </summary>
        private void EditRemindStateConfig(object obj)
        {
            //启动软件---------
            var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            // AutoStartState must exist in the configuration file, since its entry is updated and
            // not added.
            configFile.AppSettings.Settings["AutoStartState"].Value = remindState.ToString();
            configFile.Save(ConfigurationSaveMode.Modified);
            if (remindState)
            {
                if (File.Exists(upDataTermFile))
                {
                    File.Delete(upDataTermFile);
                }
                FileStream stream = File.Create(upDataTermFile);
                stream.Dispose();
            }

        }
        #endregion
        #endregion


        /// <summary>
        /// One log4net logger shared by this class and its nested types' enclosing code.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    #region 获取差异文件集合


        /// <summary>
        /// Local file descriptions from ComparesLocalFiles; its count also sizes the install
        /// progress.
        /// </summary>
        List<PackageFileInfo> local = new List<PackageFileInfo>();
        /// <summary>
        /// Filled by DownloadFile and read by PerformInstallCmd to pick which files to copy.
        /// </summary>
        List<string> downloadFiles = new List<string>();
        /// <summary>
        /// Running progress counter shared by download and install; each step resets or reseeds it.
        /// </summary>
        int fileIndex = 0;
        /// <summary>
        /// Progress denominator for the install copy.
        /// </summary>
        int maxCount = 0;
        /// <summary>
        /// Cache folder of the current download, set by PerformDownloadCmd and removed after an
        /// incremental install.
        /// </summary>
        string downloadDir;
        /// <summary>
        /// Program folder computed in ComparesLocalFiles.
        /// </summary>
        string softDir;
        /// <summary>
        /// Local installer path of a full download, checked by PerformInstallCmd.
        /// </summary>
        string downloadSetup;
    #endregion

        /// <summary>
        /// Progress record for one URL, changed in place by the downloader while events carry the
        /// same instance.
        /// </summary>
        public class DownloadStatus
        {
            public string Url { get; set; }
            public string FilePath { get; set; }
            public long BytesReceived { get; set; }
            public long TotalBytes { get; set; }
            /// <summary>
            /// Zero when the size is unknown: 4096 of 16384 bytes gives 25, while an unknown length
            /// of -1 gives 0.
            /// </summary>
            public double ProgressPercentage => TotalBytes > 0 ? (BytesReceived * 100.0) / TotalBytes : 0;
            public DateTime StartTime { get; set; }
            public DateTime? EndTime { get; set; }
            public bool IsCompleted { get; set; }
            public bool IsFailed { get; set; }
            public string ErrorMessage { get; set; }
            /// <summary>
            /// Bytes received during the last interval of at least one second, divided by 1024.
            /// </summary>
            public double DownloadSpeedKBps { get; set; }
            /// <summary>
            /// Reads EndTime only when completed; a failed download keeps counting up to the
            /// current time.
            /// </summary>
            public TimeSpan ElapsedTime => IsCompleted ? EndTime.Value - StartTime : DateTime.Now - StartTime;
        }
        /// <summary>
        /// Downloads several URLs to files on separate threads, limited by a semaphore, and reports
        /// each change through one event.
        /// </summary>
        public class MultiFileDownloader
        {
            /// <summary>
            /// Keyed by URL; a URL appearing twice keeps only the later status.
            /// </summary>
            private readonly ConcurrentDictionary<string, DownloadStatus> _downloadStatuses = new ConcurrentDictionary<string, DownloadStatus>();
            private readonly int _maxParallelDownloads;
            /// <summary>
            /// Raised from worker threads, so handlers must tolerate concurrent calls.
            /// </summary>
            public event Action<DownloadStatus> DownloadStatusChanged;

            /// <summary>
            /// DefaultConnectionLimit is process-wide, so setting it here raises the per-host HTTP
            /// connection limit for the whole application.
            /// </summary>
            public MultiFileDownloader(int maxParallelDownloads = 4)
            {
                ServicePointManager.DefaultConnectionLimit = 50;
                _maxParallelDownloads = maxParallelDownloads;
            }

            /// <summary>
            /// Starts one thread per download and blocks the caller until every thread has joined.
            /// </summary>
            public void DownloadFiles(IEnumerable<KeyValuePair<string, string>> downloads)
            {
                // 使用信号量控制并发数
                var semaphore = new Semaphore(_maxParallelDownloads, _maxParallelDownloads);
                // Every item gets its own thread at once; the semaphore makes extra threads wait
                // until a slot is released.
                var threads = new List<Thread>();

                foreach (var download in downloads)
                {
                    var thread = new Thread(() =>
                    {
                        // The slot is released in finally, so a download that throws can't hold
                        // it.
                        semaphore.WaitOne();
                        try
                        {
                            DownloadFile(download.Key, download.Value);
                        }
                        finally
                        {
                            semaphore.Release();
                        }
                    });
                    thread.Start();
                    threads.Add(thread);
                }

                // 等待所有线程完成
                foreach (var thread in threads)
                {
                    thread.Join();
                }
            }

            /// <summary>
            /// Streams one URL to a file in 8 KB chunks, raising status events at the start, after
            /// the response headers, after each chunk and once at the end.
            /// </summary>
            private void DownloadFile(string url, string filePath)
            {
                var status = new DownloadStatus
                {
                    Url = url,
                    FilePath = filePath,
                    StartTime = DateTime.Now
                };
                // 添加空值检查
                if (string.IsNullOrEmpty(url))
                {
                    // An empty URL fails immediately and is not added to the status dictionary.
                    status.IsFailed = true;
                    status.ErrorMessage = "URL为空";
                    NotifyStatusChanged(status);
                    return;
                }

                _downloadStatuses[url] = status;
                NotifyStatusChanged(status);

                try
                {
                    // 确保目录存在
                    var directory = Path.GetDirectoryName(filePath);
                    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    // 创建请求
                    var request = WebRequest.Create(url) as HttpWebRequest;
                    // The request timeout is 600000 ms, which is 10 minutes.
                    request.Timeout = 600000; // 10分钟
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    {
                        // ContentLength is -1 when the server sends no length, which leaves
                        // ProgressPercentage at 0.
                        status.TotalBytes = response.ContentLength;
                        NotifyStatusChanged(status);

                        using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            // FileMode.Create truncates any existing file, so this downloader
                            // always starts from byte zero.
                            byte[] buffer = new byte[8192];
                            var sw = Stopwatch.StartNew();
                            var lastSpeedCheck = DateTime.Now;
                            long lastBytes = 0;

                            while (true)
                            {
                                int bytesRead = stream.Read(buffer, 0, buffer.Length);
                                if (bytesRead == 0) break;

                                fileStream.Write(buffer, 0, bytesRead);
                                status.BytesReceived += bytesRead;

                                // 更新下载速度
                                if ((DateTime.Now - lastSpeedCheck).TotalSeconds >= 1)
                                {
                                    // Speed is refreshed at most once per second: 512000 bytes in
                                    // that window gives 500.
                                    var bytesDelta = status.BytesReceived - lastBytes;
                                    status.DownloadSpeedKBps = bytesDelta / 1024.0;
                                    lastBytes = status.BytesReceived;
                                    lastSpeedCheck = DateTime.Now;
                                }

                                // Reports every chunk, so handlers run many times per file.
                                NotifyStatusChanged(status);
                            }
                        }
                    }

                    // Set only after the file stream is closed, so a completed file is fully
                    // written.
                    status.IsCompleted = true;
                    status.EndTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    // Failure deletes the partial file so a later merge can't pick it up; an error
                    // while deleting is ignored.
                    status.IsFailed = true;
                    status.ErrorMessage = ex.Message;
                    status.EndTime = DateTime.Now;

                    // 尝试删除可能不完整的文件
                    try
                    {
                        if (File.Exists(filePath)) File.Delete(filePath);
                    }
                    catch { /* 忽略删除失败 */ }
                }
                finally
                {
                    // The final event always fires, carrying IsCompleted or IsFailed, which is
                    // what the status callback in DownloadFiles acts on.
                    NotifyStatusChanged(status);
                }
            }

            public Dictionary<string, DownloadStatus> GetStatuses()
            {
                // Returns a copy of the dictionary, so callers can enumerate it while downloads
                // continue; the status objects themselves are shared.
                return new Dictionary<string, DownloadStatus>(_downloadStatuses);
            }

            /// <summary>
            /// Copies the handler reference through the null-conditional call, so an unsubscribed
            /// event is skipped.
            /// </summary>
            private void NotifyStatusChanged(DownloadStatus status)
            {
                DownloadStatusChanged?.Invoke(status);
            }
        }

    }
}
