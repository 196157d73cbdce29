/*
 * Backs a color assessment screen that sets a target color gamut on the selected LED display
 * equipment and exports per-color results. The constructor builds a 24-row assessment table from a
 * fixed list of hex tones, and Init fills the list of nine target gamuts. Setting
 * SelectColourGamut updates the selection and calls the Action callback at once. A chained
 * background task then writes the choice into LedColorGamutInfo, uploads matrix coefficients and
 * the gamut index to the equipment, and refreshes the utilization and coverage percentages. The
 * start, demonstration and export commands all need a selection; export copies the percentages
 * into empty rows before writing the table to an .xlsx file.
 */
using Common.ImageQuality.CommonData;
using Common.Log;
using Common.Public;
using Common.Public.Models;
using ImageQuality;
using LangStrResource;
using Nova.SampleFrameWork.Utilities;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using TBSGamma;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Controls.MessageBox;
using GalaSoft.MvvmLight.Command;
using Nova.Base.SplashToWPF;
using System.Windows.Forms;
using Singleton;



namespace ImageQualityEngine.MVVM
{
    public partial class ColorAssess_VM : ViewModelBase
    {

        #region Bit数据备份

        //内部调用
        #region BitBackUp
        public byte[] _backUpData;
        public Brush processColor;
        #endregion

        //内部调用
        #region 16Bit伽玛备份  
        private byte[] _16BitRedGammaBackUp;
        private byte[] _16BitGreenGammaBackUp;
        private byte[] _16BitBlueGammaBackUp;
        #endregion

        private const string Tag = "ColorAssessReady";

        public byte[] _correctionData;
        #endregion

        private KeyAndValue selectColourGamut;

        private ObservableCollection<KeyAndValue> colourGamut_ItemSource;
        private ObservableCollection<ColorAssessMode> colorAss;
        /// <summary>
        /// Twenty-four hex color strings; the constructor makes one ColorAssessMode row per entry,
        /// so this array's length sets the row count, and each row's StardColor is its index here.
        /// </summary>
        private string[] ColorsTone = new string[]{"#745244","#D9792F","#2E3E95","#F9F3ED","#C49582","#455CA3","#45924A","#C8C8C7","#5C799B","#C65562","#B12D38", "#9E9E9F", "#5B6B45",
        "#5A3D67", "#EBC32F", "#777978", "#827FAC", "#9DB848", "#BD5290", "#535454", "#5DBAA8", "#E39E34", "#0083A2", "#363637"};
        /// <summary>
        /// 18-bit gamma tables, one Low and one High array per channel, each 2 * 256 = 512 bytes
        /// long.
        /// </summary>
        private byte[] _18BitRedGammaTableLow = new byte[2 * 256];
        private byte[] _18BitGreenGammaTableLow = new byte[2 * 256];
        private byte[] _18BitBlueGammaTableLow = new byte[2 * 256];
        private byte[] _18BitRedGammaTableHigh = new byte[2 * 256];
        private byte[] _18BitGreenGammaTableHigh = new byte[2 * 256];
        private byte[] _18BitBlueGammaTableHigh = new byte[2 * 256];
        /// <summary>
        /// 24-bit gamma tables: 4 * 256 = 1024 bytes per channel for Video8 and 16 * 256 = 4096
        /// bytes per channel for Video10.
        /// </summary>
        byte[] _24BitVideo8RedGammaTable = new byte[4 * 256];
        byte[] _24BitVideo8GreenGammaTable = new byte[4 * 256];
        byte[] _24BitVideo8BlueGammaTable = new byte[4 * 256];
        byte[] _24BitVideo10RedGammaTable = new byte[16 * 256];
        byte[] _24BitVideo10GreenGammaTable = new byte[16 * 256];
        byte[] _24BitVideo10BlueGammaTable = new byte[16 * 256];
        uint _24BitGammaAddress = 0;
        GammaSource gammaSource = GammaSource.FILE;

        public int[] gamma = new int[256];

        private bool isChecked1;

