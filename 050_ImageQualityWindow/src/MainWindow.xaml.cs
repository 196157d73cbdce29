/*
 * Runs the main window of the image-quality tool. It sets the UI language, keeps the device name
 * scrolling in a title label and, when started from LCT with a device name, waits for that device
 * and selects it. Device-change events re-read the device's switch states and color gamut on the
 * UI thread and refresh the right-hand view model. Import fills one ImageEngineCollectInfo that
 * MainWindowVM and the left view model share. Export, send and solidify read that object or the
 * selected equipment to write a zip file or push data to the device. Closing is refused while
 * collection runs; otherwise scan services stop and the process exits.
 */
using ImageQuality;
using ScanBoardAccessor;
using ImageQualityEngine;
using ImageQualityEngine.Collection;
using ImageQualityEngine.MVVM;
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using Common.Public;
using Common.Public.Models;
using CA410;
using Commom.Helper;
using Controls.MessageBox;
using CommonApplication = Frame.CustomCommon.CommonApplication;
using ImageQualityWindow.MVVM;
using Nova.DeviceManager;
using Nova.DeviceManager.MVVM;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.FourthGenerationNetworkLayer;
using ProtocalLibComomon;
using SI.ControllerMode;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Event;
using SI.ControllerMode.NetWork;
using SI.ControllerMode.XxController;
using SI.ControllerNetworkLayer;
using SI.MarsProxy;
using SI.MarsProxy.Mars;
using SI.MarsProxy.Mode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Language;
using LangStrResource;
using Nova.Base.SplashToWPF;
using System.Collections.ObjectModel;
using Singleton;
using Discovery;

