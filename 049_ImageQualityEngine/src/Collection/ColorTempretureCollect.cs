/*
 * Runs one colour-temperature calibration on a background task and reports progress, curve points
 * and a final result through callbacks. StartCollectAsync takes the run's parameters and can first
 * wait for a linked collect to supply a white point. It then calls PrepareData, which checks the
 * meter, the stop state and the selected devices, switches the hardware into measuring mode and
 * backs up the 18-bit gamma tables. Collection then shows white gray levels, reads each one's x, y
 * and luminance, and hands every pass to ColorTempCompsentionCali, which computes coefficients and
 * uploads them. RestoreData and UpdateParamAfterUpload then put the device back, and all steps
 * poll the shared CollectStatus so Stop and Pause work mid-run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using CA410;
using Common.ImageQuality;
using ProtocalLibComomon;
using System.IO;
using Nova.SampleFrameWork.Utilities;
using System.Configuration;
using Commom.Helper;
using Nova.DMLayer.Common;
using ImageQuality;
using SI.ControllerMode.Equipment;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// Progress values are reported on one scale that runs from _grayCollectTime up to
    /// _grayCollectTime + _totalCollectTime, so a preceding gray collect and this run can share a
    /// single progress bar.
    /// </summary>
    public class ColorTempretureCollect : ICollectable
    {
        protected const string Tag = "ColorTempretureCollect";
        /// <summary>
        /// Upper bound for gray levels, taken from pars[3] of StartCollectAsync; when
        /// _isLowEffective is set, Collection keeps only levels below this value.
        /// </summary>
        protected ushort _maxGammaValue;
        protected bool _isLowEffective;
        /// <summary>
        /// Gray levels shown on screen for this run; Collection fills it and
        /// FineGrayCoefManger.ColorTemptureCompsention receives it on every pass.
        /// </summary>
        private int[] _hitPictureGammaArray;
        private LEDFineGrayInfo _fineGrayInfo;
        /// <summary>
        /// Set through InitCollect; StartCollectAsync only waits on it when it is a
        /// ColorTempOverwriteCollection.
        /// </summary>
        private ICollectable _slaveCollect;
        /// <summary>
        /// When set by that collect's callback, _WhiteOverData supplies the target x, y that
        /// ColorTempCompsentionCali uses instead of the fixed pair.
        /// </summary>
        protected bool _isOverWriteWhite = false;
        protected MeasureInfo _WhiteOverData = null;

        /// <summary>
        /// Read once in the constructor; it gates both SaveMeasureDataToFile and
        /// SaveColorTemptureCollectionConfigToFile.
        /// </summary>
        private bool _isSaveMeasureDataToFile;

        public object Result { get; set; }
        public string Message { get; set; }
        public Action<ProcessDataModel> CollectProgress { get; set; }
        public int Index { get; set; }
        public ProcessType ProcessTypeEnum { get; set; }
        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.COLORTEMPTURE;
        public bool IsInit { get; set; } = false;
        /// <summary>
        /// Starts at STOP, and PrepareData refuses to run while the status is STOP, so it must be
        /// moved off STOP (ContinuedCollect sets START) before StartCollectAsync is called, or the
        /// run ends as ERROR.
        /// </summary>
        public CollectStatus CollectStatus { get; set; } = CollectStatus.STOP;
        public CollectStateEnum CollectState { get; set; } = CollectStateEnum.INIT;
        public float CollectHz { get; set; }
        /// <summary>
        /// RestoreData and UpdateParamAfterUpload read fixed offsets from this buffer, and
        /// RestoreData returns before those reads when it holds fewer than 512 bytes.
        /// </summary>
        public byte[] BackUpData { get; set; } = new byte[512];
        public byte[] CorrectionData { get; set; } = new byte[2];
        /// <summary>
        /// Equals _caliMaxNum * 180 after construction, because each calibration pass takes 180
        /// progress units.
        /// </summary>
        public int ColorTempCollectTime { get { return this._totalCollectTime; } }

        protected byte _grayDepth = 12;
        protected ColorTemptureCompsention _colorTemptureCompsention = new ColorTemptureCompsention();
        /// <summary>
        /// Overwritten in the constructor, so the 660 here only survives if that assignment is
        /// removed.
        /// </summary>
        protected int _totalCollectTime = 660;
        /// <summary>
        /// Cleared at the start of each pass; it holds that pass's x, y and luminance readings in
        /// gray order.
        /// </summary>
        protected List<MeasureInfo> _whiteMeasureList = new List<MeasureInfo>();
        protected int _grayCollectTime = 0;

        // 定义灰度校正的相关参数
        private int _caliMaxNum = 1;          // 灰度校正最大迭代次数
        private double _CaliStep = 0.7;                      // 灰度校正的迭代系数
        private int _CustomCaliRangeSet = 1021;            // 用户自定义灰阶校正区间
        /// <summary>
        /// Number of white gray entries measured in the first pass; later passes use the CaliLength
        /// that the compensation object holds after the previous pass.
        /// </summary>
        protected int _CaliLength = 1021;              // 灰阶表迭采集次数
        private bool _FullGrayColorTempSwitch = true;       // 全灰阶色温补偿开关
        private bool _CustomCaliRangeSwitch = false;         // 定义灰阶校正区间开关

        private byte[] _18BitRedGammaTableLow = new byte[512];
        private byte[] _18BitGreenGammaTableLow = new byte[512];
        private byte[] _18BitBlueGammaTableLow = new byte[512];
        private byte[] _18BitRedGammaTableHigh = new byte[512];
        private byte[] _18BitGreenGammaTableHigh = new byte[512];
        private byte[] _18BitBlueGammaTableHigh = new byte[512];
        protected double _lastGrayWLum;
        /// <summary>
        /// wLum holds the current pass's luminances, and grayLum1 and grayLum2 are running buffers
        /// for GetDrawLineValue. All three are cleared together before each pass so that list
        /// positions match the gray index j.
        /// </summary>
        protected List<double> wLum = new List<double>();

        protected List<double> grayLum1 = new List<double>();
        protected List<double> grayLum2 = new List<double>();
        public ColorTempretureCollect()
        {
            Index = (int)CollectTypeEnum.COLORTEMPTURE;
            ProcessTypeEnum = ProcessType.AUTOMATIC;
            // The bool returned by InitConfit is ignored, so a configuration error leaves a mix of
            // parsed and default values in place.
            InitConfit();

            // Only the exact text "true", in any letter case, enables saving, and any other value
            // disables it.
            _isSaveMeasureDataToFile = Convert.ToBoolean(ConfigurationManager.AppSettings["IsSaveMeasureDataToFile"].ToString().ToLower().Equals("true") ? true : false);
            // Example: with ColorTemptureCaliNum = 3 the total becomes 540, and InitCollect
            // returns that value to the caller.
            _totalCollectTime = _caliMaxNum * 180;
        }

        /// <summary>
        /// Parses each key in turn and stops at the first missing or malformed one. Keys before it
        /// keep their parsed values, later ones keep their field defaults, and the method returns
        /// false after logging.
        /// </summary>
        private bool InitConfit()
        {
            try
            {
                _caliMaxNum = Int32.Parse(ConfigurationManager.AppSettings["ColorTemptureCaliNum"].ToString());


                _CaliStep = Double.Parse(ConfigurationManager.AppSettings["CaliStep"].ToString());
                _CustomCaliRangeSet = Int32.Parse(ConfigurationManager.AppSettings["CustomCaliRangeSet"].ToString());

                _FullGrayColorTempSwitch = Boolean.Parse(ConfigurationManager.AppSettings["FullGrayColorTempSwitch"].ToString());
                _CustomCaliRangeSwitch = Boolean.Parse(ConfigurationManager.AppSettings["CustomCaliRangeSwitch"].ToString());
                _CaliLength = Int32.Parse(ConfigurationManager.AppSettings["CaliLength"].ToString());
            }
            catch (Exception)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "初始化色温迭代参数失败",FileNamePath = PathEnum.OptitionLog });
                return false;
            }

            return true;
        }

        public bool ContinuedCollect()
        {
            // Resumes a paused run, because CheckCollectStatus stops blocking once the status
            // leaves PAUSE.
            CollectStatus = CollectStatus.START;
            return true;
        }

        public bool PauseCollect()
        {
            // Loops that call CheckCollectStatus block at their next check until the status
            // changes.
            CollectStatus = CollectStatus.PAUSE;
            return true;
        }

        /// <summary>
        /// RestoreData runs on the caller's thread here, while the collect task notices STOP at its
        /// next status check and returns false.
        /// </summary>
        public bool StopCollect()
        {
            CollectStatus = CollectStatus.STOP;
            RestoreData();
            return true;
        }

        /// <summary>
        /// Expects pars as gray depth, low-effective flag and LEDFineGrayInfo; with fewer than
        /// three items they are ignored, and a null collectable keeps any earlier linked collect.
        /// </summary>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            if (pars != null && pars.Length >= 3)
            {
                _grayDepth = Convert.ToByte(pars[0]);
                _isLowEffective = Convert.ToBoolean(pars[1]);
                _fineGrayInfo = (LEDFineGrayInfo)pars[2];
            }
            if (collectable != null)
            {
                _slaveCollect = collectable;
            }

            IsInit = true;
            return new Tuple<bool, int>(true, _totalCollectTime);
        }

        /// <summary>
        /// Expects pars as LEDFineGrayInfo, gray depth, low-effective flag, maximum gray value and
        /// progress offset. With fewer than five items, the values from InitCollect or an earlier
        /// run stay in use. The callback receives this object and _colorTemptureCompsention after
        /// the try/catch, so it is invoked on success, failure and exception alike.
        /// </summary>
        public virtual void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            Task.Run(() =>
            {
                try
                {
                    if (pars != null && pars.Length >= 5)
                    {
                        
                        _fineGrayInfo = pars[0] as LEDFineGrayInfo;
                        // The compensation object is given the Clone() of the info rather than the
                        // caller's instance.
                        _colorTemptureCompsention.FineGrayInfo = _fineGrayInfo.Clone();
                        _grayDepth = Convert.ToByte(pars[1]);
                        _isLowEffective = Convert.ToBoolean(pars[2]);
                        _maxGammaValue = (ushort)Convert.ToInt32(pars[3]);
                        _grayCollectTime = Convert.ToInt32(pars[4]);
                    }

                    // 1）作为从属采集时：采集之前检查主采集项是否采集完成
                    if (_slaveCollect != null && _slaveCollect is global::ImageQualityEngine.Collection.ColorTempOverwriteCollection)
                    {
                        // Busy-waits in 100 ms steps until the linked collect's callback runs. A
                        // white point is taken only if that collect reports COMPLETED (or passes
                        // no collect) and hands over a MeasureInfo; otherwise the override is
                        // cleared.
                        bool isAllow = false;
                        Action<ICollectable, object, string> action1 = (arg1, arg2, arg3) =>
                        {
                            if (arg1 == null || (arg1 != null && arg1.CollectState == CollectStateEnum.COMPLETED))
                            {
                                if (arg2 != null && arg2  is MeasureInfo)
                                {
                                    _isOverWriteWhite = true;
                                    _WhiteOverData = arg2 as MeasureInfo;
                                }
                                else
                                    _isOverWriteWhite = false;
                            }
                            isAllow = true;
                        };
                        _slaveCollect.StartCollectAsync(action1, isAutoCollect, null);
                        while (!isAllow)
                        {
                            ThreadUtils.Delay(100, 50);
                        }
                    }

                    // Once PrepareData succeeds, restore and re-parameterisation run whether or
                    // not Collection succeeded, and only the final upload of UpLoadData depends on
                    // the result.
                    if (PrepareData())
                    {
                        var result = Collection();

                        if (result)
                        {
                            UpLoadData();
                        }
                        RestoreData();
                        UpdateParamAfterUpload();

                        if (result)
                            this.CollectState = CollectStateEnum.COMPLETED;
                        else
                            this.CollectState = CollectStateEnum.ERROR;
                    }
                    else
                    {
                        CollectState = CollectStateEnum.ERROR;
                        // Progress jumps to the end value so the caller's bar closes even though
                        // nothing was measured.
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime });
                    }

                }
                catch (Exception e)
                {
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime ,ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError") });
                    CollectState = CollectStateEnum.ERROR;
                    LogHelper.WriteLog(new MsgInfo { Content = "采集出现异常被捕获：" + e.StackTrace, FileNamePath = PathEnum.OptitionLog }) ;
                }
                action?.Invoke(this, _colorTemptureCompsention, LangStrResource.ModeBase.GetLangStrEx("色温采集结束", "img_CollectClrDataComp"));
            });
        }

        protected virtual bool PrepareData()
        {
            // The connection check applies only when the command object implements ILingtGunable;
            // otherwise preparation continues.
            ILingtGunable lightGun = LightGunCommon.Instance.LightGunCommand as ILingtGunable;
            if (lightGun != null && !lightGun.IsConnected)
            {
                return false;
            }

            if (CollectStatus == CollectStatus.STOP)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime });
                return false;
            }

            // Blocks here while the run is paused.
            CheckCollectStatus();

            if (SI.ControllerMode.Equipment.SelectedEquipmentManager.Instance.SelectedEquipmentList == null || SI.ControllerMode.Equipment.SelectedEquipmentManager.Instance.SelectedEquipmentList.Count <= 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime ,ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("选中的接收卡为空！", "img_card_is_empty")});
                return false;
            }

            // Puts the device into measuring mode before the gamma tables are read; the same four
            // settings are undone on failure below and in RestoreData.
            ImageQualityCommon.Instance.ImageQualityCommand.SetFineGrayHitScreenSwitch(true, null);
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(3, null);
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(18, null);
            ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(true, null);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);

            // The tables are read from the first selected device only, and RestoreData later
            // writes exactly these arrays back.
            var read18BitGammaTableResultData = ImageQualityCommon.Instance.ImageQualityCommand.Read18BitGammaTable(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (read18BitGammaTableResultData != null && read18BitGammaTableResultData.Item1)
            {
                _18BitRedGammaTableLow = read18BitGammaTableResultData.Item2;
                _18BitGreenGammaTableLow = read18BitGammaTableResultData.Item3;
                _18BitBlueGammaTableLow = read18BitGammaTableResultData.Item4;
                _18BitRedGammaTableHigh = read18BitGammaTableResultData.Item5;
                _18BitGreenGammaTableHigh = read18BitGammaTableResultData.Item6;
                _18BitBlueGammaTableHigh = read18BitGammaTableResultData.Item7;
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( " 获取18BitGamma表失败!", "img_Get18bitGammaFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = "PrepareData >> 获取18BitGamma表失败!", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                ImageQualityCommon.Instance.ImageQualityCommand.SetFineGrayHitScreenSwitch(false, null);
                // The gray coefficient enable is restored from the backup only when the backup is
                // complete; the other two switches are reset unconditionally.
                if (BackUpData != null && BackUpData.Length >= 512)
                {
                    ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(BackUpData[370], null, false);
                }
                ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(false, null, false);
                return false;
            }

            // The +2 marks preparation done, and Collection's progress formula starts from the
            // same offset.
            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + 2, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("色温采集参数准备完成!", "img_ColorTempPrepComp") });
            return true;
        }

        protected virtual bool Collection()
        {
            // 获得关键灰阶表
            int[] gammaArray = Helper.Instance.GetGammaArrayFromFile(_grayDepth, _isLowEffective);
            // An empty or missing file result leaves _hitPictureGammaArray from a previous run in
            // place, so the check below fails only when no run has ever set it.
            if (gammaArray != null && gammaArray.Length > 0)
            {
                _hitPictureGammaArray = gammaArray;
                if (_isLowEffective)
                {
                    // Example: with levels [0, 512, 2048] and _maxGammaValue 1024, the filter
                    // keeps [0, 512]; 1024 is not in the list, so 1023 is appended, giving [0,
                    // 512, 1023].
                    List<int> newArray = new List<int>();
                    for (int j = 0; j < gammaArray.Length; j++)
                    {
                        if (gammaArray[j] <= _maxGammaValue - 1 )
                            newArray.Add(gammaArray[j]);
                    }
                    if (!newArray.Contains((int)_maxGammaValue ))
                        newArray.Add(_maxGammaValue - 1);
                    _hitPictureGammaArray = newArray.ToArray();
                }
            }

            if (_hitPictureGammaArray == null || _hitPictureGammaArray.Length == 0)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "Collection >> 根据灰度级数和芯片高低有效性获取Gamma表失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_grayCollectTime + _totalCollectTime * 0.95f) ,ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( "根据灰度级数和芯片高低有效性获取Gamma表失败！", "img_GetGammaByGrayDepthFailed") });
                return false;
            }

            // 保存采集Gamma配置文件到本地
            SaveColorTemptureCollectionConfigToFile();

            // 亮度测量
            // 读取已经生成的白色点，同时对白色数组进行迭代校正

            uint[] grayArray;

            // White gray values for the screen; the list must hold at least caliLength entries, or
            // the index a few lines below throws and the outer catch in StartCollectAsync marks
            // the run as ERROR.
            grayArray = Helper.Instance.GetWhiteGrayFromFile(Path.Combine(ApplicationConstants.GrayGammaFilePath, "nGray_White.txt"));

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + 2 ,ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( "正在采集色温...", "img_GetClrTemping") });
            for (int i = 0; i < _caliMaxNum; i++)
            {
                LogHelper.WriteLog(new MsgInfo { Content = string.Format("第{0}次色温迭代开始时间：{1}", i, DateTime.Now.ToString()), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                _whiteMeasureList.Clear();

                int caliLength = _CaliLength;
                // Passes after the first take their length from the compensation object, which
                // ColorTempCompsentionCali has already run once.
                if (i > 0 && _colorTemptureCompsention != null)
                {
                    caliLength = _colorTemptureCompsention.CaliLength;
                }

                Thread.Sleep(ImageQualityConstConfigValue.Instance.ColorGamutCollectThreadTime);
                Tuple<double, double, double> xyLData = new Tuple<double, double, double>(0, 0, 0);
                // Shows the last gray of the pass first and stores its luminance as the reference
                // maximum that GetDrawLineValue normalises against.
                ImageQualityCommon.Instance.ImageQualityCommand.ColorTemptureCollectionHitScreen(grayArray[caliLength - 1], null);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                if (LightGunCommon.Instance.LightGunCommand.Read(out xyLData))
                {
                    _lastGrayWLum = xyLData.Item3;
                    LogHelper.WriteLog(new MsgInfo { Content = string.Format("CollectionColorTempture >> 第{0}次色温迭代，采集的最白色的最大亮度为：{1}", i, _lastGrayWLum), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                }
                else
                {
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = 295, ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( "读取光枪数据失败！" , "img_Failed_obtain_light_gun_data") });
                    LogHelper.WriteLog(new MsgInfo { Content = "CollectionColorTempture >> 读取光枪数据失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                    return false;
                }
                wLum.Clear();
                grayLum1.Clear();
                grayLum2.Clear();
                // Each step checks the meter connection, STOP and PAUSE, shows one gray value,
                // waits the meter delay, reads x, y and luminance, and reports one curve point
                // with progress.
                for (int j = 0; j < caliLength; j++)
                {
                    ILingtGunable lightGun = LightGunCommon.Instance.LightGunCommand as ILingtGunable;
                    if (lightGun != null && !lightGun.IsConnected)
                    {
                        return false;
                    }

                    if (CollectStatus == CollectStatus.STOP)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime });
                        LogHelper.WriteLog(new MsgInfo { Content = string.Format("第{0}次采集，CollectionColorTempture >> 点击终止，停止采集！", j), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                        return false;
                    }
                    CheckCollectStatus();


                    // Stops the pass early if the gray file is shorter than caliLength.
                    if (j > grayArray.Length - 1)
                    {
                        break;
                    }
                    ImageQualityCommon.Instance.ImageQualityCommand.ColorTemptureCollectionHitScreen(grayArray[j], null);
                    Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);

                    xyLData = new Tuple<double, double, double>(0, 0, 0);
                    if (LightGunCommon.Instance.LightGunCommand.Read(out xyLData))
                    {
                        _whiteMeasureList.Add(new MeasureInfo { X = xyLData.Item1, Y = xyLData.Item2, Lum = xyLData.Item3 });
                        wLum.Add(xyLData.Item3);

                    }
                    else
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = 295, ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( "读取光枪数据失败！", "img_Failed_obtain_light_gun_data") });
                        LogHelper.WriteLog(new MsgInfo { Content = string.Format("第{0}次采集，CollectionColorTempture >> 读取光枪数据失败！", j), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                        return false;
                    }

                    LogHelper.WriteLog(new MsgInfo { Content = (" 第" + i + "次色温迭代,最大亮度为" + _lastGrayWLum + ",第" + j + "次采集，发送Gamma为" + grayArray[j] + "，光枪采集值" + JsonHelper.ToJson(xyLData, false)), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                    // A reading brighter than the reference only triggers a readback of the
                    // device's gamma values for the log; the measurement is still kept.
                    if (_lastGrayWLum < xyLData.Item3)
                    {
                        var resultData = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardColorTempretureGamma(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);

                        if (resultData.Item1 && resultData.Item2 != null)
                            LogHelper.WriteLog(new MsgInfo { Content = string.Format("光枪读取值超出范围，发送值为{0}，接收卡值为{1}", grayArray[j], string.Join("_", resultData.Item2)), ErrLevel = ErrLevel.High, FileNamePath = PathEnum.OptitionLog });
                        else
                            LogHelper.WriteLog(new MsgInfo { Content = string.Format("光枪读取值超出范围，发送值为{0}，接收卡值为读取失败。", grayArray[j]), ErrLevel = ErrLevel.High, FileNamePath = PathEnum.OptitionLog });

                    }
                    var drawLuminance = GetDrawLineValue(wLum, _lastGrayWLum, grayArray, j);

                    var rDrawX = 0d;
                    var rDrawY = 0d;
                    var gDrawX = 0d;
                    var gDrawY = 0d;
                    var bDrawX = 0d;
                    var bDrawY = 0d;

                    // Red, green and blue points come from the static lists GrayCollect filled
                    // during its own run, matched by index j; where a list is shorter, that
                    // colour's point stays at 0, 0.
                    if (GrayCollect.RedDrawedLinePoints.Count > j)
                    {
                        rDrawX = GrayCollect.RedDrawedLinePoints[j].Item1;
                        rDrawY = GrayCollect.RedDrawedLinePoints[j].Item2;
                    }

                    if (GrayCollect.GreenDrawedLinePoints.Count > j)
                    {
                        gDrawX = GrayCollect.GreenDrawedLinePoints[j].Item1;
                        gDrawY = GrayCollect.GreenDrawedLinePoints[j].Item2;
                    }

                    if (GrayCollect.BlueDrawedLinePoints.Count > j)
                    {
                        bDrawX = GrayCollect.BlueDrawedLinePoints[j].Item1;
                        bDrawY = GrayCollect.BlueDrawedLinePoints[j].Item2;
                    }

                    var processDataModel = new GrayLineDataModel
                    {
                        RedX = rDrawX,
                        RedY = rDrawY,
                        GreenX = gDrawX,
                        GreenY = gDrawY,
                        BlueX = bDrawX,
                        BlueY = bDrawY,
                        WhiteX = j,
                        WhiteY = drawLuminance,
                        ColorType = LEDColorType.LedWhite,
                        IsFirstPoint = j == 0 ? true : false,
                        GrayTotalCount = GrayCollect.BlueDrawedLinePoints.Count
                    };

                    // Each pass spans 180 units. Example: with _grayCollectTime 300, i = 1, j =
                    // 510 and caliLength 1021, the value is 300 + 2 + 180 + 89.9, truncated to
                    // 571.
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_grayCollectTime + 2 + i * 180 + j / (float)caliLength * 180), Value = processDataModel });
                }
                // The pass number passed on is 1-based, while SaveMeasureDataToFile receives the
                // 0-based index i, so the output folders start at Output_0.
                ColorTempCompsentionCali(_whiteMeasureList, i + 1);
                SaveMeasureDataToFile(i);
                LogHelper.WriteLog(new MsgInfo { Content = string.Format("第{0}次色温迭代结束时间：{1}", i, DateTime.Now.ToString()), FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            return true;
        }

        /// <summary>
        /// Turns the luminance at grayIndex into a curve height on the gray axis. grayLum1 is the
        /// luminance above the first reading, and grayLum2 accumulates the change in grayLum1
        /// divided by the change in gray between neighbours. The result scales grayLum2 by the
        /// reference range and the last gray value. Example: luminances [1, 3], grays [0, 100],
        /// reference 21 and last gray 1000 give grayLum2 [0, 0.02] and a result of 0.02 / 20 * 1000
        /// = 1.
        /// </summary>
        protected double GetDrawLineValue(List<double> alreadyCollectLum, double lastGrayLum, uint[] grayArray, int grayIndex)
        {
            if (grayIndex == 0)
            {
                // Index 0 seeds both buffers with zero, which later indices build on through
                // grayLum2[grayIndex - 1].
                grayLum1.Add(0.0d);
                grayLum2.Add(0.0d);
                return 0;
            }
            else
            {
                // Outside this range, 0 is returned without appending, so the buffers fall one
                // entry behind grayIndex.
                if (alreadyCollectLum != null && alreadyCollectLum.Count > 0 && grayIndex <= alreadyCollectLum.Count - 1)
                {
                    try
                    {
                        grayLum1.Add(alreadyCollectLum[grayIndex] - alreadyCollectLum[0]);
                        // A repeated gray value would divide by zero, so the previous height is
                        // carried forward instead.
                        if (grayArray[grayIndex] == grayArray[grayIndex - 1])
                        {
                            grayLum2.Add(grayLum2[grayLum2.Count - 1]);
                        }
                        else
                        {
                            grayLum2.Add(grayLum2[grayIndex - 1] + (grayLum1[grayIndex] - grayLum1[grayIndex - 1]) / (grayArray[grayIndex] - grayArray[grayIndex - 1]));
                        }
                        return grayLum2[grayIndex] / (lastGrayLum - alreadyCollectLum[0]) * grayArray[grayArray.Length - 1];
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteLog(new MsgInfo { Content = "GetDrawLineValue >> 采集的数据归一化时候出现异常！" + ex.Message, FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Rebuilds the whole curve from all readings at once, keyed by gray value, and returns the
        /// scaled height of the entry at grayArray[distinct count - 1]. A gray equal to its
        /// predecessor is skipped, but one that repeats a non-adjacent earlier gray makes
        /// Dictionary.Add throw.
        /// </summary>
        protected double GetDrawLineValueNew(List<double> alreadyCollectLum, uint[] grayArray)
        {
            Dictionary<int, double> grayLumDict = new Dictionary<int, double>();
            if (alreadyCollectLum == null || alreadyCollectLum.Count <= 0)
            {
                return 0;
            }
            else
            {
                int j = (int)grayArray[0];
                double grayLum11 = 0;
                double grayLum22 = 0;
                double grayHigh = 0;
                grayLumDict.Add(j, 0.0d);
                for (int i = 1; i < alreadyCollectLum.Count; ++i)
                {
                    double lum = alreadyCollectLum[i] - alreadyCollectLum[0];
                    int k = (int)grayArray[i];
                    if (k == j)
                    {
                        continue;
                    }
                    // Example: luminances [0, 2, 6] at grays [0, 10, 20] give heights 0.2 at 10
                    // and 2 + 4 / 10 = 2.4 at 20. Scaling by 20 / 2.4 maps the highest entry to
                    // 20, which is returned for gray 20.
                    double k2 = grayLum11 + (lum - grayLum11) / (k - j);
                    grayLumDict.Add(k, k2);
                    if(grayLum22< k2)
                    {
                        grayLum22 = k2;
                        grayHigh = k;
                    }
                    j = k;
                    grayLum11 = lum;
                }
                // A floor keeps the scaling below from dividing by zero when every height is zero
                // or negative.
                if (grayLum22 <= 0)
                {
                    grayLum22 = 0.00001;
                }
                Dictionary<int, double> GrayLum = new Dictionary<int, double>();
                foreach (int grayPos in grayLumDict.Keys)
                {
                    GrayLum.Add(grayPos, grayLumDict[grayPos] * grayHigh / grayLum22);
                }
                return GrayLum[(int)grayArray[GrayLum.Count - 1]];
            }
        }

        /// <summary>
        /// Hands one pass of white readings to FineGrayCoefManger, and when it reports success,
        /// uploads the resulting RGB gray coefficients and then the magnitudes. Upload failures
        /// only post a progress message; Collection still goes on to the next pass.
        /// </summary>
        protected virtual void ColorTempCompsentionCali(List<MeasureInfo> whiteMeasureList, int caliNum)
        {
            _colorTemptureCompsention.Cali_Num = caliNum;

            // The step shrinks geometrically by pass. With a configured step of 0.7, passes 1, 2
            // and 3 use 1, 0.7 and 0.49.
            _colorTemptureCompsention.CaliStep = Math.Pow(_CaliStep, caliNum - 1);
            _colorTemptureCompsention.CustomCaliRangeSet = _CustomCaliRangeSet;
            _colorTemptureCompsention.WhiteData = whiteMeasureList;
            _colorTemptureCompsention.ColorCoordinateSet = new double[] { 0.314, 0.351 };
            _colorTemptureCompsention.CustomColorCoordinate = false;
            if(_isOverWriteWhite && _WhiteOverData != null)
            {
                _colorTemptureCompsention.CustomColorCoordinate = true;
                // The linked collect's measured white replaces the fixed target coordinates.
                _colorTemptureCompsention.ColorCoordinateSet = new double[] { _WhiteOverData.X,_WhiteOverData.Y};
            }
            _colorTemptureCompsention.FullGrayColorTempSwitch = _FullGrayColorTempSwitch;
            _colorTemptureCompsention.CustomCaliRangeSwitch = _CustomCaliRangeSwitch;

            // The configured length is set only on the first pass; later passes keep whatever the
            // calculation left, and Collection reads it back for the next pass.
            if (caliNum == 1)
            {
                _colorTemptureCompsention.CaliLength = _CaliLength;
            }

            // The gray coefficient address is the configured value only when this is not the
            // cabinet tool and scan CBB is supported; otherwise it is 0.
            var address = Convert.ToUInt32(!ConstValue.Instance.IsCabinetTool && ConstFunctionList.Instance.IsSupportScanCbb ? ConstValue.Instance.GrayCoefficientCBBAddr : 0);
            var checkResult = FineGrayCoefManger.ColorTemptureCompsention(ref _colorTemptureCompsention, _hitPictureGammaArray);
            if (checkResult)
            {
                var upLoadResult = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[],byte[],byte[]>(_colorTemptureCompsention.FineGrayInfo.RGrayCoeffs, _colorTemptureCompsention.FineGrayInfo.GGrayCoeffs, _colorTemptureCompsention.FineGrayInfo.BGrayCoeffs), null, false, address);
                if (upLoadResult != ProtocalLibComomon.PackageResult.Success)
                {
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime ,ProcessMsg =LangStrResource.ModeBase.GetLangStrEx( "上传精细灰度系数失败！", "img_UpMagicGrayFailed")});
                }
                else
                {
                    Thread.Sleep(500);
                    // The magnitude upload command and its address follow the scan CBB support
                    // flag, and the address is 0 for the cabinet tool.
                    if (ConstFunctionList.Instance.IsSupportScanCbb)
                    {
                        address = ConstValue.Instance.IsCabinetTool ? 0 : ConstValue.Instance.GrayMagnitudeCBBAddr;
                        var resultMagnitude = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(_colorTemptureCompsention.FineGrayInfo.Magnitudes, null, false, address);
                        if (resultMagnitude != ProtocalLibComomon.PackageResult.Success)
                        {
                            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime ,ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed") });
                            return;
                        }
                    }
                    else
                    {
                        var resultMagnitude = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(_colorTemptureCompsention.FineGrayInfo.Magnitudes, null, false);
                        if (resultMagnitude != ProtocalLibComomon.PackageResult.Success)
                        {
                            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime ,ProcessMsg =LangStrResource.ModeBase.GetLangStrEx("上传Magnitude系数失败！" , "img_UpMgDataFailed") });
                            return;
                        }
                    }
                    Thread.Sleep(500);
                }

            }
        }

        /// <summary>
        /// Reads the colour gamut coefficient block from the first selected device, sets its byte 1
        /// to 5 and writes it back; nothing happens if the read fails or returns an empty array.
        /// </summary>
        protected virtual void UpLoadData()
        {
            var result0E = ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (result0E != null && result0E.Item1 && result0E.Item2 != null && result0E.Item2.Length > 0)
            {
                result0E.Item2[1] = 5;
                ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorGamutCoefficient(result0E.Item2, null, false);
            }
        }

        /// <summary>
        /// Undoes the measuring setup. Each step's failure is only logged, so later steps still
        /// run. It runs both at the end of a run and from StopCollect.
        /// </summary>
        protected virtual void RestoreData()
        {
            CheckCollectStatus();
            ImageQualityCommon.Instance.ImageQualityCommand.SetFineGrayHitScreenSwitch(false, null);

            // Writes back the tables that PrepareData read.
            var result = ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(_18BitRedGammaTableLow, _18BitGreenGammaTableLow, _18BitBlueGammaTableLow, _18BitRedGammaTableHigh, _18BitGreenGammaTableHigh, _18BitBlueGammaTableHigh), null, false);
            if (result != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 恢复18BitGamma表失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            var result18 = ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0, null, false);
            if (result18 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 退出自测试画面失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            // Every step below reads the backup, so all of them are skipped when fewer than 512
            // bytes are held.
            if (BackUpData == null || BackUpData.Length == 0 || BackUpData.Length < 512)
            {
                return;
            }

            // Each value joins a high byte with a byte from the tail of the backup and drops the
            // low four bits. Example: bytes 0xAB and 0xC0 give 0xABC0 >> 4 = 0xABC, which is 2748.
            var result11 = ImageQualityCommon.Instance.ImageQualityCommand.SetGlobalBrightness((uint)((((BackUpData[1] << 8) | (BackUpData[486])) >> 4)), null, false);
            if (result11 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 恢复全局亮度失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            var tuledata = new Tuple<uint, uint, uint>((uint)(((BackUpData[2] << 8) | (BackUpData[483])) >> 4), (uint)(((BackUpData[3] << 8) | (BackUpData[484])) >> 4), (uint)(((BackUpData[4] << 8) | (BackUpData[485])) >> 4));
            var result13 = ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(tuledata, null, false);
            if (result13 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 恢复RGB亮度失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            var result19 = ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(CorrectionData, null, false);
            if (result19 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 恢复校正开关状态失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }

            var result10 = ImageQualityCommon.Instance.ImageQualityCommand.SetColorAdjustEnable(BackUpData[304], null, false);
            if (result10 != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "RestoreData >> 恢复色彩管理关状态失败！", FileNamePath = PathEnum.OptitionLog, ErrLevel = ErrLevel.High });
            }
            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime - 1 ,ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("恢复参数完成!", "img_RecoverSuccess")});

            // Only a stopped run switches the gray coefficient and XBit back off here; otherwise
            // UpdateParamAfterUpload runs next and turns them on again.
            if (CollectStatus == CollectStatus.STOP)
            {
                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(BackUpData[370], null, false);
                ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(false, null, false);
            }
        }

        /// <summary>
        /// Re-enables 18-bit gray coefficients and XBit, then regenerates and writes the gamma
        /// table from the backed-up gamma and count. A stopped run only closes the progress bar.
        /// </summary>
        protected void UpdateParamAfterUpload()
        {
            if (CollectStatus == CollectStatus.STOP)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime });
                return;
            }

            CheckCollectStatus();
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(3, null, false);
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(18, null, false);
            ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(true, null, false);

            // The count of 107 is used when no full backup is available.
            int cnt_max = 107;
            float Gamma_value = GrayCollect.CardGamma(BackUpData[0]);

            // With a full 512-byte backup, the count is taken from it; the gamma keeps the value
            // decoded above.
            if (BackUpData != null && BackUpData.Length >= 512)
            {
                if (BackUpData[12] < 255)
                {
                    cnt_max = BackUpData[12];
                }
                else
                {
                    // A count byte of 255 adds a 16-bit little-endian extension. Example: bytes
                    // 504 = 1 and 503 = 2 give 255 + 0x0102 = 513.
                    cnt_max = BackUpData[12] + ((BackUpData[504] << 8) | (BackUpData[503]));
                }
            }

            uint[] bitTargetDatas = Helper.Instance.Get22BitGammaTable(_isLowEffective, _maxGammaValue, _grayDepth, Gamma_value, cnt_max);

            if (bitTargetDatas != null)
            {
                byte[] red = new byte[bitTargetDatas.Length * 2];
                byte[] blue = new byte[bitTargetDatas.Length * 2];
                // Each 32-bit entry is split into two little-endian halves. Example: 0x00030002
                // writes bytes 02 00 to red and 03 00 to blue. The low halves fill all three low
                // tables and the high halves fill all three high tables.
                for (int i = 0; i < bitTargetDatas.Length; i++)
                {
                    red[i * 2] = (byte)bitTargetDatas[i];
                    red[i * 2 + 1] = (byte)(bitTargetDatas[i] >> 8);

                    blue[i * 2] = (byte)(bitTargetDatas[i] >> 16);
                    blue[i * 2 + 1] = (byte)(bitTargetDatas[i] >> 24);
                }

                ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(red, red, red, blue, blue, blue), null, false);
            }

            // These flags are set even when no table was generated.
            ON_OFF_State.Instance.IsXbitEN = true;
            ON_OFF_State.Instance.IsGrayCoefficientEN = true;

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime,ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传之后，更新接收卡参数完成!", "img_UploadedUpdateComp")});
        }

        /// <summary>
        /// Acts as a pause gate: it sleeps in 200 ms steps only while the status is PAUSE, leaves
        /// at once for START or NONE, and does not loop at all for STOP or any other status.
        /// </summary>
        protected void CheckCollectStatus()
        {
            while (CollectStatus == CollectStatus.PAUSE || CollectStatus == CollectStatus.START || CollectStatus == CollectStatus.NONE)
            {
                if (CollectStatus == CollectStatus.PAUSE)
                {
                    ThreadUtils.Delay(200, 50);
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Writes the pass's white readings, and when FineGrayInfo exists, its targets,
        /// coefficients and magnitudes, to per-pass files named by the 0-based pass index.
        /// </summary>
        protected void SaveMeasureDataToFile(int caliNum)
        {
            if (_isSaveMeasureDataToFile)
            {
                string file = Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"WhiteData", "WhiteBrightColorData" + caliNum.ToString() + ".txt");
                Helper.Instance.SaveMeasureValuesToFile(file, _whiteMeasureList);
                if (_colorTemptureCompsention != null && _colorTemptureCompsention.FineGrayInfo != null)
                {
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Red_Lum_Target.txt"), _colorTemptureCompsention.FineGrayInfo.Red_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Green_Lum_Target.txt"), _colorTemptureCompsention.FineGrayInfo.Green_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Blue_Lum_Target.txt"), _colorTemptureCompsention.FineGrayInfo.Blue_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Red22bit.txt"), _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Red22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Green22bit.txt"), _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Green22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Blue22bit.txt"), _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Blue22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Red.txt"), _colorTemptureCompsention.FineGrayInfo.RGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Green.txt"), _colorTemptureCompsention.FineGrayInfo.GGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"Coef_Cali_Blue.txt"), _colorTemptureCompsention.FineGrayInfo.BGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, @"Output", @"Output_" + caliNum.ToString(), @"CaliLUTSubSecMagBits.txt"), _colorTemptureCompsention.FineGrayInfo.Magnitudes);
                }
            }
        }
        /// <summary>
        /// Records the low-effective flag, gray depth, maximum gray and the gray level list; any
        /// exception is logged and not rethrown, so saving cannot abort Collection.
        /// </summary>
        protected void SaveColorTemptureCollectionConfigToFile()
        {
            try
            {
                if (_isSaveMeasureDataToFile)
                {
                    String _hitPictureGammaArrayStr = "";
                    if (_hitPictureGammaArray != null && _hitPictureGammaArray.Length > 0)
                    {
                        for (int j = 0; j < _hitPictureGammaArray.Length; j++)
                        {
                            // Entries are separated by single spaces, leaving a trailing space
                            // after the last one.
                            _hitPictureGammaArrayStr += _hitPictureGammaArray[j] + " ";
                        }
                    }

                    string[] strArray = { 
                                         "芯片高低有效性_isLowEffective为：" + _isLowEffective, 
                                         "灰度级数为：" + _grayDepth , 
                                         "GammaMax为：" + _maxGammaValue ,
                                         "采集的灰阶次数为：" + _hitPictureGammaArray.Length ,
                                         "红绿蓝灰度采集的Gamma表为：" + _hitPictureGammaArrayStr
                                        };

                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "ColorTempture_Collect_Config.txt"), strArray);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("ColorTempretureCollect.SaveColorTemptureCollectionConfigToFile", ex);
            }
        }
    }
}
