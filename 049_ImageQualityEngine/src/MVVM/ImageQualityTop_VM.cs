/*
 * View model for the top image-quality panel. It creates the left image-quality control and, when
 * that control's data context is an IImaeQuality, hands it delegates so that its frame-rate
 * switching, mode sending and mode reset run through this class. It keeps the light-gun connection
 * state in Connect and LightStatusText for binding. It exports the checked collected entries as a
 * zip that holds one inner zip per entry. SendModeData and ResetModeConfig store the chip they
 * work on in iChip, and SendFramData reads that field, so a frame-rate send only does anything
 * after a mode has picked a chip.
 */
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.Public.Models;
using KeyAndValue = Common.Public.Models.KeyAndValue;
using CA410;
using Commom.Helper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ImageQuality;
using LangStrResource;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ScanBoardAccessor.Opration;
using Singleton;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Controls.MessageBox;
using ChipCommon.Model;
using ChipCommon.Interfaces;

using ImageQualityEngine;
using System.Threading.Tasks;

namespace ImageQualityEngine.MVVM
{
    public class ImageQualityTop_VM : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Only the frame-rate, mode and reset delegates are wired, and only when the control's
        /// data context implements IImaeQuality; otherwise the left control keeps whatever
        /// delegates it already has. The language handler is removed before it is added so that
        /// this instance never ends up subscribed twice to the static event.
        /// </summary>
        public ImageQualityTop_VM()
        {
            ImageQuality = new ImageQualityLeft();
            var imageLeftVM = ImageQuality.DataContext as IImaeQuality;
            if (imageLeftVM != null)
            {
                // CollectHz is updated only when the light gun accepts the new rate. On a refused
                // switch the shown rate stays at its previous value and false is returned.
                imageLeftVM.CollectHz = (hz) =>
                {
                    if (LightGunCommon.Instance.SwitchHz(hz))
                    {
                        CollectHz = hz;
                        return true;
                    }
                    return false;
                };
                imageLeftVM.SetHz = (hz) =>
                {
                    bool value = true;
                    // TryParse overwrites the initial true, so an unparsable setting ends as
                    // false, which skips sending and reports success. In V3 connection mode
                    // nothing is sent and true is returned, which also keeps V3 away from
                    // GetBinModeByReceiverCard, where that mode has no case.
                    bool.TryParse(ConfigurationManager.AppSettings["SendFrameData"].ToString(), out value);
                    if (value) {
                        if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.EquipmentConnectionModeV3)
                        {
                            return true;
                        }
                        return SetFrame(hz);
                    }
                    else {
                        return true;
                    }
                };
                imageLeftVM.SetModeData = (modeName) =>
                {
                    bool value = true;
                    // Same switch as for frames: when the setting is false or cannot be parsed, no
                    // mode data is sent and true is returned.
                    bool.TryParse(ConfigurationManager.AppSettings["SendModeData"].ToString(), out value);
                    if (value)
                    {
                        return SendModeData(modeName);
                    }
                    else {
                        return true;
                    }
                };
                // ResetModeConfig also repoints iChip, so the chip used by a later frame-rate send
                // can change here.
                imageLeftVM.ResetModeConfig = () =>
                {
                    ResetModeConfig();
                };
                imageLeftVM.CollectStatus_Action = (status) =>
                {
                };
            }
            // The list has a single light-gun entry. Key holds the enum's integer and Value the
            // enum itself, and SelectlightGun and the commands cast Value back to LightGunEnum.
            LightGunItemSource = new ObservableCollection<KeyAndValue>()
            {
                  new KeyAndValue()
                  {
                      Key = (int)LightGunEnum.CA410,
                      Value = LightGunEnum.CA410,
                      DispalyName =LightGunEnum.CA410.Description()
                  }
            };
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
        }

        private bool isEnable1;
		public bool IsEnable1
		{
			get
			{
				return isEnable1;
			}
			set
			{
				isEnable1 = value;
				RaisePropertyChanged("IsEnable1");
			}
		}

		/// <summary>
		/// Rebuilds the status text in the new language from Connect alone. A transient text such
		/// as "connecting" or "disconnecting" is therefore replaced by plain connected or not
		/// connected on a language switch.
		/// </summary>
		private void UpdateSwitchLanguage()
        {
            if (Connect)
            {
                LightStatusText = ModeBase.GetLangStrEx("已连接", "img_Connected");
            }
            else
            {
                LightStatusText = ModeBase.GetLangStrEx("未连接", "img_DisConnect2");
            }
        }

        #region LightGunItemSource,SelectlightGun

        private ObservableCollection<KeyAndValue> lightGunItemSource;

        public ObservableCollection<KeyAndValue> LightGunItemSource
        {
            get { return lightGunItemSource; }
            set
            {
                lightGunItemSource = value;
                RaisePropertyChanged("LightGunItemSource");
            }
        }

        /// <summary>
        /// Status callback passed to both CreateLightGun and CloseightGun. It copies the reported
        /// state into Connect but always shows the "disconnected, please reconnect" text, whatever
        /// value it receives.
        /// </summary>
        private void LightGunStatus(bool lightStatus)
        {
            Connect = lightStatus;
            LightStatusText = ModeBase.GetLangStrEx("断开连接，请重连", "img_DisConnectedPlsReconnect");
        }



        private KeyAndValue selectlightGun;

        /// <summary>
        /// Selecting a gun starts the connection at once. The field is stored before the connection
        /// attempt, so the commands below see the new selection even while the connect is still
        /// running or after it fails.
        /// </summary>
        public KeyAndValue SelectlightGun
        {
            get { return selectlightGun; }
            set
            {
                LightStatusText = ModeBase.GetLangStrEx("正在连接，请稍后...", "img_ConnectingWait");
                selectlightGun = value;
                // The connect call runs on a pool thread so the setter returns at once. Its result
                // then sets Connect and picks the connected or failed text.
                Task.Run(() =>
                {
                    bool res = LightGunCommon.Instance.CreateLightGun((LightGunEnum)value.Value, LightGunStatus);
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        Connect = res;
                        if (Connect)
                            LightStatusText = ModeBase.GetLangStrEx("已连接", "img_Connected");
                        else
                            LightStatusText = ModeBase.GetLangStrEx("连接失败，请重连", "img_ConnFailedPlsReconn");
                    });
                });
            }
        }

        private RelayCommand closeLightGun;

        /// <summary>
        /// Built on first access and reused. When CloseightGun returns false, Connect is left
        /// unchanged and the "disconnecting" text stays on screen.
        /// </summary>
        public RelayCommand CloseLightGun
        {
            get
            {
                if (closeLightGun == null)
                {
                    closeLightGun = new RelayCommand(() =>
                    {
                        if (SelectlightGun == null)
                        {
                            LightStatusText = ModeBase.GetLangStrEx("请选择要断开的光枪...", "img_SelectDisConnGun");
                        }
                        else
                        {

                            LightStatusText = ModeBase.GetLangStrEx("正在断开，请稍后...", "img_DisConnectingWait");
                            var closeRes = LightGunCommon.Instance.CloseightGun((LightGunEnum)SelectlightGun.Value, LightGunStatus);
                            if (closeRes)
                            {
                                LightStatusText = ModeBase.GetLangStrEx("未连接", "img_DisConnect2");
                                Connect = false;
                            }
                        }
                    });

                }
                return closeLightGun;
            }
        }

        /// <summary>
        /// True while no reconnect is running. ResetLightGun clears it before connecting and sets
        /// it again afterwards, so it works as a guard against overlapping reconnects.
        /// </summary>
        private bool isfinish = true;

        public bool Isfinish
        {
            get => isfinish;
            set
            {
                isfinish = value;
                RaisePropertyChanged("Isfinish");
            }
        }

        private RelayCommand resetLightGun;

        /// <summary>
        /// Unlike SelectlightGun, the connect call here runs on the thread that executes the
        /// command rather than in a task.
        /// </summary>
        public RelayCommand ResetLightGun
        {
            get
            {
                if (resetLightGun == null)
                {
                    resetLightGun = new RelayCommand(() =>
                    {
                        try
                        {
                            // A second press while a reconnect is running is silently ignored.
                            if (!Isfinish) return;
                            if (SelectlightGun == null)
                            {
                                LightStatusText = ModeBase.GetLangStrEx("请选择要连接的光枪...", "img_SelectLinkConnGun");
                                return;
                            }
                            LightStatusText = ModeBase.GetLangStrEx("正在重连，请稍后...", "img_ReConnectingWait");
                            Isfinish = false;
                            bool res = LightGunCommon.Instance.CreateLightGun((LightGunEnum)SelectlightGun.Value, LightGunStatus);
                            Dispatcher.CurrentDispatcher.Invoke(() =>
                            {
                                Connect = res;
                                if (Connect)
                                    LightStatusText = ModeBase.GetLangStrEx("已连接", "img_Connected");
                                else
                                    LightStatusText = ModeBase.GetLangStrEx("连接失败，请重连", "img_ConnFailedPlsReconn");
                                Isfinish = true;
                            });
                        }
                        catch (Exception ex)
                        {
                            // Clearing the guard here matters: without it, one exception from
                            // CreateLightGun would leave Isfinish false and block every later
                            // reconnect.
                            Isfinish = true;
                            LogHelper.WriteLog("ImageQualityTop_VM.ResetLightGun", ex);
                        }
                    });

                }
                return resetLightGun;
            }
        }

        #endregion

        #region ImageQuality

        /// <summary>
        /// Assigned once in the constructor. The setter raises no change notification, so a later
        /// assignment would not reach bindings.
        /// </summary>
        private UserControl imageQuality;



        /// <summary>
        /// 画质部分
        /// </summary>
        public UserControl ImageQuality
        {
            get
            {
                return imageQuality;
            }

            set
            {
                imageQuality = value;
            }
        }
        #endregion
        #region Connect
        private bool connect = false;
        public bool Connect
        {
            get
            {
                return connect;
            }

            set
            {

                connect = value;
                RaisePropertyChanged("Connect");
            }
        }
        #endregion
        #region LightStatusText
        /// <summary>
        /// Computed once when the instance is created, so it starts in the language active at that
        /// moment.
        /// </summary>
        private string lightStatusText = ModeBase.GetLangStrEx("未连接", "img_DisConnect2"); //未连接

        public string LightStatusText
        {
            get
            {
                return lightStatusText;
            }

            set
            {
                lightStatusText = value;
                RaisePropertyChanged("LightStatusText");
            }
        }
        #endregion
        /// <summary>
        /// Setting the rate also refreshes its display text with two decimals, for example 59.94
        /// becomes "59.94" and 60 becomes "60.00".
        /// </summary>
        private float collecthz = 0;
        public float CollectHz
        {
            get
            {

                return collecthz;
            }

            set
            {

                collecthz = value;
                ShowCollectHz = value.ToString("f2");
                RaisePropertyChanged("CollectHz");
            }
        }
        private string showCollecthz = "0.00";
        public string ShowCollectHz
        {
            get
            {
                return showCollecthz;
            }

            set
            {
                showCollecthz = value;
                RaisePropertyChanged("ShowCollectHz");
            }
        }

        /// <summary>
        /// Both Init and Save forward to the left view model. They return false only when no
        /// control exists; the data context is cast directly to ImageQualityLeft_VM.
        /// </summary>
        public bool Init()
        {
            if (ImageQuality != null)
            {
                return ((ImageQualityLeft_VM)ImageQuality.DataContext).Init();
            }
            return false;
        }

        public bool Save()
        {
            if (ImageQuality != null)
            {
                return ((ImageQualityLeft_VM)ImageQuality.DataContext).SaveData();
            }
            return false;
        }

        /// <summary>
        /// Chip shared between calls. SendModeData and ResetModeConfig set it, and SendFramData
        /// reads it. While it is null, frame-rate sends return false.
        /// </summary>
        private ChipCommon.Interfaces.IChipCommon iChip = null;

        #region  导出文件
        private RelayCommand exportImageQulityFiles;

        public RelayCommand ExportImageQulityFiles
        {
            get
            {
                if (exportImageQulityFiles == null)
                {
                    exportImageQulityFiles = new RelayCommand(() =>
                    {
                        try
                        {
                            // The null-conditional access yields null when the data context is
                            // null. In that case, and when no entry is checked, the command
                            // returns without any message.
                            ObservableCollection<CollectModel> collectModels =((ImageQualityLeft_VM)this.ImageQuality.DataContext)?.CollectModels;

                            if (collectModels == null || collectModels.Count == 0 || collectModels.Where(x => x.IsCheck).Count() <= 0)
                            {
                                return;
                            }

                            IEnumerable<CollectModel> selectModels = collectModels.Where(x => x.IsCheck);
                            string filePath = "";
                            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                            // The filter text is the localized label followed by "(*.zip)|*.zip",
                            // so the dialog offers only zip files.
                            sfd.Filter = $"{LangStrResource.ModeBase.GetLangStrEx("画质引擎文件", "img_ImageFile")}" + "(*.zip)|*.zip";

                            sfd.DefaultExt = ".zip";

                            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }
                            filePath = sfd.FileName;
                            Splasher.Show(typeof(WaitWindow), true, null);
                            Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始导出", "img_StartExport");
                            // Checked entries are grouped by mode name, and each group becomes a
                            // folder inside the outer archive.
                            var result = selectModels.GroupBy(x => x.ModeName).ToDictionary(x => x.Key, y => y.ToList());
                            var resultDic = new Dictionary<string, byte[]>();
                          
                            foreach (var model in result)
                            {
                                foreach (var collectModelItem in model.Value)
                                {
                                    // Each entry's collected data is looked up on the receiver
                                    // card by the CollectModel itself. Entries whose value is not
                                    // ImageEngineCollectInfo are skipped with no message.
                                    var value = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[collectModelItem];
                                    if (value != null && value is Common.ImageQuality.CommonData.ImageEngineCollectInfo)
                                    {
                                        var imageEgineInfo = value as Common.ImageQuality.CommonData.ImageEngineCollectInfo;

                                        // The whole export stops as soon as the luminance helper
                                        // returns false for any entry. Nothing has been written to
                                        // disk at that point, so no partial file is left behind.
                                        if (imageEgineInfo == null || !ImageQualityValueHelper.ImageLuminanceIllegal(imageEgineInfo))
                                        {
                                            Splasher.Close();
                                            NovaMessageBox.Show( LangStrResource.ModeBase.GetLangStrEx("画质引擎亮度或者色域的亮度存在非法值，请检查。", "ColorNumberLightErr"), Controls.MessageBox.NovaMessageBoxImage.Error);
                                            return;
                                        }
                                        var resultFiles = new Dictionary<string, byte[]>();
                                        // The two colour-gamut files are written only when the LED
                                        // gamut has a red point.
                                        if (imageEgineInfo.ColorGamutInfo != null && imageEgineInfo.ColorGamutInfo.LEDColorGamnut != null && imageEgineInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                                        {
                                            //why:赋值画质引擎色域设置
                                            if (imageEgineInfo.ImageQualityConfig == null)
                                                imageEgineInfo.ImageQualityConfig = new ImageQualityConfig();
                                            // Export writes the right-hand view model's gamut list
                                            // into the stored ImageQualityConfig, so the collected
                                            // data is changed by exporting, not just read.
                                            imageEgineInfo.ImageQualityConfig.ColourGamut_ItemSource = ((ImageQualityRight_VM)collectModelItem.UserControl.DataContext).ColourGamut_ItemSource;

                                            var colorGamutItemSource=imageEgineInfo.ImageQualityConfig.ColourGamut_ItemSource;
                                            // The gamut file is tag text built by hand. Each
                                            // non-null gamut gets an element named after
                                            // ColorGamut.Name, with red, green, blue and white
                                            // items. Each item carries Lum, Cx and Cy rounded to
                                            // four decimals, for example 0.68456 becomes 0.6846.
                                            var colorGamutStr = new StringBuilder("<ColorGamutInfo>\r\n");
                                            // The nicc file holds the whole ColorGamutInfo as
                                            // JSON, separate from the hand-built gamut text.
                                            var niccpathStr = JsonHelper.ToJson(imageEgineInfo.ColorGamutInfo);
                                            foreach (var itemColor in colorGamutItemSource)
                                            {
                                                if (itemColor.Value != null)
                                                {
                                                    colorGamutStr.Append("<" + ((ColorGamut)itemColor.Value).Name + ">\r\n");
                                                    colorGamutStr.Append("<RedItem>\r\n");
                                                    colorGamutStr.Append("<LedColor>RedLed</LedColor>\r\n");
                                                    colorGamutStr.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)itemColor.Value).RedPoint.Lum, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)itemColor.Value).RedPoint.X, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)itemColor.Value).RedPoint.Y, 4)));
                                                    colorGamutStr.Append("</RedItem>\r\n");

                                                    colorGamutStr.Append("<GreenItem>\r\n");
                                                    colorGamutStr.Append("<LedColor>GreenLed</LedColor>\r\n");
                                                    colorGamutStr.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)itemColor.Value).GreenPoint.Lum, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)itemColor.Value).GreenPoint.X, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)itemColor.Value).GreenPoint.Y, 4)));
                                                    colorGamutStr.Append("</GreenItem>\r\n");

                                                    colorGamutStr.Append("<BlueItem>\r\n");
                                                    colorGamutStr.Append("<LedColor>BlueLed</LedColor>\r\n");
                                                    colorGamutStr.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)itemColor.Value).BluePoint.Lum, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)itemColor.Value).BluePoint.X, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)itemColor.Value).BluePoint.Y, 4)));
                                                    colorGamutStr.Append("</BlueItem>\r\n");

                                                    colorGamutStr.Append("<WhiteItem>\r\n");
                                                    colorGamutStr.Append("<LedColor>WhiteLed</LedColor>\r\n");
                                                    colorGamutStr.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)itemColor.Value).WhitePoint.Lum, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)itemColor.Value).WhitePoint.X, 4)));
                                                    colorGamutStr.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)itemColor.Value).WhitePoint.Y, 4)));
                                                    colorGamutStr.Append("</WhiteItem>\r\n");

                                                    colorGamutStr.Append("</" + ((ColorGamut)itemColor.Value).Name + ">\r\n");
                                                }
                                            }
                                            colorGamutStr.Append("</ColorGamutInfo>");

                                            resultFiles.Add("niccpath.nicc", Encoding.UTF8.GetBytes(niccpathStr));
                                            resultFiles.Add("colorgamut2.cfg", Encoding.UTF8.GetBytes(colorGamutStr.ToString()));
                                        }

                                        // The gray file is written only when there is at least one
                                        // magnitude. The brightness, low-gray, optimization and
                                        // common-parameter files that follow are each written
                                        // whenever their object is not null.
                                        if (imageEgineInfo.FineGrayInfo != null && imageEgineInfo.FineGrayInfo.Magnitudes != null && imageEgineInfo.FineGrayInfo.Magnitudes.Count() > 0)
                                        {
                                            var graypathStr = JsonHelper.ToJson(imageEgineInfo.FineGrayInfo, true);

                                            resultFiles.Add("graypath.gray", Encoding.UTF8.GetBytes( graypathStr ));
                                        }

                                        if (imageEgineInfo.LEDBrightInfo != null)
                                            resultFiles.Add("brightpath.bright", Encoding.UTF8.GetBytes(JsonHelper.ToJson(imageEgineInfo.LEDBrightInfo)));

                                        if (imageEgineInfo.LowGrayMGInfo != null)
                                        {
                                            resultFiles.Add("LowGrayMGpath.LowGrayMG", Encoding.UTF8.GetBytes(JsonHelper.ToJson(imageEgineInfo.LowGrayMGInfo)));
                                        }

                                        if (imageEgineInfo.ImageEngineOptimizationInfo != null)
                                        {
                                            resultFiles.Add("ImageEngineOptimizationInfopath.ImageEngineOptimizationInfo", Encoding.UTF8.GetBytes(JsonHelper.ToJson(imageEgineInfo.ImageEngineOptimizationInfo)));
                                        }

                                        if (imageEgineInfo.ModelCommonParam != null)
                                        {
                                            resultFiles.Add("ModelCommonParampath.ModelCommonParam", Encoding.UTF8.GetBytes(JsonHelper.ToJson(imageEgineInfo.ModelCommonParam)));
                                        }
                                        
                                        // Each entry's files become one inner zip. It is stored
                                        // under "<mode name>\<collect rate>.vglcx", so two checked
                                        // entries with the same mode and rate make Add throw.
                                        var bytes = ZipUtils.CompressionData(resultFiles, null);
                                        resultDic.Add($"{ model.Key}\\{collectModelItem.CollectHz}.vglcx", bytes);
                                    }
                                }
                            }      
                            // The outer zip of all inner zips is built in memory and written in
                            // one step after every entry has passed the luminance check.
                            byte[] datadic = ZipUtils.CompressionData(resultDic, null);
                            FileHelper.WriteFileFromBytes(filePath, datadic);
                            Splasher.Close();
                            NovaMessageBox.Show( LangStrResource.ModeBase.GetLangStrEx("导出完成。", "exportexcel_finish"), Controls.MessageBox.NovaMessageBoxImage.Information);
                        }
                        catch (Exception ex)
                        {
                            // Any failure, including a duplicate entry, is logged, the wait window
                            // is closed and the error is shown to the user.
                            LogHelper.WriteLog("ImageQualityTop_VM.ExportImageQulityFiles", ex);
                            Splasher.Close();
                            NovaMessageBox.Show(ex.Message, Controls.MessageBox.NovaMessageBoxImage.Error);
                        }
                    });
                }
                return exportImageQulityFiles;
            }
        }
        #endregion

        /// <summary>
        /// 设置帧率数据
        /// </summary>
        /// <param name="hz"></param>
        /// <returns></returns>
        private bool SetFrame(float hz)
        {
            // Only a successful SetFrameData leads to the bin send. The result of SendFramData
            // does not change the value returned here.
            var result = ImageQualityCommon.Instance.ImageQualityCommand.SetFrameData(hz);
            if (result == PackageResult.Success)
            {
                SendFramData(hz);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 下发帧率数据
        /// </summary>
        /// <param name="hz"></param>
        private bool SendFramData(float hz)
        {
            var IsSend = false;
            // Nothing is sent unless a chip was chosen earlier, its plugin uses the old frequency
            // version, and it has frequency defaults.
            if (iChip?.ChipPlugin != null && iChip.ChipPlugin.VsFreqVersion == FreVerionEnum.Old && iChip.FrequencyDefaults?.Count > 0)
            {
                Splasher.Show(typeof(WaitWindow), true, null);
                var tmpSelectIndex = iChip.SelectIndex;
                // Every default whose FixedValue equals hz exactly is selected, initialised and
                // sent in turn, and the last send decides IsSend. For example, with defaults 50,
                // 60 and 120 and hz 60, only index 1 is sent.
                for (int i = 0; i < iChip.FrequencyDefaults.Count; i++)
                {
                    if (hz == iChip.FrequencyDefaults[i].FixedValue)
                    {
                        Splasher.Status = $"{string.Format(LangStrResource.ModeBase.GetLangStrEx("下发{0}Hz数据", "img_SendHzData"), hz.ToString())}";
                        iChip.SelectIndex = i;
                        iChip.InitParam(ChipCommon.Enums.TransferState.Connected);
                        byte[] buffer = GetBinModeByReceiverCard(CommonConstValue.Instance.ReceiverCardInstance, NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode);
                        if (ImageQualityCommon.Instance.ImageQualityCommand.SendBinData(buffer) == PackageResult.Success)
                        {
                            Splasher.Status = $"{string.Format(LangStrResource.ModeBase.GetLangStrEx("下发{0}Hz数据成功", "img_SendHzDataSuccess"), hz.ToString())}";
                            IsSend = true;
                        }
                        else
                        {
                            Splasher.Status = $"{string.Format(LangStrResource.ModeBase.GetLangStrEx("下发{0}Hz数据失败", "img_SendHzDataFailed"), hz.ToString())}";
                            IsSend = false;
                        }
                    }
                }
                // The chip's original selection is restored after the loop, whether or not
                // anything matched or was sent.
                iChip.SelectIndex = tmpSelectIndex;
                return IsSend;
            }
            return false;
        }

        /// <summary>
        /// 发送模式数据
        /// </summary>
        /// <param name="modeName"></param>
        /// <returns></returns>
        private bool SendModeData(string modeName)
        {
            // Scans the card's chips for ones whose mode name matches. After the loop iChip holds
            // the matched chip on success; otherwise it holds the last chip checked.
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            for (int i = 0; i < card.ChipList.Count; i++)
            {
                iChip = card.ChipList[i] as IChipCommon;
                if (modeName == iChip.ModeName)
                {
                    PackageResult result = PackageResult.FailDevice;
                    // The card's selected model index is set before sending, so that
                    // ResetModeConfig can later find the same chip.
                    card.SelectChipModelIndex = i;
                    iChip.InitParam(ChipCommon.Enums.TransferState.Connected);
                    // V3 and V4 connection modes use the V3 command set, and V5 and V6 use the V4
                    // command set. Any other mode keeps FailDevice, so the send is logged as a
                    // failure.
                    switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
                    {
                        case EquipmentConnectionMode.EquipmentConnectionModeV3:
                        case EquipmentConnectionMode.EquipmentConnectionModeV4:
                            result = new ProtocolLibV3Command().SetMutiModeData(false, true);
                            break;
                        case EquipmentConnectionMode.EquipmentConnectionModeV5:
                        case EquipmentConnectionMode.EquipmentConnectionModeV6:
                            result = new ProtocolLibV4Command().SetMutiModeData(false, true);
                            break;
                    }
                    if (result == PackageResult.Success)
                    {
                        return true;
                    }
                    else
                    {
                        // A failed send is logged, and the scan goes on to any later chip with the
                        // same mode name. False is returned only when no matching chip succeeds.
                        LogHelper.WriteLog(new MsgInfo {
                            Content = "SendModeData >> 画质引擎多模式发送失败，发送结果为：" + result.ToString(),
                            FileNamePath = PathEnum.UserData,
                            ErrLevel = ErrLevel.Debug
                        });
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 还原模组
        /// </summary>
        private void ResetModeConfig()
        {
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            for (int i = 0; i < card.ChipList.Count; i++)
            {
                // Only the chip at the card's current selection is reinitialised. The other chips
                // are left as they are.
                if (i == card.SelectChipModelIndex)
                {
                    // Setting iChip here changes which chip a later SendFramData uses.
                    iChip = card.ChipList[i] as IChipCommon;
                    iChip.InitParam(ChipCommon.Enums.TransferState.Connected);
                }
            }
        }

        /// <summary>
        /// Maps the connection mode to a bin format: V4 gives V3 bin data, V5 and V6 give V4 TLV
        /// data, and any other mode returns null. The default argument is unused by SendFramData,
        /// which always passes the current mode.
        /// </summary>
        private byte[] GetBinModeByReceiverCard(ReceiverCard card, EquipmentConnectionMode mode = EquipmentConnectionMode.EquipmentConnectionModeV4)
        {
            byte[] buffer = null;
            BinOperate oper = new BinOperate();
            switch (mode)
            {
                case EquipmentConnectionMode.EquipmentConnectionModeV4:
                    buffer = oper.GetV3BinData(true);
                    break;
                case EquipmentConnectionMode.EquipmentConnectionModeV5:
                case EquipmentConnectionMode.EquipmentConnectionModeV6:
                    buffer = oper.GetV4TlvBinData(true);
                    break;
                default:
                    break;
            }
            return buffer;
        }

        #region IDisposable Support
        private bool disposedValue = false; // 要检测冗余调用

        /// <summary>
        /// Only marks the instance as disposed: no managed or unmanaged resources are released
        /// here, and repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// The finaliser takes the same path with disposing false, which also only sets the flag.
        /// </summary>
        ~ImageQualityTop_VM()
        {
            Dispose(false);
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // SuppressFinalize skips the finaliser once Dispose has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