namespace ImageQualityWindow
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window's DataContext. It holds the shared ImageEngineCollectInfo that import,
        /// export, send and save work on, and a state flag that the marquee timer checks on each
        /// tick.
        /// </summary>
        MainWindowVM vm = new MainWindowVM();

        /// <summary>
        /// Starts true and only deviceName_Click clears it. While it is true, the startup poll
        /// keeps looking for the LCT device and the scan-complete handler may overwrite the device
        /// label. A click stops both.
        /// </summary>
        bool flag = true;

        /// <summary>
        /// 定时器
        /// </summary>
        System.Timers.Timer RunningTimer = new System.Timers.Timer();

        /// <summary>
        /// The two widths the marquee timer compares; textblock is refreshed from
        /// deviceName.ActualWidth on each tick.
        /// </summary>
        public double textblockWidth = 0;
        public double textblock = 0;

        /// <summary>
        /// The language branch reads ConstValue.ProgramConfig, so ProgramConfig must be assigned
        /// before construction; ReadConfigFile is one method that guarantees a non-null value.
        /// </summary>
        public MainWindow()
        {
            ConstValue.Instance.IsCabinetTool = false;
            if (ConstValue.ProgramConfig.LastLangExtern != null)
            {
                // Resources are switched from zh-CN to the saved language only when one is saved
                // and it differs; a null or "zh-CN" setting leaves Chinese as the current
                // language.
                if (ConstValue.ProgramConfig.LastLangExtern != "zh-CN")
                {
                    LanguageHelper.UpdateLanguage("zh-CN", ConstValue.ProgramConfig.LastLangExtern);
                    ConstValue.CurLang = ConstValue.ProgramConfig.LastLangExtern;
                }
                else
                {
                    ConstValue.CurLang = "zh-CN";
                }

            }
            else
            {
                ConstValue.CurLang = "zh-CN";
            }
            // InitializeComponent has to run before deviceName, cb_collectHz and leftImageQuality
            // are touched below, because it creates those named elements.
            InitializeComponent();

            // A background loop with no exit condition that calls GetIpV4Strs every 3 seconds. The
            // sleep is in the finally, so it still waits even when the call throws.
            Task.Run(async () =>
            {
                while (true)
                {
                    try
                    {
                        NetWorkOperUtils.GetIpV4Strs();
                    }
                    finally
                    {
                        Thread.Sleep(3000);
                    }
                }
            });

            // The label starts with the localized "syncing device information" text; the marquee
            // compares the rotated label text against ControlName to know when a full cycle ends.
            ConstValue.Instance.ControlName = ModeBase.GetLangStrEx("正在同步设备信息...", "Device_Syncronizing");
            LCTMarsServerProxy.Instance.ResetProxy();
            deviceName.IsEnabled = true;
            if (CommonApplication.ConstValue.isLCTStartImage)
            {
                // In demo mode no device is searched for: the label is fixed to "COM99" and made
                // read-only.
                if (CommonApplication.ConstValue.IsDemoTest)
                {
                    deviceName.IsEnabled = false;
                    deviceName.Text = "COM99";
                }
                else
                {
                    if (!string.IsNullOrEmpty(CommonApplication.ConstValue.DeviceName))
                    {
                        bool closeWindow = false;
                        // Subscribed before the poll starts so that a scan started by DoScanLCT
                        // can report completion. The handler removes itself, so it runs once per
                        // subscription.
                        NormalSingleton<Discovery.Discovery>.Instance.AddEventListener(CustomEventEnum.OnMarsControllerScanCompleted, OnMarsControllerScanCompleted);
                        Task.Run(() =>
                        {
                            // The splash window is UI, so it is shown through the dispatcher from
                            // this background task.
                            this.Dispatcher.Invoke(() =>
                            {
                                Splasher.Status = ModeBase.GetLangStrEx("正在同步设备信息...", "Device_Syncronizing");
                                Splasher.Show(typeof(WaitWindow)); 
                            }
                            );
                            try
                            {
                                // Polls about once a second for up to 30 tries (roughly 30 s) for
                                // an equipment whose PortName equals the configured DeviceName. It
                                // stops early on a match or when a click clears flag. A match
                                // starts the LCT scan and marks closeWindow.
                                for (int i = 0; i < 30 && flag; i++)
                                {
                                    if (LCTMarsServerProxy.Instance.Equipments.Exists(r => r.PortName.Equals(CommonApplication.ConstValue.DeviceName)))
                                    {
                                        NormalSingleton<Discovery.Discovery>.Instance.DoScanLCT(CommonApplication.ConstValue.DeviceName);
                                        closeWindow = true;
                                        break;
                                    }
                                    Thread.Sleep(1000);
                                }

                            }
                            catch
                            {
                                // Any exception during polling only closes the splash; the finally
                                // below still runs.
                                Nova.Base.SplashToWPF.Splasher.Close();
                            }
                            finally
                            {
                                // Runs only if nothing has been selected yet. The label then asks
                                // the user to refresh and select. When a scan was started, the
                                // splash stays open with the "discovering receiving cards" status
                                // for the scan-complete handler to close. Otherwise the splash
                                // closes at once.
                                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        ConstValue.Instance.ControlName = ModeBase.GetLangStrEx("请刷新并选择设备!", "Device_RefreshAndSelect");
                                        deviceName.Text = ConstValue.Instance.ControlName;
                                        if (closeWindow)
                                        {
                                            Splasher.Status = ModeBase.GetLangStrEx("正在发现接收卡...", "Device_FoundCards");
                                        }
                                        else
                                            Splasher.Close();
                                    }
                                     );

                                }
                            }

                        });
                    }
                }
            }
            DeviceManagerWindow deviceManagerWindow = DeviceManagerWindow.Instance;
            this.DataContext = vm;
            // Selects the sixth entry of the collect-frequency combo box at startup.
            cb_collectHz.SelectedIndex = 5;
            // When the left view's DataContext implements IImaeQuality, its CollectHz delegate is
            // set to pass the requested rate to LightGunCommon.SwitchHz and return that call's
            // success flag unchanged.
            IImaeQuality iImaeQuality = leftImageQuality.DataContext as IImaeQuality;
            if (iImaeQuality != null)
            {
                iImaeQuality.CollectHz = (hz) =>
                {
                    if (LightGunCommon.Instance.SwitchHz(hz))
                    {
                        return true;
                    }
                    return false;
                };
            }
            // Fires every 150 ms on a thread-pool thread and drives the scrolling device label in
            // RunningTimer_Elapsed.
            RunningTimer.Interval = 150;
            RunningTimer.Elapsed += RunningTimer_Elapsed;
            RunningTimer.Start();
            // Closing is refused while a collection is running or paused: any status other than
            // Stop (which Ready is too). An allowed close exits the whole process from a
            // background task after the scan services stop.
            Closing += (s, args) =>
            {
                if (((ImageQualityLeft_VM_exe)leftImageQuality.DataContext).CollectStatusPro != CollectStatus.Stop)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("请先停止采集。", "pleaseStopCollect"), NovaMessageBoxImage.Information);
                    args.Cancel = true;
                }
                else
                {
                    // Hiding the main window first lets the UI disappear while the scan services
                    // stop on the background task.
                    if (Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Visibility = Visibility.Hidden;
                    }
                    Task.Run(() =>
                    {
                        NormalSingleton<XxControllerScanService>.Instance.StopScan();
                        Nova.SampleFrameWork.Common.NormalSingleton<ReceiverCardScanService>.Instance.StopScan();
                        // The LCT server proxy is closed only when the tool was not launched
                        // through the LCT start path.
                        if (!CommonApplication.ConstValue.isLCTStartImage)
                        {
                            LCTMarsServerProxy.Instance.CloseServer();
                        }
                        KillProcessHelper.RefreshTrayIcon();
                        KillProcessHelper.RefreshNotifyIcon();
                        Environment.Exit(0);
                    });
                }
            };
            // The remove-then-add keeps this window's handler attached at most once, even if this
            // code runs again for the same instance. The singleton holds the delegate, so the
            // window stays referenced from it.
            DeviceManagerWindowViewModel.Instance.DeviceChangeEvent -= DeviceChangeHandler;
            DeviceManagerWindowViewModel.Instance.DeviceChangeEvent += DeviceChangeHandler;
        }

        /// <summary>
        /// Called when the Discovery service reports that the Mars controller scan has finished,
        /// after the constructor subscribed it.
        /// </summary>
        void OnMarsControllerScanCompleted(ICustomEvent evt)
        {
            // Unsubscribes first, so later scan-complete events do not repeat the selection.
            NormalSingleton<Discovery.Discovery>.Instance.RemoveEventListener(CustomEventEnum.OnMarsControllerScanCompleted, OnMarsControllerScanCompleted);
            // The selection steps touch view models bound to the UI, so they run on the
            // dispatcher. The steps are: record the device as the last connection, refresh the
            // device manager's list, then confirm the selection as if the user had pressed
            // confirm.
            this.Dispatcher.Invoke(() =>
            {
                NormalSingleton<SelectedEquipmentManager>.Instance.LastSelectConnectionDevice = CommonApplication.ConstValue.DeviceName;
                DeviceManagerWindowViewModel.Instance.OnAfterRefreshOrLoad();
                DeviceManagerWindowViewModel.Instance.ConfirmSelectionsCommand.Execute(null);
                // The sync is done: the wait window kept open for it closes.
                Splasher.Close();
                // If the user clicked the device label meanwhile, flag is false and the label
                // keeps its current text.
                if (flag)
                {
                    ConstValue.Instance.ControlName = CommonApplication.ConstValue.DeviceName;
                    deviceName.Text = CommonApplication.ConstValue.DeviceName;
                }
            }
            );

        }
        

        /// <summary>
        /// 设备名称滚动显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunningTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timer callbacks arrive off the UI thread, so the work is marshalled. The lambda is
            // async, so Invoke returns at its first await; the timer is stopped before each delay
            // so no ticks pile up during the pause.
            this.Dispatcher.Invoke(async () =>
            {
                textblock = deviceName.ActualWidth;
                // Rotates only when the measured text width exceeds the label's width less a
                // 10-pixel margin, and the text is not empty. Each tick moves the first character
                // to the end, for example "ABCD" becomes "BCDA".
                if (textblockWidth > (textblock - 10) && !String.IsNullOrEmpty(deviceName.Text))
                {
                    string temp = deviceName.Text;
                    var s = deviceName.Text.Substring(0, 1);
                    deviceName.Text = String.Join("", deviceName.Text.Remove(0, 1));
                    deviceName.Text = String.Join("", deviceName.Text + s[0].ToString());
                    // When the rotation has come back to the full ControlName text, scrolling
                    // pauses for 2 seconds before it continues.
                    if (deviceName.Text == ConstValue.Instance.ControlName)
                    {
                        RunningTimer.Stop();
                        await Task.Delay(2000);
                        RunningTimer.Start();
                    }
                }
                // When the view model raises state, the label is reset to ControlName after a
                // 1-second pause and the flag is cleared, so the reset happens once per request.
                if (vm.state)
                {
                    RunningTimer.Stop();
                    await Task.Delay(1000);
                    deviceName.Text = ConstValue.Instance.ControlName;
                    vm.state = false;
                    RunningTimer.Start();
                }
            });
           

        }

        /// <summary>
        /// Loads ToolConfig from the application config file. A missing file or a failed load both
        /// fall back to a new default ToolConfig, so ProgramConfig is never left null after this
        /// call.
        /// </summary>
        public static void ReadConfigFile()
        {
            if (!System.IO.File.Exists(ConstPathValue.APPLICATION_CONFIG_FILE))
            {
                ConstValue.ProgramConfig = new ToolConfig();
            }
            else
            {
                bool isSucc = ToolConfig.LoadConfigFile(ConstPathValue.APPLICATION_CONFIG_FILE, out ConstValue.ProgramConfig);
                if (isSucc == false)
                {
                    ConstValue.ProgramConfig = new ToolConfig();
                }
            }
        }

        /// <summary>
        /// Minimizes the window from the custom title bar.
        /// </summary>
        private void btnminclick(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// The title-bar close button. It refuses while collection is running or paused, the same
        /// as the Closing handler. Unlike that handler, it also unlocks the hardware lock of the
        /// device that was last connected.
        /// </summary>
        private void btncloseclick(object sender, RoutedEventArgs e)
        {
            if (((ImageQualityLeft_VM_exe)leftImageQuality.DataContext).CollectStatusPro != CollectStatus.Stop)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("请先停止采集。", "pleaseStopCollect"), NovaMessageBoxImage.Information);
            }
            else
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Visibility = Visibility.Hidden;
                }
                Task.Run(() =>
                {
                    // The device to unlock is the entry whose Ip equals
                    // LastSelectConnectionDevice. When no entry matches, the unlock is skipped and
                    // shutdown continues.
                    XxDeviceInfo xxDevice = NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList.Find(r => r.Ip.Equals(NormalSingleton<SelectedEquipmentManager>.Instance.LastSelectConnectionDevice));
                    if (xxDevice != null)
                    {
                        NormalSingleton<XxControllerHwController>.Instance.SetHwLock(xxDevice.Ip, HwlockMode.UnLock, "");
                    }
                    // The same shutdown order as Closing: stop both scan services, close the LCT
                    // proxy only when not launched through LCT, refresh the tray icons, then end
                    // the process.
                    NormalSingleton<XxControllerScanService>.Instance.StopScan();
                    Nova.SampleFrameWork.Common.NormalSingleton<ReceiverCardScanService>.Instance.StopScan();
                    if (!CommonApplication.ConstValue.isLCTStartImage)
                    {
                        LCTMarsServerProxy.Instance.CloseServer();
                    }
                    KillProcessHelper.RefreshTrayIcon();
                    KillProcessHelper.RefreshNotifyIcon();
                    Environment.Exit(0);
                });
            }
        }

        /// <summary>
        /// 控制窗口拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The window is dragged only with the left button pressed. The event is marked handled
            // on every button, so it does not bubble past the title border.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
            e.Handled = true;
        }

        /// <summary>
        /// 设置采集头回调
        /// </summary>
        /// <param name="temp"></param>
        private void ComboBox_SelectionChanged(KeyAndValue temp)
        {
            // Rebuilds the left view model's collect list from a combo item. The collect rate
            // comes from Value via ToString then Convert.ToSingle, so a Value of 60 gives 60f and
            // a non-numeric value throws a FormatException. The list is replaced with one checked
            // mode, the mode is selected, and Init is called.
            if (temp == null) return;
            {
                KeyAndValue keyAndValue = temp as KeyAndValue;
                if (keyAndValue != null)
                {
                    var item = leftImageQuality.DataContext as ImageQualityLeft_VM;
                    item.CollectModels = new System.Collections.ObjectModel.ObservableCollection<ImageQualityEngine.CollectModel>()
                    {
                        new ImageQualityEngine.CollectModel()
                        {
                        CollectHz=Convert.ToSingle((keyAndValue.Value).ToString()),
                        ModeName="模式1",
                        UserControl=new  ImageQualityRight(),
                        IsCheck=true,
                        }
                    };
                    var leftViewModel = leftImageQuality.DataContext as ImageQualityLeft_VM;
                    leftViewModel.SelectCollectModel = leftViewModel.CollectModels[0];
                    leftViewModel.Init();
                }

            }

        }
        /// <summary>
        /// 设置采集头回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is read from the ComboBox that raised the event; a cleared
            // selection returns without changing anything.
            object t = ((ComboBox)e.OriginalSource).SelectedItem;
            if (t == null) return;
            {
                var leftViewModel = leftImageQuality.DataContext as ImageQualityLeft_VM;

                KeyAndValue keyAndValue = t as KeyAndValue;
                if (keyAndValue != null)
                {
                    // A new right-hand view is created per selection, and its view model gets a
                    // reference to the left view model before the view is placed in the collect
                    // model.
                    ImageQualityRight rt = new ImageQualityRight();
                    var rtViewModel = rt.DataContext as ImageQualityRight_VM;
                    rtViewModel.ImageQualityLeft_VM = leftViewModel;

                    // Replacing the whole collection discards the previous collect models and
                    // their right-hand views. Later code reads the only entry as CollectModels[0]
                    // or as the selected model.
                    leftViewModel.CollectModels = new System.Collections.ObjectModel.ObservableCollection<ImageQualityEngine.CollectModel>()
                    {
                        new ImageQualityEngine.CollectModel()
                        {
                        CollectHz=Convert.ToSingle((keyAndValue.Value).ToString()),
                        ModeName="模式1",
                        UserControl=rt,
                        IsCheck=true,
                        }
                    };

                    // The single model is selected before Init, so Init sees the new model.
                    leftViewModel.SelectCollectModel = leftViewModel.CollectModels[0];
                    leftViewModel.Init();
                }

            }
        }
        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Accepts .nrf and .vglcx files. Cancelling the dialog changes nothing.
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = ModeBase.GetLangStrEx("画质文件", "Device_ImageConfig") + "(*.nrf/*.vglcx)|*.nrf;*.vglcx";
            if ((openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK))
            {
                try
                {
                    Splasher.Show(typeof(WaitWindow));
                    Splasher.Status = ModeBase.GetLangStrEx("开始导入", "Cabinet_StartImport");

                    // Filled by LoadImageQualityFile through ref. The statements after a
                    // successful load dereference preciseGrayscaleCoef directly; any exception
                    // there falls to the catch, which reports a file error.
                    PreciseGrayscaleCoef preciseGrayscaleCoef = null;
                    LEDFineGrayInfo lEDFineGrayInfo = null;

                    // The wait window is closed before returning when the file fails to load.
                    if (!ImageQualityHelper.LoadImageQualityFile(openFileDialog.FileName, ref preciseGrayscaleCoef, ref lEDFineGrayInfo))
                    {
                        Splasher.Close();
                        return;
                    }

                    // ColorGamutInfo and ImageQualityConfig are always created here, so the
                    // ColorGamutInfo null checks further down are always true.
                    var imageEngineCollectInfo = new ImageEngineCollectInfo();
                    imageEngineCollectInfo.ColorGamutInfo = new LEDColorGamutInfo();
                    imageEngineCollectInfo.ImageQualityConfig = new ImageQualityConfig();

                    // Fine-gray data is built only when red coefficients exist and are non-empty.
                    // The green, blue and measured arrays are copied as they are and may be null.
                    if (preciseGrayscaleCoef != null && preciseGrayscaleCoef.RGrayCoefData != null && preciseGrayscaleCoef.RGrayCoefData.Length > 0)
                    {
                        imageEngineCollectInfo.FineGrayInfo = new LEDFineGrayInfo()
                        {
                            RGrayCoeffs = preciseGrayscaleCoef?.RGrayCoefData,
                            GGrayCoeffs = preciseGrayscaleCoef?.GGrayCoefData,
                            BGrayCoeffs = preciseGrayscaleCoef?.BGrayCoefData,
                            Magnitudes = preciseGrayscaleCoef?.Magnitude,
                            RMeasure = lEDFineGrayInfo?.RMeasure,
                            GMeasure = lEDFineGrayInfo?.GMeasure,
                            BMeasure = lEDFineGrayInfo?.BMeasure,
                        };
                    }

                    if (preciseGrayscaleCoef.LEDColorGamnut != null)
                    {
                        // Each gamut is converted only when present, so an absent target gamut
                        // leaves that property at its default in the new LEDColorGamutInfo.
                        imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut = ColorManagerDataConvert.ConvertGamutExtendToColorGamut(preciseGrayscaleCoef.LEDColorGamnut);
                    }
                    if (preciseGrayscaleCoef.TargetColorGamnut != null)
                    {
                        imageEngineCollectInfo.ColorGamutInfo.TargetColorGamnut = ColorManagerDataConvert.ConvertGamutExtendToColorGamut(preciseGrayscaleCoef.TargetColorGamnut);
                    }
                    if (!string.IsNullOrEmpty(preciseGrayscaleCoef.LEDBrightInfo))
                    {
                        // Brightness is stored in the file as a JSON string and parsed only when
                        // non-empty.
                        imageEngineCollectInfo.LEDBrightInfo = JsonHelper.FromJson<LEDBrightInfo>(preciseGrayscaleCoef.LEDBrightInfo);
                    }
                    // The gamut list is taken over only when it has more than one entry. The
                    // assignment shares the list object, so renaming its first entry to the
                    // localized "original gamut" also changes the entry in the imported config.
                    if (preciseGrayscaleCoef.ColourGamut_ItemSource.Count > 1)
                    {
                        imageEngineCollectInfo.ImageQualityConfig.ColourGamut_ItemSource = preciseGrayscaleCoef.ColourGamut_ItemSource;
                        if (imageEngineCollectInfo.ImageQualityConfig.ColourGamut_ItemSource.Count > 0)
                        {
                            preciseGrayscaleCoef.ColourGamut_ItemSource[0].DispalyName = ModeBase.GetLangStrEx("原始色域", "img_OriginGamut");
                        }

                    }
                    // The right-hand view model is the DataContext of the selected collect model's
                    // view, which the combo-box handlers set up.
                    var leftViewModel = leftImageQuality.DataContext as ImageQualityLeft_VM_exe;
                    var rightViewModel = ((ImageQualityEngine.MVVM.ImageQualityLeft_VM)leftViewModel).SelectCollectModel.UserControl.DataContext as ImageQualityRight_VM;
                    // Because ColorGamutInfo is never null at this point, this call depends only
                    // on the right view model existing. The gamut result is passed in with the
                    // "导入" tag.
                    if (imageEngineCollectInfo.ColorGamutInfo != null && rightViewModel != null)
                    {
                        rightViewModel.ReturnResurt(new ImageQualityEngine.Collection.ColorGamutCollect(), imageEngineCollectInfo, "导入");
                    }
                    if (imageEngineCollectInfo.LEDBrightInfo != null)
                    {
                        rightViewModel.ReturnResurt(new BrightnessCollect(), imageEngineCollectInfo.LEDBrightInfo, "");
                    }
                    // ColorGamutInfo is always set here, so the model is marked complete exactly
                    // when fine-gray data was imported.
                    if (imageEngineCollectInfo.ColorGamutInfo != null && imageEngineCollectInfo.FineGrayInfo != null)
                    {
                        leftViewModel.SelectCollectModel.IsComplete = true;
                    }
                    else
                        leftViewModel.SelectCollectModel.IsComplete = false;
                    if (imageEngineCollectInfo.FineGrayInfo != null)
                    {
                        rightViewModel.ImportFineGrayInfo(imageEngineCollectInfo.FineGrayInfo);
                    }
                    // The splash closes before the view models are updated. MainWindowVM and the
                    // left view model then receive the same ImageEngineCollectInfo instance, so a
                    // later change through one is seen through the other.
                    Splasher.Close();
                    //更新参数数据
                    (this.DataContext as MainWindowVM).imageEngineCollectInfo = imageEngineCollectInfo;
                    leftViewModel.imageEngineCollectInfo = imageEngineCollectInfo;
                    // The history is rebuilt after the shared data is assigned, so it reflects the
                    // imported file.
                    rightViewModel.InitHisCollect();
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("导入成功", "Burn_ImportSuccess"), NovaMessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    // The log entry keeps the message and stack trace; the user sees only a
                    // generic "file error" message.
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = "画质引擎文件导入失败：" + ex.Message + ex.StackTrace,
                        FileNamePath = PathEnum.LogZero
                    });

                    Splasher.Close();
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("画质文件错误,导入失败", "img_quiltyFileErrorImportFailed"), NovaMessageBoxImage.Information);
                }
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ((ImageQualityLeft_VM)leftImageQuality.DataContext).SaveData();
                // When the selection contains a bin, export first requires a selected device,
                // imported data and fine-gray data, the same checks as sending.
                if (NormalSingleton<SelectedEquipmentManager>.Instance.ContainsBin)
                {
                    if (!ValidateBeforeSending())
                    {
                        return;
                    }
                }
                var item = ((MainWindowVM)this.DataContext).imageEngineCollectInfo;
                // Export continues only when the data exists and ImageLuminanceIllegal returns
                // true; a false result shows the illegal-luminance error.
                if (item == null || !ImageQualityValueHelper.ImageLuminanceIllegal(item))
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("画质引擎亮度或者色域的亮度存在非法值，请检查。", "ColorNumberLightErr"), NovaMessageBoxImage.Error);
                    return;
                }

                // The branch is taken when the selected model's IsComplete holds any value,
                // whether true or false; only an unset value leads to the "no gamut or gray
                // collected" error.
                if (item != null && ((CollectModelParent)((ImageQualityLeft_VM)leftImageQuality.DataContext).SelectCollectModel).IsComplete != null)
                {
                    var niccPath = "";
                    System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();

                    saveFile.Filter = ModeBase.GetLangStrEx("画质引擎文件", "img_ImageFile") + "(*.vglcx)|*.vglcx";
                    saveFile.DefaultExt = ".vglcx";
                    // Cancelling the save dialog returns; the finally still calls Splasher.Close.
                    if (saveFile.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    else
                        niccPath = saveFile.FileName;

                    Splasher.Show(typeof(WaitWindow));
                    Splasher.Status = ModeBase.GetLangStrEx("开始导出", "img_StartExport");

                    // Maps entry names to contents, which CompressionData packs into the .vglcx
                    // file. Each name is added at most once, so Dictionary.Add never meets a
                    // duplicate key.
                    var unZipDic = new Dictionary<string, byte[]>();

                    // Gamut entries are written only when the LED gamut has a red point. The gamut
                    // info goes out as JSON, plus an XML listing of every gamut whose Value is not
                    // null.
                    if (item.ColorGamutInfo != null && item.ColorGamutInfo.LEDColorGamnut != null && item.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                    {
                        string niccJson = JsonHelper.ToJson(item.ColorGamutInfo);
                        var source = item.ImageQualityConfig.ColourGamut_ItemSource;
                        StringBuilder xmlBuilder = new StringBuilder("<ColorGamutInfo>\r\n");
                        foreach (var keyValue in source)
                        {
                            if (keyValue.Value != null)
                            {
                                // Each gamut becomes an element named after its Name. It holds
                                // Red, Green, Blue and White items with LedLum, LedCx and LedCy
                                // values rounded to 4 decimals, so 0.68049 is written as 0.6805.
                                xmlBuilder.Append("<" + ((ColorGamut)keyValue.Value).Name + ">\r\n");
                                xmlBuilder.Append("<RedItem>\r\n");
                                xmlBuilder.Append("<LedColor>RedLed</LedColor>\r\n");
                                xmlBuilder.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)keyValue.Value).RedPoint.Lum, 4)));
                                xmlBuilder.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)keyValue.Value).RedPoint.X, 4)));
                                xmlBuilder.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)keyValue.Value).RedPoint.Y, 4)));
                                xmlBuilder.Append("</RedItem>\r\n");
                                xmlBuilder.Append("<GreenItem>\r\n");
                                xmlBuilder.Append("<LedColor>GreenLed</LedColor>\r\n");
                                xmlBuilder.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)keyValue.Value).GreenPoint.Lum, 4)));
                                xmlBuilder.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)keyValue.Value).GreenPoint.X, 4)));
                                xmlBuilder.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)keyValue.Value).GreenPoint.Y, 4)));
                                xmlBuilder.Append("</GreenItem>\r\n");
                                xmlBuilder.Append("<BlueItem>\r\n");
                                xmlBuilder.Append("<LedColor>BlueLed</LedColor>\r\n");
                                xmlBuilder.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)keyValue.Value).BluePoint.Lum, 4)));
                                xmlBuilder.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)keyValue.Value).BluePoint.X, 4)));
                                xmlBuilder.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)keyValue.Value).BluePoint.Y, 4)));
                                xmlBuilder.Append("</BlueItem>\r\n");
                                xmlBuilder.Append("<WhiteItem>\r\n");
                                xmlBuilder.Append("<LedColor>WhiteLed</LedColor>\r\n");
                                xmlBuilder.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)keyValue.Value).WhitePoint.Lum, 4)));
                                xmlBuilder.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)keyValue.Value).WhitePoint.X, 4)));
                                xmlBuilder.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)keyValue.Value).WhitePoint.Y, 4)));
                                xmlBuilder.Append("</WhiteItem>\r\n");
                                xmlBuilder.Append("</" + ((ColorGamut)keyValue.Value).Name + ">\r\n");
                            }
                        }
                        xmlBuilder.Append("</ColorGamutInfo>");
                        if (!string.IsNullOrEmpty(niccJson)) unZipDic.Add("niccpath.nicc", Encoding.UTF8.GetBytes(niccJson));
                        unZipDic.Add("colorgamut2.cfg", (Encoding.UTF8.GetBytes(xmlBuilder.ToString())));
                    }

                    // Fine-gray data is exported only when it has at least one magnitude; the
                    // other optional parts are each added only when present.
                    if (item.FineGrayInfo != null && item.FineGrayInfo.Magnitudes != null && item.FineGrayInfo.Magnitudes.Count() > 0)
                    {
                        string grayJson = JsonHelper.ToJson(item.FineGrayInfo,true);
                        if (!string.IsNullOrEmpty(grayJson)) unZipDic.Add("graypath.gray", Encoding.UTF8.GetBytes(grayJson));
                    }
                    if (item.LEDBrightInfo != null) unZipDic.Add("brightpath.bright", Encoding.UTF8.GetBytes(JsonHelper.ToJson(item.LEDBrightInfo)));
                    if (item.LowGrayMGInfo !=null)
                    {
                        unZipDic.Add("LowGrayMGpath.LowGrayMG", Encoding.UTF8.GetBytes(JsonHelper.ToJson(item.LowGrayMGInfo)));
                    }
                    if (item.ImageEngineOptimizationInfo != null)
                    {
                        unZipDic.Add("ImageEngineOptimizationInfopath.ImageEngineOptimizationInfo", Encoding.UTF8.GetBytes(JsonHelper.ToJson(item.ImageEngineOptimizationInfo)));
                    }
                    if (item.ModelCommonParam != null)
                    {
                        unZipDic.Add("ModelCommonParampath.ModelCommonParam", Encoding.UTF8.GetBytes(JsonHelper.ToJson(item.ModelCommonParam)));
                    }
                    if (NormalSingleton<SelectedEquipmentManager>.Instance.ContainsBin)
                    {
                        // Adds imagequality.bin, built from the device's software space, only when
                        // the selection contains a bin.
                        AddBinFileWhenExporting(unZipDic);
                    }
                    // Zips every collected entry and writes the bytes to the chosen path,
                    // replacing any existing file there.
                    var zipBytes = ZipUtils.CompressionData(unZipDic);
                    FileHelper.WriteFileFromBytes(niccPath, zipBytes);
                    Splasher.Close();
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("导出完成。", "exportexcel_finish"), NovaMessageBoxImage.Information);
                }
                else
                {
                    Splasher.Close();
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("导出错误，未做色域或灰度采集。", "img_ExportErrorNoGamautOrGray"));
                }
            }

            catch (Exception ex)
            {
                // Exceptions are shown with their message and logged; the finally closes the
                // splash on every path, including the early returns.
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("导出异常：", "img_ExportError") + ex.Message);
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "画质引擎文件导出异常：" + ex.Message,
                    FileNamePath = PathEnum.LogZero
                });

            }
            finally
            {
                Splasher.Close();
            }

        }
        /// <summary>
        /// Adds an imagequality.bin entry built from the first selected equipment's software space.
        /// If that read fails, it only logs and returns, so the export goes on without the bin
        /// entry.
        /// </summary>
        private void AddBinFileWhenExporting(Dictionary<string, byte[]> dicFiles)
        {
            var imageEngineCollectInfo = ((MainWindowVM)this.DataContext).imageEngineCollectInfo;
            var soft = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
            if (!(soft.Item1 && soft.Item2 != null && soft.Item2.Any()))
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "亮度读取软件空间失败",
                });
                return;
            }

            // Packs peak brightness as a little-endian ushort into software-space bytes 460–461
            // and max brightness into 462–463, the same layout btnSend_Click writes. The double is
            // truncated by the cast, so 1234.9 becomes 1234 and is stored as 0xD2, 0x04.
            // Without brightness data those bytes keep the values read from the device.
            if (imageEngineCollectInfo.LEDBrightInfo != null)
            {
                var brightness = BitConverter.GetBytes((ushort)imageEngineCollectInfo.LEDBrightInfo.PeakBrightness);
                soft.Item2[460] = brightness[0];
                soft.Item2[461] = brightness[1];
                var oledBrightness = BitConverter.GetBytes((ushort)imageEngineCollectInfo.LEDBrightInfo.MaxBrightness);
                soft.Item2[462] = oledBrightness[0];
                soft.Item2[463] = oledBrightness[1];
            }

            // The modified software-space array is turned into the bin bytes by GetBinFileBytes.
            dicFiles.Add("imagequality.bin", ImageQualityCommon.Instance.ImageQualityCommand.GetBinFileBytes(soft.Item2));

        }
        /// <summary>
        /// 确认下发前的验证
        /// </summary>
        private bool ValidateBeforeSending()
        {
            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("请先选择设备。", "img_PlsSelectDeviceFirst"), NovaMessageBoxImage.Information);
                return false;
            }
            ImageEngineCollectInfo item = ((MainWindowVM)this.DataContext).imageEngineCollectInfo;
            if (item == null)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("请先进行导入", "imgquality_PleaseImport"));
                return false;
            }
            if (item.FineGrayInfo == null)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("未进行灰度标定", "imgquality_NoGray"));
                return false;
            }
            return true;
        }
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // In demo mode nothing is sent, but success is still reported.
            if (CommonApplication.ConstValue.IsDemoTest)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("发送成功", "CabinetStr_SendSucess"), NovaMessageBoxImage.Information);
                return;
            }

            if (!ValidateBeforeSending())
            {
                return;
            }
            ImageEngineCollectInfo item = ((MainWindowVM)this.DataContext).imageEngineCollectInfo;
            // The coefficient base address is 0 for the cabinet tool. Otherwise it is the CBB
            // gray-coefficient address when the scan board supports CBB, and 0 when it does not.
            uint baseAddr = Common.Params.ConstValue.Instance.IsCabinetTool ? 0 : Common.Params.ConstFunctionList.Instance.IsSupportScanCbb ? Common.Params.ConstValue.Instance.GrayCoefficientCBBAddr : 0;
            PackageResult result = 0;

            // Each upload must return 0 to continue. A failure stops the sequence, and steps
            // already sent are not undone. The order is: RGB coefficients, magnitudes, the CBB
            // magnitude block, then the brightness bytes.
            if ((result = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[], byte[], byte[]>(
                item.FineGrayInfo.RGrayCoeffs, item.FineGrayInfo.GGrayCoeffs, item.FineGrayInfo.BGrayCoeffs), null, baseAddr: baseAddr)) != 0)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("上传精细灰度系数失败！", "img_UpMagicGrayFailed"));
                return;
            }
            if ((result = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(item.FineGrayInfo.Magnitudes, null, false)) != 0)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed"));
                return;
            }
            //发送中/低灰magnitude到CBB
            if (Common.Params.ConstFunctionList.Instance.IsSupportScanCbb)
            {
                // The CBB path uses the aligned magnitude address, again 0 for the cabinet tool,
                // and needs the scan board's capability data; a failed read aborts with the
                // magnitude error.
                baseAddr = Common.Params.ConstValue.Instance.IsCabinetTool ? 0 : Common.Params.ConstValue.Instance.GrayMagnitudeCBBAddrAlign; //对齐地址
                var readCapabilityResult = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
                if (readCapabilityResult == null || readCapabilityResult.Item1 == false)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed"));
                    return;
                }

                // The 12-byte block: byte 0 is capability byte 473 with bit 7 cleared (0x85
                // becomes 0x05), bytes 1–9 are the first nine magnitudes, and bytes 10–11 copy
                // capability bytes 93 and 94. Magnitudes must hold at least nine entries, or
                // Array.Copy throws.
                var sendDataToCbb = new byte[12];
                //0xffbd 最高bit为启用 Lut 系数地址需要配置 Flash 的写保护，这个由于系统需要使用 Flash 的页保护的方式需要占用空中，因此
                //现阶段我们进行直接利用软件空间内存的方式来存储）
                sendDataToCbb[0] = (byte)(readCapabilityResult.Item2[473] & (~(1 << 7)));
                sendDataToCbb[10] = readCapabilityResult.Item2[93];
                sendDataToCbb[11] = readCapabilityResult.Item2[94];
                Array.Copy(item.FineGrayInfo.Magnitudes, 0, sendDataToCbb, 1, 9);
                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBBAlign(sendDataToCbb, null, baseAddr: baseAddr) != 0)
                {
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed"));
                    return;
                }
            }
            // Brightness goes through a read-modify-write of the software space, so all bytes
            // other than 460–463 are written back as read. A failed read or write is only logged,
            // and no message is shown.
            var soft = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
            if (!(soft.Item1 && soft.Item2 != null && soft.Item2.Any()))
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "亮度读取软件空间失败",
                });
                return;
            }

            // Data imported or collected without brightness leaves bytes 460–463 as the device
            // reported them.
            if (item.LEDBrightInfo != null)
            {
                var brightness = BitConverter.GetBytes((ushort)item.LEDBrightInfo.PeakBrightness);
                soft.Item2[460] = brightness[0];
                soft.Item2[461] = brightness[1];
                var oledBrightness = BitConverter.GetBytes((ushort)item.LEDBrightInfo.MaxBrightness);
                soft.Item2[462] = oledBrightness[0];
                soft.Item2[463] = oledBrightness[1];
            }
            if (ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(soft.Item2, null) != 0)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "亮度下发至软件空间错误",
                });
                return;
            }
            // Success is reported only after every step above has returned without error.
            NovaMessageBox.Show(ModeBase.GetLangStrEx("发送成功", "CabinetStr_SendSucess"), NovaMessageBoxImage.Information);
        }
        /// <summary>
        /// 固化 控制卡生效参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // In demo mode nothing is solidified, but success is still reported.
            if (CommonApplication.ConstValue.IsDemoTest)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("固化成功。", "CabinetStr_SolidifySucess"), NovaMessageBoxImage.Information);
                return;
            }

            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("请先选择设备。", "img_PlsSelectDeviceFirst"), NovaMessageBoxImage.Information);
                return;
            }

            Splasher.Show(typeof(WaitWindow));
            Splasher.Status = ModeBase.GetLangStrEx("开始发送", "CabinetStr_Sending");

            // The first solidify step depends on the connection mode: send-card connections use
            // one parameter array, and receiver-card or Xx network connections use another. Any
            // other mode skips this step and goes straight to the software-space solidify.
            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.LCTSendCard)
            {
                if (SendScanBoardParameters.Instance.Param.SolidParam(true, null, false, new byte[] { 0, 1, 0, 0 }) != 0)
                {
                    Splasher.Close();
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("固化失败。", "CabinetStr_SolidifyFail"));
                    // The wait splash is closed before returning.
                    return;
                }
            }
            else if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.LCTReceiverCardOrReceiverCardNetwork ||
                 NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.XxNetwork)
            {
                if (SendScanBoardParameters.Instance.Param.SolidParam(true, null, false, new byte[] { 5 }) != 0)//固化接收卡
                {
                    Splasher.Close();
                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("固化失败。", "CabinetStr_SolidifyFail"));
                    return;
                }
            }

            // The software-space solidify runs for every connection mode once the mode-specific
            // step has passed. The splash closes on both outcomes.
            if (SendScanBoardParameters.Instance.Param.SolidParam(true) != 0)//固化软件空间数据
            {
                Splasher.Close();
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("固化失败。", "CabinetStr_SolidifyFail"));
            }
            else
            {
                Splasher.Close();
                NovaMessageBox.Show(ModeBase.GetLangStrEx("固化成功。", "CabinetStr_SolidifySucess"), NovaMessageBoxImage.Information);
            }
        }

        /// <summary>
        /// 设备路径/设备状态改变回调链接->设备刷新->选中设备
        /// </summary>
        private void DeviceChangeHandler()
        {
            // Starts DeviceChange on the default thread-pool scheduler, so the thread that raised
            // the device event returns at once. The token source is not kept, so the task cannot
            // be cancelled from here.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            Task.Factory.StartNew(DeviceChange, cancellation.Token, TaskCreationOptions.None, TaskScheduler.Default);
        }

        private void DeviceChange()
        {
            // The refresh is queued on the dispatcher at Background priority, so it runs after
            // pending input and rendering work. Its device reads therefore run on the UI thread.
            this.Dispatcher.Invoke(
                new Action(DeviceChangeHandler_invoke),
                System.Windows.Threading.DispatcherPriority.Background
            );
        }


        private void DeviceChangeHandler_invoke()
        {
            try
            {
                // IsEditing stays true for the whole refresh and is cleared in the finally, even
                // when a read throws.
                ConstValue.Instance.IsEditing = true;
                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)
                {
                    // Each switch state is stored only when its read returns NoError; a failed
                    // read keeps the previous value. The log line still prints all three returned
                    // values.
                    var switchResult = ImageQualityCommon.Instance.ImageQualityCommand.GetScannerXBitEN();
                    var grayResult = ImageQualityCommon.Instance.ImageQualityCommand.GetGrayCoefficientEN();
                    if (switchResult.Item1 == PackageResult.NoError)
                    {
                        ON_OFF_State.Instance.IsXbitEN = switchResult.Item2;
                    }
                    if (grayResult.Item1 == PackageResult.NoError)
                    {
                        ON_OFF_State.Instance.IsGrayCoefficientEN = grayResult.Item2;
                    }
                    var is18bitSwitchResult = ImageQualityCommon.Instance.ImageQualityCommand.Read18bitSwitc();
                    if (is18bitSwitchResult.Item1 == PackageResult.NoError)
                    {
                        ON_OFF_State.Instance.Bit18Switch = is18bitSwitchResult.Item2;
                    }
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = string.Format("画质引擎开关状态获取完成，{0},{1},{2}", switchResult.Item2, grayResult.Item2, is18bitSwitchResult.Item2),
                        FileNamePath = PathEnum.LogZero
                    });

                    // The active gamut index is the first byte returned. A failed read sets the
                    // index to 0, which selects the original-gamut entry below.
                    var tuple = ImageQualityCommon.Instance.ImageQualityCommand. ReadColorGamutIndex();
                    if (tuple.Item1)//获取索引是否成功
                    {
                        ON_OFF_State.Instance.ColorIndex = tuple.Item2[0];
                    }
                    else
                    {
                        ON_OFF_State.Instance.ColorIndex = 0;
                    }

                    //读取色域系数
                    var selectColourGamut = ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
                    ColorGamut led = null;
                    var isSucceed = false;
                    if (selectColourGamut != null && selectColourGamut.Item1)
                    {
                        ColorGamut colorGamut = null;
                        isSucceed = ImageQualityHelper.GetColorGamutFromCoefficient(selectColourGamut.Item2, ref led, ref colorGamut);

                    }

                    var leftViewModel = this.leftImageQuality.DataContext as ImageQualityLeft_VM;
                    if (leftViewModel != null)
                    {
                        // Expects at least one collect model, which the combo-box handlers create;
                        // an empty list throws and is only logged by the catch.
                        var rightViewModel = leftViewModel.CollectModels[0].UserControl.DataContext as ImageQualityRight_VM;
                        if (rightViewModel != null)
                        {

                            // Entries with a positive key are target gamuts and get their coverage
                            // of the LED gamut appended to the name. Item2 of 0.8734 gives
                            // "Name(87.34%)". Any other key receives the LED gamut itself as its
                            // value.
                            foreach (var item in rightViewModel.ColourGamut_ItemSource)
                            {
                                if (item.Key > 0)
                                {
                                    Tuple<double, double> tuple1 = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                                    {
                                        LEDColorGamnut = led,
                                        TargetColorGamnut = (ColorGamut)item.Value
                                    });
                                    if (tuple1 != null)
                                    {
                                        item.DispalyName = ((ColorGamut)item.Value).Name + "(" + (tuple1.Item2 * 100).ToString("N2") + "%)";

                                    }
                                }
                                else
                                {
                                    item.Value = led;
                                }
                            }
                            // Selects the entry whose key matches the device's gamut index,
                            // falling back to the key-0 entry when no key matches.
                            KeyAndValue selectColourGamut1 = rightViewModel.ColourGamut_ItemSource.FirstOrDefault(x => x.Key == ON_OFF_State.Instance.ColorIndex);
                            if (rightViewModel.LedColorGamutInfo == null)
                            {
                                rightViewModel.LedColorGamutInfo = new LEDColorGamutInfo();
                            }
                            if (selectColourGamut1 != null)
                            {
                                rightViewModel.SelectColourGamut = selectColourGamut1;
                            }
                            else
                            {
                                rightViewModel.SelectColourGamut = rightViewModel.ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
                            }
                            // The LED gamut is replaced and redrawn only when the coefficients
                            // were parsed successfully.
                            if (isSucceed && led != null)
                            {
                                rightViewModel.LedColorGamutInfo.LEDColorGamnut = led;
                                rightViewModel.InitLEDColorGamut();
                            }
                        }

                    }
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = "画质引擎色域状态获取完成，" + string.Join(" ", tuple.Item2),
                        FileNamePath = PathEnum.LogZero
                    });

                    // Sending is enabled when the device supports either FineGrayScale3 or
                    // ColorControl2.
                    btnSend.IsEnabled = Common.Params.ConstFunctionList.Instance.FineGrayScale3 || Common.Params.ConstFunctionList.Instance.ColorControl2;
                }
            }
            catch (Exception ex)
            {
                // Failures during the refresh are only logged, so the user sees no message.
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "画质引擎开关状态获取异常：" + ex.Message,
                    FileNamePath = PathEnum.LogZero
                });
            }
            finally
            {
                ConstValue.Instance.IsEditing = false;
            }
        }
        /// <summary>
        /// 设备图标链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceName_Click(object sender, RoutedEventArgs e)
        {
            // Clearing flag stops the startup poll for the LCT device and keeps the scan-complete
            // handler from renaming the label.
            flag = false;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSava2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saving needs shared data, a left view model of the _exe type and a selected
                // collect model. When any of these is missing, nothing happens and no message
                // appears.
                var item = ((MainWindowVM)this.DataContext).imageEngineCollectInfo;
                if (item != null && leftImageQuality.DataContext is ImageQualityLeft_VM_exe lvm && lvm.SelectCollectModel != null)
                {
                    // SaveData's boolean result picks the success or failure message; an exception
                    // is shown with its message and logged.
                    if (lvm.SaveData())
                    {
                        NovaMessageBox.Show(ModeBase.GetLangStrEx("保存成功。", "CabinetStr_SaveSucess"), NovaMessageBoxImage.Information);
                    }
                    else
                    {
                        NovaMessageBox.Show(ModeBase.GetLangStrEx("保存失败。", "CabinetStr_SaveFail"), NovaMessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                NovaMessageBox.Show(ModeBase.GetLangStrEx("保存异常:", "CabinetStr_SaveEx") + ex.Message, NovaMessageBoxImage.Information);
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = "保存异常" + ex.Message,
                    FileNamePath = PathEnum.LogZero
                });
            }
        }
    }

}