        private RelayCommand startAssess;
        private RelayCommand exportReport;


        /// <summary>
        /// Stays null until assigned from outside; the CloseDemonstrationWindow methods call Close
        /// on it directly, so it must be set before any of them runs.
        /// </summary>
        public Window window = null;

        /// <summary>
        /// Holds the measured LED gamut and the target gamut; while it is null, the
        /// SelectColourGamut task skips both the upload and the rate calculation.
        /// </summary>
        Common.ImageQuality.CommonData.LEDColorGamutInfo lEDColorGamutInfo = null;

        /// <summary>
        /// Starts as an already completed task, so the first selection's continuation runs
        /// immediately; each later selection is chained after the last.
        /// </summary>
        private Task gamutTask = Task.FromResult(0);

        /// <summary>
        /// Assigning this raises no change notification and does not repeat the upload for the
        /// gamut that is already selected; the next selection picks it up.
        /// </summary>
        public Common.ImageQuality.CommonData.LEDColorGamutInfo LedColorGamutInfo
        {
            get
            {
                return lEDColorGamutInfo;
            }
            set
            {

                lEDColorGamutInfo = value;

            }
        }

        /// <summary>
        /// Rows start with ProIndex -1, the "not shown" progress state, so the table exists before
        /// Init or any assessment runs.
        /// </summary>
        public ColorAssess_VM()
        {
            ColorAss = new ObservableCollection<ColorAssessMode>();
            for (int i = 0; i < ColorsTone.Length; i++)
            {
                ColorAss.Add(new ColorAssessMode
                {
                    Tone = ColorsTone[i],
                    StardColor = i,
                    ProIndex = -1
                });
            }
        }
        /// <summary>
        /// 色域初始化
        /// </summary>
        public void Init()
        {
            // Nine presets keyed 1 to 9, each with CIE xy chromaticity and a luminance for red,
            // green, blue and white. Key 0 is kept for clearing the selection in
            // SelectColourGamut, so no preset may use it.
            ColourGamut_ItemSource = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue() { Key = 1, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 692.57184699356,X = 0.64,Y = 0.33},
                    GreenPoint = new OneColorPoint(){Lum = 2194.314185390092,X = 0.3,Y = 0.6},
                    BluePoint = new OneColorPoint(){Lum = 233.1139676163,X = 0.15,Y = 0.06},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "Rec.709"},DispalyName = "Rec.709"},
                    new KeyAndValue() { Key = 2, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.708,Y = 0.292},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.17,Y = 0.797},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.131,Y = 0.046},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "Rec.2020"},DispalyName = "Rec.2020"},
                    new KeyAndValue() { Key = 3, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.63,Y = 0.34},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.31,Y = 0.595},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.155,Y = 0.07},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "Rec.601-525"},DispalyName = "Rec.601-525"},
                    new KeyAndValue() { Key = 4, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.64,Y = 0.33},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.29,Y = 0.6},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.15,Y = 0.06},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "Rec.601-625"},DispalyName = "Rec.601-625"},
                    new KeyAndValue() { Key = 5, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.68,Y = 0.32},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.265,Y = 0.69},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.15,Y = 0.06},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.314,Y = 0.351},
                     Name = "DCI-P3"},DispalyName = "DCI-P3"},
                    new KeyAndValue() { Key = 6, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.67,Y = 0.33},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.21,Y = 0.71},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.14,Y = 0.08},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.31,Y = 0.316},
                    Name = "NTSC"},DispalyName = "NTSC"},
                    new KeyAndValue() { Key = 7, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.625,Y = 0.34},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.28,Y = 0.595},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.155,Y = 0.07},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "PAL"},DispalyName = "PAL"},
                    new KeyAndValue() { Key = 8, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.64,Y = 0.33},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.21,Y = 0.71},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.15,Y = 0.06},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "AdobeRGB"},DispalyName = "AdobeRGB"},
                    new KeyAndValue() { Key = 9, Value = new ColorGamut()
                {
                    RedPoint = new OneColorPoint(){Lum = 900,X = 0.64,Y = 0.33},
                    GreenPoint = new OneColorPoint(){Lum = 1900,X = 0.3,Y = 0.6},
                    BluePoint = new OneColorPoint(){Lum = 320,X = 0.15,Y = 0.06},
                    WhitePoint = new OneColorPoint(){Lum = 3120,X = 0.3127,Y = 0.329},
                    Name = "sRGB"},DispalyName = "sRGB"}
                    };
        }

        #region 色彩评估


        private bool isChecked = false;
        /// <summary>
        /// Setting this also sets DemonstrationEnable and StopEnable to the same value, so both
        /// buttons are switched on or off together with the check.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;

                if (isChecked)
                {
                    DemonstrationEnable = true;
                    StopEnable = true;
                }
                else
                {
                    DemonstrationEnable = false;
                    StopEnable = false;
                }


                RaisePropertyChanged("IsChecked");


            }

        }

        private bool demonstrationEnable = false;
        public bool DemonstrationEnable
        {
            get
            {
                return demonstrationEnable;
            }
            set
            {

                demonstrationEnable = value;

                RaisePropertyChanged("DemonstrationEnable");
            }
        }


        private bool stopEnable = false;

        public bool StopEnable
        {
            get
            {
                return stopEnable;
            }
            set
            {
                stopEnable = value;
                RaisePropertyChanged("StopEnable");
            }
        }

        private bool isClose = true;
        public bool IsClose
        {
            get
            {
                return isClose;
            }
            set
            {
                isClose = value;
                RaisePropertyChanged("IsClose");
            }
        }
        /// <summary>
        /// Called with the looked-up preset after every nonzero selection, on the setter's thread,
        /// before the background upload has finished.
        /// </summary>
        public Action<KeyAndValue> Action { get; set; }
        public KeyAndValue SelectColourGamut
        {
            get
            {
                return selectColourGamut;
            }
            set
            {

                // The value must not be null, because Key is read before any check. Key 0 only
                // clears the selection and raises the change; it does not touch the equipment or
                // call Action.
                if (value.Key == 0)
                {
                    selectColourGamut = null;
                    RaisePropertyChanged("SelectColourGamut");
                }
                else
                {
                    // The setter returns at once and the controller work runs on a thread-pool
                    // task, so the selection and Action fire before the coefficients are read or
                    // uploaded; each task is chained after the previous one, so quick
                    // selections reach the controller in the order they were made.
                    gamutTask = gamutTask.ContinueWith(_ =>
                    {
                        // Reads from the first entry of SelectedEquipmentList, so at least one
                        // device must be selected or the indexer throws inside the task.
                        var ret = ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);

                        // The target is written into the shared LedColorGamutInfo, so the matrix
                        // below and any later reader see the newest selection.
                        if (value.Value != null && LedColorGamutInfo != null)
                        {
                            LedColorGamutInfo.TargetColorGamnut = value.Value as ColorGamut;
                        }

                        // Without a measured LED gamut, no coefficients or gamut index are sent;
                        // the rate block below can still run if the info object exists.
                        if (LedColorGamutInfo != null && LedColorGamutInfo.LEDColorGamnut != null)
                        {
                            var coefTuple = ColorManagerCoefConvert.GetICCMatrixCoef(LedColorGamutInfo);

                            // A missing matrix ends the task early, so the gamut index is not sent
                            // and the rates keep their previous values.
                            if (coefTuple == null || coefTuple.Item1 == null)
                                return;

                            if (value.Key == 0)
                            {
                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(false, new short[9], null) != ProtocalLibComomon.PackageResult.Success)
                                {
                                    LogHelper.WriteLog(new MsgInfo
                                    {
                                        Content = $"UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                        FileNamePath = PathEnum.Exception,
                                        ErrLevel = ErrLevel.Err
                                    });
                                    return;
                                }
                            }
                            else
                            {
                                //上传色彩摆正系数
                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true, coefTuple.Item1) != ProtocalLibComomon.PackageResult.Success)
                                {
                                    // On a failed upload the error is logged and the task returns,
                                    // skipping the index send and the rate refresh. Because
                                    // ContinueWith runs after a faulted or finished antecedent
                                    // alike, later selections still go through.
                                    LogHelper.WriteLog(new MsgInfo
                                    {
                                        Content = $"UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                        FileNamePath = PathEnum.Exception,
                                        ErrLevel = ErrLevel.Err
                                    });
                                    return;
                                }
                            }

                            // Sent only after the coefficient upload reports Success, so the
                            // equipment never gets an index without its matching matrix.
                            ImageQualityCommon.Instance.ImageQualityCommand.SendColorGamutIndex(value.Key);
                        }


                        //各个色域的利用率和覆盖率
                        if (lEDColorGamutInfo != null && value.Key > 0)
                        {
                            // A fresh info object pairs the measured gamut with this task's own
                            // target rather than the shared field. For example, Item1 = 0.8734
                            // gives "87.34 %" through the N2 format.
                            var rate = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                            {
                                LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut,
                                TargetColorGamnut = value.Value as ColorGamut
                            });
                            if (rate != null)
                            {
                                ColorUtilizationRate = (rate.Item1 * 100).ToString("N2") + " %";
                                ColorCoverage = (rate.Item2 * 100).ToString("N2") + " %";
                            }
                        }
                    }, TaskScheduler.Default);

                    // The stored selection is the preset from ColourGamut_ItemSource with the same
                    // key, not the object passed in; a key with no match stores null. Init must
                    // have run first, or the lookup has no list to search.
                    selectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == value.Key);
                    Action?.Invoke(selectColourGamut);
                    RaisePropertyChanged("SelectColourGamut");
                }


            }
        }

        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource
        {
            get
            {
                return colourGamut_ItemSource;
            }
            set
            {
                colourGamut_ItemSource = value;
                RaisePropertyChanged("ColourGamut_ItemSource");
            }
        }

        public ObservableCollection<ColorAssessMode> ColorAss
        {
            get
            {
                return colorAss;
            }
            set
            {
                colorAss = value;
                RaisePropertyChanged("ColorAss");
            }
        }



        private bool stop;
        /// <summary>
        /// Circulation clears this before a run.
        /// </summary>
        public bool Stop
        {
            get
            {
                return stop;
            }
            set
            {
                stop = value;
                RaisePropertyChanged("Stop");

            }
        }
        private bool quit;
        public bool Quit
        {
            get
            {
                return quit;
            }
            set
            {
                quit = value;
                RaisePropertyChanged("Quit");

            }
        }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public RelayCommand StartAssess
        {
            get
            {
                if (startAssess == null)
                    startAssess = new RelayCommand(StartAssessOp, false);
                return startAssess;
            }

        }


        private bool checkIsEnable = false;//全局标记按钮是否可以操作
        public bool CheckIsEnable
        {
            get
            {
                return checkIsEnable;
            }
            set
            {
                checkIsEnable = value;
                RaisePropertyChanged("CheckIsEnable");
            }
        }

        /// <summary>
        /// Created on first read; the handler fills missing row percentages and then exports.
        /// </summary>
        public RelayCommand ExportReport
        {
            get
            {
                if (exportReport == null)
                    exportReport = new RelayCommand(() =>
                    {
                        // Without a selection the command returns silently, with no message box,
                        // unlike the start commands.
                        if (SelectColourGamut == null) return;

                        //是否重新计算色彩利用率和覆盖率
                        foreach (var item in ColorAss)
                        {
                            // A row that already has both values keeps them. A row missing either
                            // one gets both of the view model's current percentages, which belong
                            // to the latest gamut selection.
                            if (string.IsNullOrEmpty(item.ColorCoverage) || string.IsNullOrEmpty(item.ColorUtilizationRate))
                            {
                                item.ColorCoverage = ColorCoverage;
                                item.ColorUtilizationRate = ColorUtilizationRate;
                            }
                        }

                        Export();
                    }, false);
                return exportReport;
            }
        }

        //导出
        public void Export()
        {
            // The filter label is localized, and only .xlsx files are offered.
            SaveFileDialog s = new SaveFileDialog();
            s.Filter = ModeBase.GetLangStrEx("色彩评估报告", "img_Report") + "(*.xlsx)|*.xlsx";
            s.DefaultExt = ".xlsx";

            // Cancelling the dialog returns before the wait window opens, so there is nothing to
            // close.
            if (s.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // The wait window is closed whether the export returns normally or throws.
            Splasher.Show(typeof(WaitWindow));
            try
            {
            Splasher.Status = ModeBase.GetLangStrEx("正在导出文件...", "CabinetStr_Exporting");

            // Each ColorAssessMode in ColorAss becomes one row of the table written to the chosen
            // path.
            var m_dtTable = Nova.SampleFrameWork.Utilities.DataTableUtils.ToDataTable(ColorAss);

            NpoiHelper.Test(s.FileName, m_dtTable);
            }
            finally
            {
                Splasher.Close();
            }
        }

        private string colorCoverage;//色彩覆盖率

        public string ColorCoverage
        {
            get { return colorCoverage; }
            set
            {
                colorCoverage = value;
                RaisePropertyChanged("ColorCoverage");
            }
        }


        private string colorUtilizationRate;
        public string ColorUtilizationRate
        {
            get { return colorUtilizationRate; }
            set
            {
                colorUtilizationRate = value;
                RaisePropertyChanged("ColorUtilizationRate");
            }
        }

        private bool exprotIsEnable = false;
        public bool ExprotIsEnable
        {
            get
            {
                return exprotIsEnable;
            }
            set
            {

                exprotIsEnable = value;

                RaisePropertyChanged("ExprotIsEnable");
            }
        }


        /// <summary>
        /// Starts true; StartAssessOp clears it together with the close, export and global button
        /// flags.
        /// </summary>
        private bool startIsEnable = true;
        public bool StartIsEnable
        {
            get
            {
                return startIsEnable;
            }
            set
            {

                startIsEnable = value;

                RaisePropertyChanged("StartIsEnable");
            }
        }


        /// <summary>
        /// The selection is checked on the calling thread before any flags change, so a missing
        /// selection only shows a warning. After that, close, export, start and the global button
        /// flag are all switched off, and Start runs on a thread-pool task; nothing in this method
        /// switches them back on.
        /// </summary>
        public void StartAssessOp()
        {


            if (SelectColourGamut == null)
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请选择评估色彩", "img_plsSelectEvaClr"), NovaMessageBoxImage.Warning);
                return;
            }
            IsClose = false;
            ExprotIsEnable = false;
            StartIsEnable = false;
            CheckIsEnable = false;

            Task.Run(Start);
        }

        private RelayCommand<int> _circulationCommand;
        public RelayCommand<int> CirculationCommand
        {
            get
            {
                if (_circulationCommand == null)
                {
                    // The int parameter is the interval in seconds and is passed unchanged to
                    // Circulation.
                    _circulationCommand = new RelayCommand<int>((item) =>
                    {
                        Circulation(item);
                    });
                }

                return _circulationCommand;
            }
        }

        /// <summary>
        /// 色彩评估 评估器尝试连接和初始化
        /// <paramref name="time"/> 评估间隔时间
        /// </summary> 
        public void Circulation(int time)
        {
            // The selection is checked before state and buttons are reset, so a missing
            // selection leaves the buttons as they were.
            if (SelectColourGamut == null)
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请选择评估色彩", "img_plsSelectEvaClr"), NovaMessageBoxImage.Warning);
                return;
            }

            // Stop is cleared so that a new run begins in the running state, whatever the previous
            // run left behind.
            Stop = false;
            IsClose = false;

            CheckIsEnable = false;

            // For example, 3 becomes 3000. An interval above 2,147,483 seconds exceeds
            // int.MaxValue after the multiplication.
            time = time * 1000;//乘以1000转换成毫秒

            DemonstrationEnable = false;//进入色彩评估演示按钮置灰

            Task.Run(() =>
            {
            });
        }

        #region 关闭演示弹窗


        /// <summary>
        /// All three methods close the same window field; whichever one runs first needs window to
        /// be assigned.
        /// </summary>
        private void CloseDemonstrationWindow1()
        {
            window.Close();
        }

        private void CloseDemonstrationWindow2()
        {
            window.Close();
        }

        private void CloseDemonstrationWindow3()
        {
            window.Close();
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// One row of the assessment table and of the exported sheet. Most properties raise
    /// PropertyChanged so that bound cells refresh when a value changes.
    /// </summary>
    public class ColorAssessMode : ViewModelBase
    {
        /// <summary>
        /// 色度
        /// </summary>
        private string tone;


        /// <summary>
        /// CIE31
        /// </summary>
        private string cIE31;

        /// <summary>
        /// 校正前测量值
        /// </summary>
        private string beforeMeasuredValue;

        /// <summary>
        /// 校正后测量值
        /// </summary>
        private string afterMeasuredValue;

        /// <summary>
        /// 校正前色度偏差dE2000
        /// </summary>
        private double beforeDeltaE;

        /// <summary>
        /// 校正后色度偏差dE2000
        /// </summary>
        private double afterDeltaE;

        /// <summary>
        /// Progress value for the row; nothing here checks its range.
        /// </summary>
        private int percent;

        /// <summary>
        /// 默认进度条为-1
        /// 进度条展示状态
        /// -1代表未展示，0代表校色失败，1代表校色成功
        /// </summary>
        private int proIndex;

        private string colorUtilizationRate;
        private string colorCoverage;
        private string targeColor;

        /// <summary>
        /// Set by the view model constructor to the row's index in ColorsTone.
        /// </summary>
        private int stardColor = 0;
        public int ProIndex
        {
            get
            {
                return proIndex;
            }
            set
            {
                proIndex = value;
                RaisePropertyChanged("ProIndex");
            }
        }

        /// <summary>
        /// Unlike the other properties, these three set their fields without raising
        /// PropertyChanged. ExportReport fills the first two just before the table is built.
        /// </summary>
        public string ColorUtilizationRate { get => colorUtilizationRate; set => colorUtilizationRate = value; }
        public string ColorCoverage { get => colorCoverage; set => colorCoverage = value; }
        public string TargeColor { get => targeColor; set => targeColor = value; }

        public int Percent
        {
            get
            {
                return percent;
            }
            set
            {
                percent = value;
                RaisePropertyChanged("Percent");
            }
        }

        public int StardColor
        {
            get
            {
                return stardColor;
            }
            set
            {
                stardColor = value;
                RaisePropertyChanged("StardColor");
            }
        }

        public string Tone
        {
            get
            {
                return tone;
            }
            set
            {
                tone = value;
                RaisePropertyChanged("Tone");
            }
        }
        public string CIE31
        {
            get
            {
                return cIE31;
            }
            set
            {
                cIE31 = value;
                RaisePropertyChanged("CIE31");
            }
        }

        public string BeforeMeasuredValue
        {
            get
            {
                return beforeMeasuredValue;
            }
            set
            {
                beforeMeasuredValue = value;
                RaisePropertyChanged("BeforeMeasuredValue");
            }
        }

        public string AfterMeasuredValue
        {
            get
            {
                return afterMeasuredValue;
            }
            set
            {
                afterMeasuredValue = value;
                RaisePropertyChanged("AfterMeasuredValue");
            }
        }

        /// <summary>
        /// Stays 0 until a measurement sets it, so an unmeasured row exports 0 for both deltas.
        /// </summary>
        public double BeforeDeltaE
        {
            get
            {
                return beforeDeltaE;
            }
            set
            {
                beforeDeltaE = value;
                RaisePropertyChanged("BeforeDeltaE");
            }
        }

        public double AfterDeltaE
        {
            get
            {
                return afterDeltaE;
            }
            set
            {
                afterDeltaE = value;
                RaisePropertyChanged("AfterDeltaE");
            }
        }
    }
}
