/*
 * Runs a grey-scale measurement on the selected receiving cards with a light gun. It backs up the
 * first card's parameter block, 16-bit gamma tables and switches, drives the screen to full
 * brightness, and then shows red, green and blue alone at each level of a gamma list while it
 * reads chromaticity and luminance. The readings are normalised into curve points that go out
 * through CollectProgress, and FineGrayCoefManger turns them into coefficients and magnitudes that
 * are uploaded to the card. StartCollectAsync runs PrepareData, Collection, RestoreData and
 * UpLoadData in that order on a worker task, and then optionally hands the backups and results to
 * a slave collector. Pause, continue and stop all go through the shared CollectStatus property,
 * which each stage polls through CheckCollectStatus.
 */
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using Commom.Helper;
using CA410;
using ImageQuality;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using Singleton;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enum = Common.ImageQuality.Enum;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// Instance fields are filled by PrepareData and read by the later stages, so one instance runs
    /// one collection at a time; the three static curve lists are shared by every instance.
    /// </summary>
    public class GrayCollect : ICollectable
    {
        /// <summary>
        /// 调用采集流程的从采集
        /// </summary>
        protected ICollectable _slaveCollect;

        /// <summary>
        /// 画线的坐标点
        /// </summary>
        public static List<Tuple<double, double>> RedDrawedLinePoints = new List<Tuple<double, double>>();
        /// <summary>
        /// Green curve points, like the red ones, hold the index into the gamma list as X and the
        /// normalised value from GetDrawLineValue as Y; Collection clears them at the start of each
        /// run.
        /// </summary>
        public static List<Tuple<double, double>> GreenDrawedLinePoints = new List<Tuple<double, double>>();
        /// <summary>
        /// Blue points are filled last, and CollectGrayMode reads the red and green lists at the
        /// same index to build each blue progress model.
        /// </summary>
        public static List<Tuple<double, double>> BlueDrawedLinePoints = new List<Tuple<double, double>>();

        /// <summary>
        /// 日志Tag
        /// </summary>
        protected const string Tag = "GrayCollection";

        /// <summary>
        /// Gamma最大值
        /// </summary>
        protected ushort _maxGammaValue = 0;
        /// <summary>
        /// 芯片高低有效性
        /// </summary>
        protected bool _isLowEffective = false;
        /// <summary>
        /// 灰度级数
        /// </summary>
        protected byte _grayDepth = 0;

        /// <summary>
        /// 16Bit的Gamma备份
        /// </summary>
        protected byte[] _16BitRedGammaBackUp, _16BitGreenGammaBackUp, _16BitBlueGammaBackUp;

        /// <summary>
        /// 打屏的Gamma列表
        /// </summary>
        protected int[] _hitPictureGammaArray = null;

        /// <summary>
        /// 精细灰度采集结果
        /// </summary>
        protected LEDFineGrayInfo _fineGrayInfo;

        /// <summary>
        /// 是否存储采集的数据到文件
        /// </summary>
        protected bool _isSaveMeasureDataToFile;
        /// <summary>
        /// 获取光枪读取值
        /// </summary>
        protected Tuple<double, double, double> _lastGrayLum;
        /// <summary>
        /// Parameter bundle built at the end of a fully successful UpLoadData from the gamma list,
        /// the white gray file and the computed coefficients; StartCollectAsync passes it to the
        /// slave, so after an early return from UpLoadData the slave gets whatever value the field
        /// held before.
        /// </summary>
        private LED_parameters lED_Parameters2;
        /// <summary>
        /// 上传是否成功
        /// </summary>
        protected bool _isUpLoadSuccess;

        /// <summary>
        /// 采集结束回调
        /// </summary>
        protected Action<ICollectable, object, string> action;

        #region 流程调用函数需要重写的实现

        /// <summary>
        /// 处理结果
        /// </summary>
        public object Result { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// 流程进度Action
        /// </summary>
        public Action<ProcessDataModel> CollectProgress { get; set; }

        public int Index { get; set; }

        public ProcessType ProcessTypeEnum { get; set; }

        public float CollectHz { get; set; }
        #endregion

        /// <summary>
        /// 采集结果备份
        /// </summary>
        protected byte[] _backUpData = null;

        /// <summary>
        /// 采集到R的LinePoint集合
        /// </summary>
        protected List<MeasureInfo> _rMeasureList = new List<MeasureInfo>();
        /// <summary>
        /// 采集到G的LinePoint集合
        /// </summary>
        protected List<MeasureInfo> _gMeasureList = new List<MeasureInfo>();
        /// <summary>
        /// 采集到B的LinePoint集合
        /// </summary>
        protected List<MeasureInfo> _bMeasureList = new List<MeasureInfo>();

        /// <summary>
        /// 采集耗时时间
        /// </summary>
        protected int _totalCollectTime = 600;

        /// <summary>
        /// 色温采集时间
        /// </summary>
        protected int _colorTempCollectTime = 0;
        /// <summary>
        /// R分量亮度
        /// </summary>
        protected List<double> _rLum = new List<double>();
        /// <summary>
        /// G分量亮度
        /// </summary>
        protected List<double> _gLum = new List<double>();
        /// <summary>
        /// B分量亮度
        /// </summary>
        protected List<double> _bLum = new List<double>();

        /// <summary>
        /// 校正开关遥控命令
        /// </summary>
        protected byte[] _correctionData = new byte[2];

        /// <summary>
        /// 归一化计算的亮度差
        /// </summary>
        protected List<double> grayLum1 = new List<double>();
        /// <summary>
        /// 归一化计算的累加值
        /// </summary>
        protected List<double> grayLum2 = new List<double>();

        /// <summary>
        /// 采集状态
        /// </summary>
        public CollectStateEnum CollectState { get; set; } = CollectStateEnum.NotStart;

        public bool IsInit { get; set; } = false;

        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.Color;

        /// <summary>
        /// Starts as Stop, and StartCollectAsync does not change it, so a caller must set Start or
        /// Continued before starting, or PrepareData returns false at once; every stage reads this
        /// value to stop or pause.
        /// </summary>
        public Enum.CollectStatus CollectStatus { get; set; } = Enum.CollectStatus.Stop;

        public GrayCollect()
        {
            Index = 1;
            ProcessTypeEnum = ProcessType.Post;
            // The setting is read once per instance and compared without regard to case, so "True"
            // also enables file output; the key must exist in the app settings, because ToString
            // on a missing (null) entry throws here.
            _isSaveMeasureDataToFile = (ConfigurationManager.AppSettings["IsSaveMeasureDataToFile"].ToString().ToLower().Equals("true")) ? true : false;
        }

        /// <summary>
        /// Releases a paused worker: CheckCollectStatus treats Continued like Start and returns on
        /// its next 200 ms poll.
        /// </summary>
        public bool ContinuedCollect()
        {
            CollectStatus = Enum.CollectStatus.Continued;
            return true;
        }

        /// <summary>
        /// Pausing takes effect at the next CheckCollectStatus call, which happens at the start of
        /// each stage and before each gray level in CollectGrayMode, so a measurement already under
        /// way finishes first.
        /// </summary>
        public bool PauseCollect()
        {
            CollectStatus = Enum.CollectStatus.Pause;
            return true;
        }

        /// <summary>
        /// Sets Stop so the worker ends at its next check, and calls RestoreData at once on the
        /// caller's thread to write the card settings back without waiting for the worker.
        /// </summary>
        public bool StopCollect()
        {
            CollectStatus = Enum.CollectStatus.Stop;
            RestoreData();
            return true;
        }

        /// <summary>
        /// Records the slave collector that runs after this one and returns the expected progress
        /// span: _totalCollectTime plus, for a ColorTempretureCollect slave, its
        /// ColorTempCollectTime, e.g. 600 + 300 = 900. A null collectable leaves any earlier slave
        /// in place and adds nothing.
        /// </summary>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            IsInit = true;
            int collectTime = 0;
            if (collectable != null)
            {
                _slaveCollect = collectable;
                if (collectable is ColorTempretureCollect)
                {
                    collectTime = (collectable as ColorTempretureCollect).ColorTempCollectTime;
                }
            }
            return new Tuple<bool, int>(true, (_totalCollectTime + collectTime));
        }

        /// <summary>
        /// Runs the whole sequence on a pool thread and returns at once; the outcome arrives
        /// through action, which is called at the end whether the steps succeed, fail or throw,
        /// with this collector, _fineGrayInfo and a completion text.
        /// </summary>
        public virtual void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            this.action = action;
            Task.Run(() =>
            {
                try
                {
                    // PrepareData takes the backups and sets up the screen; when it fails,
                    // collection is skipped, and RestoreData runs only if the Stop check further
                    // down applies.
                    if (PrepareData())
                    {
                        // Card settings are restored right after measuring and before the upload,
                        // whether or not the measurement succeeded; a failed measurement also
                        // forces Stop, so the check at the end reports an error and restores
                        // again.
                        var result = Collection();
                        if (!result)
                            CollectStatus = Enum.CollectStatus.Stop;
                        RestoreData();
                        if (result)
                        {
                            // _isUpLoadSuccess starts true and UpLoadData clears it on any
                            // failure; it decides the final state only when there is no slave.
                            _isUpLoadSuccess = true;
                            UpLoadData();
                            if (_slaveCollect != null)
                            {
                                bool isAllow = false;
                                bool isSuccess = false;
                                // Callback for the slave. A CollectFinish state marks success, a
                                // ColorTemptureCompsention result replaces _fineGrayInfo, and
                                // isAllow releases the wait loop below whatever the outcome. The
                                // flags are locals captured by the lambda, written by the slave
                                // and read on this worker.
                                Action<ICollectable, object, string> call = (arg1, arg2, arg3) =>
                                {
                                    if (arg1 != null && arg1.CollectState == CollectStateEnum.CollectFinish)
                                    {
                                        isSuccess = true;
                                    }
                                    if (arg2 != null && arg2 is ColorTemptureCompsention)
                                    {
                                        _fineGrayInfo = (arg2 as ColorTemptureCompsention).FineGrayInfo;
                                    }
                                    isAllow = true;
                                };
                                // The slave receives this collector's 512-byte parameter block and
                                // correction switch bytes; these casts require the slave to be a
                                // ColorTempretureCollect, otherwise they throw and the outer catch
                                // reports a collection error.
                                if (_backUpData != null && _backUpData.Length > 0)
                                {
                                    ((ColorTempretureCollect)_slaveCollect).BackUpData = _backUpData;
                                }
                                if (_correctionData != null && _correctionData.Length > 0)
                                {
                                    ((ColorTempretureCollect)_slaveCollect).CorrectionData = _correctionData;
                                }

                                // The slave is set to Start and given, in order, the fine gray
                                // result, gray depth, _isLowEffective, the gamma maximum, this
                                // collector's time span and the parameter bundle built by
                                // UpLoadData.
                                _slaveCollect.CollectStatus = Enum.CollectStatus.Start;
                                _slaveCollect.StartCollectAsync(call, isAutoCollect, _fineGrayInfo, _grayDepth, _isLowEffective,_maxGammaValue, _totalCollectTime, lED_Parameters2);
                                // Blocks this worker, polling every 100 ms, until the slave's
                                // callback sets isAllow.
                                while (!isAllow)
                                {
                                    ThreadUtils.Delay(100);
                                }
                                // With a slave, the final state follows only the slave's result;
                                // an upload failure in this collector does not change it.
                                if (isSuccess)
                                {
                                    CollectState = CollectStateEnum.CollectFinish;
                                }
                                else
                                {
                                    LogHelper.WriteLog(new MsgInfo() { Content = "灰度采集流程采集失败，返回false", FileNamePath = PathEnum.RelativeServer });
                                    CollectState = CollectStateEnum.CollectError;
                                }
                            }
                            else {
                                // Without a slave, success needs both the measurement and every
                                // upload step of UpLoadData to have succeeded.
                                CollectState = _isUpLoadSuccess ? CollectStateEnum.CollectFinish : CollectStateEnum.CollectError;
                            }
                        }
                        else
                        {
                            // A failed measurement reports progress at its end value together with
                            // the failure text and marks an error.
                            CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("灰度采集出现异常！", "img_GrayCollectFailed") });
                            CollectState = CollectStateEnum.CollectError;
                        }
                    }
                    else
                    {
                        CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("灰度采集之前准备数据失败！", "img_GrayCollectPreFailed") });
                        CollectState = CollectStateEnum.CollectError;
                    }

                    // Stop may come from StopCollect or from the failed-measurement branch above;
                    // either way the card is restored once more and the state becomes an error,
                    // even if an earlier branch set CollectFinish.
                    if (CollectStatus == Enum.CollectStatus.Stop)
                    {
                        RestoreData();
                        CollectState = CollectStateEnum.CollectError;
                        CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime });
                    }
                }
                catch (System.Exception ex)
                {
                    CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("灰度采集出现异常！", "img_GrayCollectFailed") });
                    CollectState = CollectStateEnum.CollectError;
                    LogHelper.WriteLog(new MsgInfo() { Content = "采集出现异常被捕获：" + ex.StackTrace, FileNamePath = PathEnum.RelativeServer });
                }
                // Reached on every path, including after a caught exception; the result object is
                // _fineGrayInfo, which the slave's callback may have replaced.
                action?.Invoke(this, _fineGrayInfo, ModeBase.GetLangStrEx("灰度采集结束!", "img_GrayCollectComp"));
            });
        }

        /// <summary>
        /// 开始采集之前的准备数据
        /// </summary>
        protected virtual bool PrepareData()
        {
            // This check fails only when the gun command implements ILingtGunable and reports no
            // connection; a command without that interface passes.
            if ((LightGunCommon.Instance.LightGunCommand as ILingtGunable) is ILingtGunable ilingt && !ilingt.IsConnected)
            {
                return false;
            }
            // A run that is already stopped ends here with progress at its end value; a paused run
            // then waits in CheckCollectStatus before anything is sent to the card.
            if (CollectStatus == Enum.CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime });
                return false;
            }
            CheckCollectStatus();
            //轮训选中接收卡
            var selectControlList = SelectedEquipmentManager.Instance.SelectedEquipmentList;
            // All card reads below use only the first selected card; the write commands here take
            // no card argument.
            if (selectControlList == null || selectControlList.Count <= 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("选中的接收卡为空！", "img_card_is_empty") });
                return false;
            }
            // The fine gray coefficient and 22-bit switches are turned off before any reading;
            // RestoreData later sets them to fixed values (3 and true) rather than to values read
            // back from the card.
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(0) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("关闭精细灰度开关失败！", "img_CloseMagicGrayFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 关闭精细灰度开关失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(false) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("关闭22Bit+开关失败！", "img_Colse22BitFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 关闭22Bit+开关失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            // The parameter block becomes _backUpData, the source both for the settings decoded
            // below and for the brightness and switch values that RestoreData writes back, and it
            // is handed to the slave.
            var tuple15 = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(selectControlList[0], 512);
            if (tuple15 == null || !tuple15.Item1)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("获取接收卡参数失败!", "img_GetCardDataFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 获取接收卡参数失败!", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            _backUpData = tuple15.Item2;
            // The gamma maximum is little-endian across byte 93 (low) and byte 94 (high): 0xFF and
            // 0x0F give 0x0FFF = 4095.
            _maxGammaValue = (ushort)((_backUpData[94] << 8) | _backUpData[93]);
            // The chip counts as low-effective when bit 7 of byte 473 is clear; RestoreData
            // decodes the same bit again when it builds the 18-bit table.
            _isLowEffective = (((_backUpData[473] & 0x80) == 0x80) ? false : true);
            _grayDepth = _backUpData[37];
            //打更多的灰度点
            var gammaArray = Helper.Instance.GetGammaArrayFromFile(_grayDepth, _isLowEffective);
            if (gammaArray?.Length > 0)
            {
                _hitPictureGammaArray = gammaArray;
                // For low-effective chips, levels above _maxGammaValue - 1 are dropped and
                // _maxGammaValue - 1 is appended, so it is always the last level and becomes the
                // top gray measured by CollectRGBLastGray. Example: maximum 4096 and file levels
                // 0, 1024, 4095, 4500 give 0, 1024, 4095, 4095; GetDrawLineValue handles the
                // repeated level by carrying the previous sum.
                if (_isLowEffective)
                {
                    List<int> listGrays = new();
                    for (int i = 0; i < gammaArray.Length; i++)
                    {
                        if (gammaArray[i] <= (_maxGammaValue - 1))
                        {
                            listGrays.Add(gammaArray[i]);
                        }
                    }
                    if (!listGrays.Contains(_maxGammaValue))
                    {
                        listGrays.Add(_maxGammaValue - 1);
                    }
                    _hitPictureGammaArray = listGrays.ToArray();
                }
            }
            // The config is written after the gamma list is final, so it records the levels that
            // are actually shown.
            SaveGrayCollectionConfigToFile();
            LogHelper.WriteLog(new MsgInfo() { Content = $"PrepareData >> 灰度采集时的灰度级数为：{_grayDepth},GammaMax的值为：{_maxGammaValue},芯片高低有效性为：{_isLowEffective.ToString()}", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
            // The correction switch state is read before any switch or brightness changes;
            // RestoreData writes these bytes back as read. A failure here is only logged, without
            // a progress message.
            tuple15 = ImageQualityCommon.Instance.ImageQualityCommand.GetCorrectionSwitch(selectControlList[0]);
            if (tuple15 == null || !tuple15.Item1)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 获取接收卡校正开关状态参数失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            _correctionData = tuple15.Item2;
            // Global and RGB brightness go to 0xfff, and colour adjustment and correction go off;
            // the old values stay in _backUpData and _correctionData for RestoreData.
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetGlobalBrightness(0xfff) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("设置全局亮度为最大值失败！", "img_SetMaxBrightFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 设置全局亮度失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(new Tuple<uint, uint, uint>(0xfff, 0xfff, 0xfff)) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("设置RGB亮度为最大值失败！", "img_SetMaxRGBBrightFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 设置RGB亮度失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetColorAdjustEnable(0) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("设置色彩管理开关失败！", "img_SetColorSwitchFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 设置色彩管理开关失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(false) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("设置校正开关失败！", "img_SetCorrSwitchFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 设置校正开关失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            // The three 16-bit gamma tables are backed up last; RestoreData writes them back only
            // when all three arrays are non-empty.
            var tuple16 = ImageQualityCommon.Instance.ImageQualityCommand.Read16BitGammaTable(selectControlList[0]);
            if (tuple16 != null && tuple16.Item1)
            {
                _16BitRedGammaBackUp = tuple16.Item2;
                _16BitGreenGammaBackUp = tuple16.Item3;
                _16BitBlueGammaBackUp = tuple16.Item4;
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("获取接收卡16Bit的Gamma表失败！", "img_Get16bitGammaFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 获取接收卡16Bit的Gamma表失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            // Switches the card to gray hit-screen output, self-test mode 0x0b and a white frame,
            // waiting InstructThreadTime after each command; RestoreData later sets self-test mode
            // 0x00 and turns the hit-screen switch off.
            ImageQualityCommon.Instance.ImageQualityCommand.SetFineGrayHitScreenSwitch(true);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0x0b);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            ImageQualityCommon.Instance.ImageQualityCommand.SetSpecifyColorFrame(LEDColorType.WhiteType);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            // Preparation ends at progress value 3, the base to which CollectGrayMode adds its
            // per-colour progress.
            CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = 3, ProcessMsg = ModeBase.GetLangStrEx("准备数据完成！", "img_PrepareDataComp") });
            return true;
        }


        /// <summary>
        /// 灰度采集三种颜色
        /// </summary>
        protected virtual bool Collection()
        {
            var devices = LightGunCommon.Instance.LightGunCommand;
            if ((devices as ILingtGunable) is ILingtGunable ilingt && !ilingt.IsConnected)
            {
                return false;
            }
            // Collection repeats the connection and Stop checks because it runs as a separate
            // virtual stage after preparation.
            if (CollectStatus == Enum.CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("终止采集!", "img_StopCollect") });
                return false;
            }
            CheckCollectStatus();
            // Only the luminance lists are cleared here; they are what GetDrawLineValue normalises
            // for the current run.
            _rLum.Clear();
            _gLum.Clear();
            _bLum.Clear();

            // A null or empty gamma list fails here, before anything is shown on screen.
            if (_hitPictureGammaArray == null || _hitPictureGammaArray.Length == 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("灰度采集表为空!", "img_GrayTableIsNull") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 根据灰度级数和芯片高低有效性获取的灰度采集表为空!！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            // The last level of the gamma list is taken as the top gray; its red, green and blue
            // luminance become the denominators for every curve point, so a null result stops the
            // run before any colour is measured.
            _lastGrayLum = CollectRGBLastGray(_hitPictureGammaArray[_hitPictureGammaArray.Length - 1]);
            if (_lastGrayLum == null)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 采集最大值失败!", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            LogHelper.WriteLog(new MsgInfo() { Content = $"最大值： 红_{_lastGrayLum.Item1}  绿_{_lastGrayLum.Item2} 蓝_{_lastGrayLum.Item3}", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
            // The curves are cleared only after the top gray was measured, so a failure there
            // keeps the previous run's points.
            RedDrawedLinePoints.Clear();
            GreenDrawedLinePoints.Clear();
            BlueDrawedLinePoints.Clear();
            // Colours run in the fixed order red, green, blue, and the first failure ends the run;
            // the green and blue steps read the red and green curves from this same pass.
            if (!CollectGrayMode(LEDColorType.RedType, _hitPictureGammaArray))
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 采集红色分量失败!", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (!CollectGrayMode(LEDColorType.GreenType, _hitPictureGammaArray))
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 采集绿色分量失败!", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            if (!CollectGrayMode(LEDColorType.BlueType, _hitPictureGammaArray))
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 采集蓝分量失败!", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            return true;
        }

        /// <summary>
        /// 采集单个颜色的值
        /// </summary>
        /// <param name="lEDColor"></param>
        /// <param name="grayArray"></param>
        /// <returns></returns>
        protected virtual bool CollectGrayMode(LEDColorType lEDColor, int[] grayArray)
        {
            LogHelper.WriteLog(new MsgInfo() { Content = lEDColor.ToString() + "开始采集", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
            if (grayArray == null || grayArray.Length == 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("灰度采集表为空!", "img_GrayTableIsNull") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"Collection >> 根据灰度级数和芯片高低有效性获取的灰度采集表为空!！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                return false;
            }
            // grayLum1 and grayLum2 are the running buffers of GetDrawLineValue, which indexes
            // them by gray index, so they must start empty for each colour.
            grayLum1.Clear();
            grayLum2.Clear();
            Tuple<byte[], byte[], byte[]> sendData = new Tuple<byte[], byte[], byte[]>(new byte[2], new byte[2], new byte[2]);
            // The screen is blanked once before the first level of this colour.
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.Close, 0);
            var devices = LightGunCommon.Instance.LightGunCommand;
            // Each pass checks the gun, honours Stop and Pause, shows one level, reads the gun,
            // stores the reading, logs readings above the top-gray value and reports one curve
            // point.
            for (int i = 0; i < grayArray.Length; i++)
            {
                // The gun connection is checked before every level, so a disconnect mid-colour
                // ends the colour with false at the next level.
                if ((devices as ILingtGunable) is ILingtGunable ilingt && !ilingt.IsConnected)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"第{i}次采集，CollectSelectColor >> 光枪断开连接！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                    return false;
                }
                if (CollectStatus == Enum.CollectStatus.Stop)
                {
                    // A stop mid-colour still calls SaveMeasureDataToFile, which writes the arrays
                    // currently held in _fineGrayInfo, before returning false.
                    SaveMeasureDataToFile();
                    CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("终止采集!", "img_StopCollect") });
                    LogHelper.WriteLog(new MsgInfo() { Content = $"第{i}次采集，CollectSelectColor >> 点击终止，停止采集！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                    return false;
                }
                // CheckCollectStatus comes after the Stop test, so a pause holds the loop before
                // the level is shown, and a stop issued during the pause is seen at the next
                // level.
                CheckCollectStatus();
                var temp_byte = new byte[] { (byte)grayArray[i], (byte)(grayArray[i] >> 8) };
                switch (lEDColor)
                {
                    case LEDColorType.RedType:
                        sendData = new Tuple<byte[], byte[], byte[]>(temp_byte, new byte[2], new byte[2]);
                        break;
                    case LEDColorType.GreenType:
                        sendData = new Tuple<byte[], byte[], byte[]>(new byte[2], temp_byte, new byte[2]);
                        break;
                    case LEDColorType.BlueType:
                        sendData = new Tuple<byte[], byte[], byte[]>(new byte[2], new byte[2], temp_byte);
                        break;
                }
                // Shows only this colour at the current level, then waits LightGunThreadTime
                // before reading the gun.
                ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(lEDColor, grayArray[i]);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                Tuple<double, double, double> tuple = new Tuple<double, double, double>(0, 0, 0);
                // Item1 and Item2 of the reading are stored as X and Y and Item3 as luminance; a
                // failed read ends the colour with false, so each stored list holds one entry per
                // level shown so far.
                var read = CA410.LightGunCommon.Instance.LightGunCommand.Read(out tuple);
                if (read)
                {
                    SaveGrayMeasure(lEDColor, tuple);
                }
                else
                {
                    CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("读取光枪数据失败！", "img_Failed_obtain_light_gun_data") });
                    LogHelper.WriteLog(new MsgInfo() { Content = $"CollectSelectColor >> 读取光枪数据失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                    return false;
                }
                LogHelper.WriteLog(new MsgInfo() { Content = lEDColor.ToString() + $"开始采集,SendGamma：{grayArray[i]},读取光枪数据为:{tuple.ToJson()}", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
                // A reading brighter than this colour's top-gray luminance only causes the card's
                // gray gamma for argument 1, 2 or 3 to be read back and logged; the run goes on.
                // The arguments 1 to 3 go with red, green and blue here and in CollectRGBLastGray.
                if (lEDColor == LEDColorType.RedType)
                {
                    if (_lastGrayLum.Item1 < tuple.Item3)
                    {
                        //验证发送值坐标能否对应
                        var scanBoardResult = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardGrayGamma(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 1);
                        string alremy = scanBoardResult.Item2?.Length > 0 ? string.Join("_", scanBoardResult.Item2) : "";
                        LogHelper.WriteLog(new MsgInfo() { Content = $"光枪读取值超出范围，发送值为{grayArray[i]}，接收卡值为{alremy}", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
                    }
                }
                else if (lEDColor == LEDColorType.GreenType)
                {
                    if (_lastGrayLum.Item2 < tuple.Item3)
                    {
                        //验证发送值坐标能否对应
                        var scanBoardResult = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardGrayGamma(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 2);
                        string alremy = scanBoardResult.Item2?.Length > 0 ? string.Join("_", scanBoardResult.Item2) : "";
                        LogHelper.WriteLog(new MsgInfo() { Content = $"光枪读取值超出范围，发送值为{grayArray[i]}，接收卡值为{alremy}", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
                    }
                }
                else if (lEDColor == LEDColorType.BlueType)
                {
                    if (_lastGrayLum.Item3 < tuple.Item3)
                    {
                        //验证发送值坐标能否对应
                        var scanBoardResult = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardGrayGamma(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 3);
                        string alremy = scanBoardResult.Item2?.Length > 0 ? string.Join("_", scanBoardResult.Item2) : "";
                        LogHelper.WriteLog(new MsgInfo() { Content = $"光枪读取值超出范围，发送值为{grayArray[i]}，接收卡值为{alremy}", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });
                    }
                }
                double lastLum = 0;
                GrayLineDataModel model = new GrayLineDataModel();
                double RX = 0, RY = 0, GX = 0, GY = 0;
                // isFirstPoint is true only at index 0, where GetDrawLineValue always returns 0.
                bool isFirstPoint = ((i == 0) ? true : false);
                switch (lEDColor)
                {
                    case LEDColorType.RedType:
                        // GetDrawLineValue must run after SaveGrayMeasure has appended this
                        // level's luminance, so that _rLum[i] exists; X is the level index, not
                        // the gray value.
                        lastLum = GetDrawLineValue(_rLum, _lastGrayLum.Item1, grayArray, i);
                        RedDrawedLinePoints.Add(new Tuple<double, double>(i, lastLum));
                        model = new GrayLineDataModel() { RedX = i, RedY = lastLum, ColorType = lEDColor, IsFirstPoint = isFirstPoint, GrayTotalCount = grayArray.Length };
                        LogHelper.WriteInfo($"红色采集灰度坐标，X坐标为{model.RedX}，Y坐标为{model.RedY}", PathEnum.RelativeServer);
                        break;
                    case LEDColorType.GreenType:
                        lastLum = GetDrawLineValue(_gLum, _lastGrayLum.Item2, grayArray, i);
                        GreenDrawedLinePoints.Add(new Tuple<double, double>(i, lastLum));
                        // Green models also carry the red point at the same index, and blue models
                        // carry both red and green, so each model holds every curve drawn so far
                        // at that index; missing points stay 0.
                        if (RedDrawedLinePoints.Count > i)
                        {
                            RX = RedDrawedLinePoints[i].Item1;
                            RY = RedDrawedLinePoints[i].Item2;
                        }
                        model = new GrayLineDataModel() { RedX = RX, RedY = RY, GreenX = i, GreenY = lastLum, ColorType = lEDColor, IsFirstPoint = isFirstPoint, GrayTotalCount = grayArray.Length };
                        LogHelper.WriteInfo($"绿色采集灰度坐标，X坐标为{model.GreenX}，Y坐标为{model.GreenY}", PathEnum.RelativeServer);
                        break;
                    case LEDColorType.BlueType:
                        lastLum = GetDrawLineValue(_bLum, _lastGrayLum.Item3, grayArray, i);
                        BlueDrawedLinePoints.Add(new Tuple<double, double>(i, lastLum));
                        if (RedDrawedLinePoints.Count > i)
                        {
                            RX = RedDrawedLinePoints[i].Item1;
                            RY = RedDrawedLinePoints[i].Item2;
                        }
                        if (GreenDrawedLinePoints.Count > i)
                        {
                            GX = GreenDrawedLinePoints[i].Item1;
                            GY = GreenDrawedLinePoints[i].Item2;
                        }
                        model = new GrayLineDataModel() { RedX = RX, RedY = RY, GreenX = GX, GreenY = GY, BlueX = i, BlueY = lastLum, ColorType = lEDColor, IsFirstPoint = isFirstPoint, GrayTotalCount = grayArray.Length };
                        LogHelper.WriteInfo($"蓝色采集灰度坐标，X坐标为{model.BlueX}，Y坐标为{model.BlueY}", PathEnum.RelativeServer);
                        break;
                }
                // Progress moves 180 units per colour from the base 3, offset by (int)lEDColor - 1
                // and scaled by the share of levels done; for a colour whose enum value is 2, at
                // the 50th of 100 levels that is 3 + 180 + 0.5 * 180 = 273.
                CollectProgress?.Invoke(new ProcessDataModel()
                {
                    ProcessValue = (int)(3 + ((int)lEDColor - 1) * 180 + (float)(i + 1) / grayArray.Length * 180),
                    ProcessMsg = string.Format(ModeBase.GetLangStrEx("正在采集{0}分量数据", "img_CollectingData"), lEDColor.Description()),
                    Value = model
                });
            }
            LogHelper.WriteLog(new MsgInfo() { Content = lEDColor.ToString() + "结束采集", ErrLevel = ErrLevel.Warning, FileNamePath = PathEnum.RelativeServer });

            return true;
        }

        /// <summary>
        /// 获取绘制线的Y点
        /// </summary>
        /// <param name="alreadyCollectLum">已经采集的亮度</param>
        /// <param name="lastGrayLum">最大值</param>
        /// <param name="grayArray">灰度数组，和alreadyCollectLum一起遍历</param>
        /// <param name="grayIndex">灰度下标，和alreadyCollectLum一起遍历</param>
        /// <returns></returns>
        protected double GetDrawLineValue(List<double> alreadyCollectLum, double lastGrayLum, int[] grayArray, int grayIndex)
        {
            // Index 0 seeds both buffers with 0 and returns 0, so that later indices can refer to
            // grayLum2[grayIndex - 1].
            if (grayIndex == 0)
            {
                grayLum1.Add(0);
                grayLum2.Add(0);
                return 0;
            }
            // Works only when this level's luminance is already in alreadyCollectLum; otherwise it
            // returns 0 without adding to the buffers.
            if (alreadyCollectLum != null && alreadyCollectLum.Count > 0 && grayIndex <= (alreadyCollectLum.Count - 1))
            {
                // grayLum1 holds luminance above the first reading, grayLum2 adds up the luminance
                // rise per gray step, and the result scales that sum by the top-gray rise and the
                // last gray value. Example with luminance 1, 3, 7, grays 0, 10, 20 and top
                // luminance 11: index 1 gives sum 0.2 and returns 0.2 / 10 * 20 = 0.4; index 2
                // gives 0.2 + 4 / 10 = 0.6 and returns 1.2.
                try
                {
                    /*
                     * 目前灰度采集的数值计算方法为 = 【m[n] -m[n-1]}/(e[n] - e[n-1])，其中
                 Y值为GammaValue
                 n为当前的下标
                 m[n]为当前采集的Gamma值
                 m[0]为第一个得到的Gamma值
                 M的值为当前的灰度采集的最大值
                     */
                    grayLum1.Add(alreadyCollectLum[grayIndex] - alreadyCollectLum[0]);
                    //如果这一期的灰阶与上一期的一致的话执行，代表每个灰阶的权重是相等的
                    if (grayArray[grayIndex] == grayArray[grayIndex - 1])
                    {
                        // Equal neighbouring grays, such as the repeated top level from
                        // PrepareData, keep the previous sum, which also avoids dividing by a zero
                        // gray step.
                        grayLum2.Add(grayLum2[grayLum2.Count - 1]);
                    }
                    else
                    {
                        // The gray step is an int but the luminance difference is a double, so the
                        // quotient is a double.
                        grayLum2.Add(grayLum2[grayIndex - 1] + (grayLum1[grayIndex] - grayLum1[grayIndex - 1]) / (grayArray[grayIndex] - grayArray[grayIndex - 1]));
                    }
                    // Double division does not throw: a top luminance equal to the first reading
                    // yields infinity or NaN here, and the catch below is reached by indexing
                    // errors, not by this division.
                    return (grayLum2[grayIndex] / (lastGrayLum - alreadyCollectLum[0])) * grayArray[grayArray.Length - 1];
                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"GetDrawLineValue >> 采集的数据归一化时候出现异常！" + ex.Message, FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                    return 0;
                }
            }
            return 0;
        }
        protected double GetDrawLineValueNew(List<double> alreadyCollectLum, int[] grayArray)
        {

            Dictionary<int, double> keyValuePairs = new();
            if (alreadyCollectLum == null || alreadyCollectLum.Count <= 0) return 0;
            int preGray = grayArray[0];
            double preLum = 0d;
            double maxLum = 0d;
            double maxVgray = 0d;
            keyValuePairs.Add(preGray, 0);
            for (int i = 1; i < alreadyCollectLum.Count; i++)
            {
                double curLum = alreadyCollectLum[i] - alreadyCollectLum[0];
                int curGray = grayArray[i];
                double curGraythreshold = preLum + ((curLum - preLum) / (curGray - preGray));
                keyValuePairs.Add(curGray, curGraythreshold);
                if (maxLum < curGraythreshold)
                {
                    maxLum = curGraythreshold;
                    maxVgray = curGray;
                }
                preGray = curGray;
                preLum = curLum;
            }


            if (maxLum <= 0)
            {
                maxLum = 0.00001d;
            }
            Dictionary<int, double> keyValuePairs1 = new();
            foreach (int item in keyValuePairs.Keys)
            {
                keyValuePairs1.Add(item, keyValuePairs[item] * maxVgray / maxLum);
            }
            return keyValuePairs1[grayArray[keyValuePairs1.Count - 1]];
        }
        /// <summary>
        /// 获取最大的灰度值
        /// </summary>
        protected virtual Tuple<double, double, double> CollectRGBLastGray(int lastGray)
        {
            Tuple<byte[], byte[], byte[]> sendData = new Tuple<byte[], byte[], byte[]>(new byte[] { (byte)lastGray, (byte)(lastGray >> 8) }, new byte[2], new byte[2]);
            //打一遍全1的图，防止红光有漏光的情况使得获取最大灰度上限的时候亮度叠加导致计算错误
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.Close, 0);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            // Only red is checked against the card: the loop leaves through break when the
            // read-back value matches, or returns null after the third failed attempt, which makes
            // Collection fail.
            bool nReadReadScanBoardSuccess = false;
            int nReadScanBoardCount = 0;
            int nReadGammaMax = 0;
            do
            {
                ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.RedType, lastGray);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.GrayCollectThreadTime);
                //增加判断接收卡接收的值的正确性
                var tuple1 = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardGrayGamma(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 1);
                if (tuple1.Item1)
                {
                    // In Scan16 mode the card reports a 32-bit value that must be four times the
                    // sent gray, e.g. 1000 sent reads back as 4000; in other modes a 16-bit value
                    // must equal the sent gray.
                    if (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == SI.ControllerMode.EquipmentConnectionMode.Scan16)
                    {
                        nReadGammaMax = BitConverter.ToInt32(tuple1.Item2, 0);
                        int TempReadValue = lastGray * 4;
                        if (TempReadValue == nReadGammaMax)
                        {
                            break;
                        }
                        else
                        {
                            LogHelper.WriteLog(new MsgInfo() { Content = $"第{nReadScanBoardCount}次获取灰度值异常，下发值：{lastGray}，获取值{nReadGammaMax}", FileNamePath = PathEnum.RelativeServer });
                        }
                    }
                    else
                    {
                        nReadGammaMax = BitConverter.ToUInt16(tuple1.Item2, 0);
                        if (nReadGammaMax == lastGray)
                        {
                            break;
                        }
                        else
                        {
                            LogHelper.WriteLog(new MsgInfo() { Content = $"第{nReadScanBoardCount}次获取灰度值异常，下发值：{lastGray}，获取值{nReadGammaMax}", FileNamePath = PathEnum.RelativeServer });
                        }
                    }
                }
                else
                    LogHelper.WriteLog(new MsgInfo() { Content = "读取失败", FileNamePath = PathEnum.RelativeServer });
                nReadScanBoardCount++;
                if (!nReadReadScanBoardSuccess && nReadScanBoardCount >= 3)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"超过3次获取灰度值异常。", FileNamePath = PathEnum.RelativeServer });
                    return null;
                }
                Thread.Sleep(ImageQualityConstConfigValue.Instance.GrayCollectThreadTime);
            } while (!nReadReadScanBoardSuccess);
            LogHelper.WriteLog(new MsgInfo() { Content = $"第{nReadScanBoardCount}次获取灰度值正常，开始采集", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
            Tuple<double, double, double> rTuple = new Tuple<double, double, double>(0, 0, 0);
            double r = 0, g = 0, b = 0;
            // Luminance is Item3 of each reading; a failed gun read leaves that colour's maximum
            // at 0, and this is returned without error.
            if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out rTuple)) r = rTuple.Item3;

            //单独打绿色
            sendData = new Tuple<byte[], byte[], byte[]>(new byte[2], new byte[] { (byte)lastGray, (byte)(lastGray >> 8) }, new byte[2]);
            //先把上一个颜色的关掉，避免光有漏光现象
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.Close, 0);
            // Green and blue are each shown after a blank frame and read once, without the
            // read-back check that red gets.
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            //开始执行当前颜色的显示
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.GreenType, lastGray);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.GrayCollectThreadTime);
            if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out rTuple)) g = rTuple.Item3;

            //单独打蓝色
            sendData = new Tuple<byte[], byte[], byte[]>(new byte[2], new byte[2], new byte[] { (byte)lastGray, (byte)(lastGray >> 8) });
            //先把上一个颜色的关掉，避免光有漏光现象
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.Close, 0);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
            //开始执行当前颜色的显示
            ImageQualityCommon.Instance.ImageQualityCommand.GrayCollectionHitScreen(LEDColorType.BlueType, lastGray);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.GrayCollectThreadTime);
            if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out rTuple)) b = rTuple.Item3;
            LogHelper.WriteLog(new MsgInfo() { Content = $"CollectRGBLastGray >> GrayCollect灰度采集时获取的红绿蓝和GammaMax最大值分别为:{r},{g},{b},{lastGray}", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
            // The tuple order is red, green, blue, matching the Item1 to Item3 used by
            // CollectGrayMode and GetDrawLineValue.
            return new Tuple<double, double, double>(r, g, b);
        }

        /// <summary>
        /// 保存采集的灰度
        /// </summary>
        /// <param name="lEDColor"></param>
        /// <param name="measure"></param>
        protected void SaveGrayMeasure(LEDColorType lEDColor, Tuple<double, double, double> measure)
        {
            if (measure == null)
            {

            }
            else
            {
                // Null lists are created again so a reading can always be stored; each reading
                // goes both to the measure list used for the upload and to the luminance list used
                // for the curves.
                if (_rMeasureList == null) _rMeasureList = new List<MeasureInfo>();
                if (_gMeasureList == null) _gMeasureList = new List<MeasureInfo>();
                if (_bMeasureList == null) _bMeasureList = new List<MeasureInfo>();
                switch (lEDColor)
                {
                    case LEDColorType.RedType:
                        _rMeasureList.Add(new MeasureInfo() { X = measure.Item1, Y = measure.Item2, Lum = measure.Item3 });
                        _rLum.Add(measure.Item3);
                        break;
                    case LEDColorType.GreenType:
                        _gMeasureList.Add(new MeasureInfo() { X = measure.Item1, Y = measure.Item2, Lum = measure.Item3 });
                        _gLum.Add(measure.Item3);
                        break;
                    case LEDColorType.BlueType:
                        _bMeasureList.Add(new MeasureInfo() { X = measure.Item1, Y = measure.Item2, Lum = measure.Item3 });
                        _bLum.Add(measure.Item3);
                        break;
                }
            }
        }

        /// <summary>
        /// 上传采集结果
        /// </summary>
        protected virtual void UpLoadData()
        {
            // Keeps any existing _fineGrayInfo, which after an earlier run may be the slave's
            // result, and creates a new one otherwise.
            if (_fineGrayInfo == null)
            {
                _fineGrayInfo = new LEDFineGrayInfo();
            }
            // All three colours need readings; on any failure below, _isUpLoadSuccess is cleared
            // and the method returns early, so the later uploads and the parameter bundle are
            // skipped.
            if (_rMeasureList?.Count <= 0 || _gMeasureList?.Count <= 0 || _bMeasureList?.Count <= 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("采集的数据为空！", "img_CollectDataIsNull") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"UpLoadData >> 采集的数据为空！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                _isUpLoadSuccess = false;
                return;
            }
            _fineGrayInfo.RMeasure = _rMeasureList.ToArray();
            _fineGrayInfo.GMeasure = _gMeasureList.ToArray();
            _fineGrayInfo.BMeasure = _bMeasureList.ToArray();
            // GetFineGrayCoef fills the coefficient, magnitude and target arrays of _fineGrayInfo
            // from the measures and the gamma list; the measure files are written whether or not
            // it succeeds.
            if (!FineGrayCoefManger.GetFineGrayCoef(ref _fineGrayInfo, _hitPictureGammaArray))
            {
                SaveMeasureDataToFile();
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("生成精细灰度系数失败！", "img_GenerateMagicDataFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"UpLoadData >> 生成精细灰度系数失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                _isUpLoadSuccess = false;
                return;
            }
            SaveMeasureDataToFile();
            // The coefficient address is the CBB address only when this is not the cabinet tool
            // and scan CBB is supported, and 0 otherwise; with cabinet tool false and support true
            // it picks GrayCoefficientCBBAddr.
            uint address = (uint)(!(ConstValue.Instance.IsCabinetTool || !ConstFunctionList.Instance.IsSupportScanCbb) ? ConstValue.Instance.GrayCoefficientCBBAddr : 0);
            if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[], byte[], byte[]>(_fineGrayInfo.RGrayCoeffs,
                _fineGrayInfo.GGrayCoeffs, _fineGrayInfo.BGrayCoeffs), null, false, address) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("上传精细灰度系数失败！", "img_UpMagicGrayFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"UpLoadData >> 上传精细灰度系数失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                _isUpLoadSuccess = false;
                return;
            }
            // The magnitudes are always uploaded once plainly and, when scan CBB is supported, a
            // second time to the CBB address, which is 0 for the cabinet tool.
            if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(_fineGrayInfo.Magnitudes) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = $"UpLoadData >> 上传Magnitude系数失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                _isUpLoadSuccess = false;
                return;
            }
            if (ConstFunctionList.Instance.IsSupportScanCbb)
            {
                address = ConstValue.Instance.IsCabinetTool ? 0 : ConstValue.Instance.GrayMagnitudeCBBAddr;
                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(_fineGrayInfo.Magnitudes, null, false, address) != PackageResult.Success)
                {
                    CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime + _colorTempCollectTime, ProcessMsg = ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed") });
                    LogHelper.WriteLog(new MsgInfo() { Content = $"UpLoadData >> 上传Magnitude系数失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                    _isUpLoadSuccess = false;
                    return;
                }
            }
            //根据GetFineGrayCoef更新成员信息。
            lED_Parameters2 = new LED_parameters()
            {
                standerlutsize = _hitPictureGammaArray.Length,
                ngrayLevel = (byte)_grayDepth,
                lowmidhigh = _isLowEffective ? 1 : 0,
                standerlutwhitesize = 1021,
                gammaMax = _maxGammaValue
            };
            // The bundle uses fixed-size buffers: 1500 gray levels, 1021 white levels and targets,
            // 9 magnitudes, 2048 entries per coefficient table and 4500 doubles per colour, which
            // is 1500 readings of three values; the source arrays must fit these sizes.
            uint[] Gamma = Helper.Instance.GetWhiteGrayFromFile(Path.Combine(ApplicationConstants.GrayGammaFilePath, "nGray_White.txt"));
            lED_Parameters2.standerlut = new int[1500];
            for (int i = 0; i < _hitPictureGammaArray.Length; i++)
            {
                lED_Parameters2.standerlut[i] = _hitPictureGammaArray[i];
            }
            lED_Parameters2.standerlutwhite = new int[1021];
            for (int i = 0; i < Gamma.Length; i++)
            {
                lED_Parameters2.standerlutwhite[i] = (int)Gamma[i];
            }
            lED_Parameters2.CaliLUTSubSecMagBits = new int[9];
            for (int i = 0; i < _fineGrayInfo.Magnitudes.Length; i++)
            {
                lED_Parameters2.CaliLUTSubSecMagBits[i] = _fineGrayInfo.Magnitudes[i];
            }

            lED_Parameters2.coefcalired22bit = new int[2048];
            for (int i = 0; i < _fineGrayInfo.Coef_Cali_Red22bit.Length; i++)
            {
                lED_Parameters2.coefcalired22bit[i] = _fineGrayInfo.Coef_Cali_Red22bit[i];
            }

            lED_Parameters2.coefcaligreen22bit = new int[2048];
            for (int i = 0; i < _fineGrayInfo.Coef_Cali_Green22bit.Length; i++)
            {
                lED_Parameters2.coefcaligreen22bit[i] = _fineGrayInfo.Coef_Cali_Green22bit[i];
            }

            lED_Parameters2.coefcaliblue22bit = new int[2048];
            for (int i = 0; i < _fineGrayInfo.Coef_Cali_Blue22bit.Length; i++)
            {
                lED_Parameters2.coefcaliblue22bit[i] = _fineGrayInfo.Coef_Cali_Blue22bit[i];
            }

            lED_Parameters2.coefcalired = new int[2048];
            for (int i = 0; i < _fineGrayInfo.RGrayCoeffs.Length; i++)
            {
                lED_Parameters2.coefcalired[i] = _fineGrayInfo.RGrayCoeffs[i];
            }

            lED_Parameters2.coefcaligreen = new int[2048];
            for (int i = 0; i < _fineGrayInfo.GGrayCoeffs.Length; i++)
            {
                lED_Parameters2.coefcaligreen[i] = _fineGrayInfo.GGrayCoeffs[i];
            }

            lED_Parameters2.coefcaliblue = new int[2048];
            for (int i = 0; i < _fineGrayInfo.BGrayCoeffs.Length; i++)
            {
                lED_Parameters2.coefcaliblue[i] = _fineGrayInfo.BGrayCoeffs[i];
            }
            // Readings are interleaved as X, Y, Lum, so reading i fills indices 3i to 3i+2;
            // reading 2 fills 6, 7 and 8.
            lED_Parameters2.reddata = new double[4500];
            for (int i = 0; i < _fineGrayInfo.RMeasure.Length; i++)
            {
                lED_Parameters2.reddata[i * 3] = _fineGrayInfo.RMeasure[i].X;
                lED_Parameters2.reddata[i * 3 + 1] = _fineGrayInfo.RMeasure[i].Y;
                lED_Parameters2.reddata[i * 3 + 2] = _fineGrayInfo.RMeasure[i].Lum;
            }

            lED_Parameters2.greendata = new double[4500];
            for (int i = 0; i < _fineGrayInfo.GMeasure.Length; i++)
            {
                lED_Parameters2.greendata[i * 3] = _fineGrayInfo.GMeasure[i].X;
                lED_Parameters2.greendata[i * 3 + 1] = _fineGrayInfo.GMeasure[i].Y;
                lED_Parameters2.greendata[i * 3 + 2] = _fineGrayInfo.GMeasure[i].Lum;
            }

            lED_Parameters2.bluedata = new double[4500];
            for (int i = 0; i < _fineGrayInfo.BMeasure.Length; i++)
            {
                lED_Parameters2.bluedata[i * 3] = _fineGrayInfo.BMeasure[i].X;
                lED_Parameters2.bluedata[i * 3 + 1] = _fineGrayInfo.BMeasure[i].Y;
                lED_Parameters2.bluedata[i * 3 + 2] = _fineGrayInfo.BMeasure[i].Lum;
            }

            lED_Parameters2.redlumtarget = new double[1021];
            for (int i = 0; i < _fineGrayInfo.Red_Lum_Target.Length; i++)
            {
                lED_Parameters2.redlumtarget[i] = _fineGrayInfo.Red_Lum_Target[i];
            }

            lED_Parameters2.greenlumtarget = new double[1021];
            for (int i = 0; i < _fineGrayInfo.Green_Lum_Target.Length; i++)
            {
                lED_Parameters2.greenlumtarget[i] = _fineGrayInfo.Green_Lum_Target[i];
            }

            lED_Parameters2.bluelumtarget = new double[1021];
            for (int i = 0; i < _fineGrayInfo.Blue_Lum_Target.Length; i++)
            {
                lED_Parameters2.bluelumtarget[i] = _fineGrayInfo.Blue_Lum_Target[i];
            }
            // Success is reported at _totalCollectTime, the end of this collector's progress span.
            CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("上传精细灰度系数成功！", "img_UpMagicGraySuccess") });
        }

        /// <summary>
        /// The gamma a card keeps in byte 0 of its parameter block. Bytes 0xfe and 0xff fall back
        /// to gamma 2.8. Otherwise the low 6 bits are tenths and bit 6 adds 0.05. For example,
        /// 0x5C gives 28/10 + 0.05 = 2.85. Above 4, 2.8 is kept too.
        /// </summary>
        internal static float CardGamma(byte gammaByte)
        {
            float Vgamma;
            if (gammaByte == 0xfe || gammaByte == 0xff)
            {
                Vgamma = 2.8f;
            }
            else
            {
                Vgamma = (gammaByte & 0x3F) / 10f + ((gammaByte & 0x40) == 0x40 ? 0.05f : 0);
                if (Vgamma > 4)
                {
                    Vgamma = 2.8f;
                }
            }
            return Vgamma;
        }

        /// <summary>
        /// 恢复数据
        /// </summary>
        protected virtual void RestoreData()
        {
            // The 16-bit gamma tables are written back only if all three backups exist, which
            // needs PrepareData to have got that far; a failed write is logged and the rest of the
            // restore still runs.
            if (_16BitRedGammaBackUp != null && _16BitRedGammaBackUp.Length > 0
                && _16BitGreenGammaBackUp != null && _16BitGreenGammaBackUp.Length > 0
                && _16BitBlueGammaBackUp != null && _16BitBlueGammaBackUp.Length > 0)
            {
                if (ImageQualityCommon.Instance.ImageQualityCommand.Set16BitGammaTable(new Tuple<byte[], byte[], byte[]>(_16BitRedGammaBackUp, _16BitGreenGammaBackUp, _16BitBlueGammaBackUp), LEDColorType.Close) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 恢复Gamma表失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
            }
            // The gray hit-screen switch that PrepareData turned on is turned off on every call.
            if (ImageQualityCommon.Instance.ImageQualityCommand.SetFineGrayHitScreenSwitch(false) != PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime, ProcessMsg = ModeBase.GetLangStrEx("关闭精细灰度开关失败！", "img_CloseMagicGrayFailed") });
                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 关闭精细灰度开关失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
            }
            // The full restore runs when there is no slave or when stopping; with an active slave,
            // the screen settings stay as collection left them and the backups go to the slave
            // instead.
            if (_slaveCollect == null || CollectStatus == Enum.CollectStatus.Stop)
            {
                if (ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0x00) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 退出自测试画面失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
                // Without a complete 512-byte block this branch returns early, which also skips
                // the switch and 18-bit table steps further down.
                if (_backUpData == null || _backUpData.Length < 512)
                {
                    return;
                }
                // Each 12-bit brightness is rebuilt from a high byte near the start of the block
                // and a low byte near its end, shifted right by 4: high 0xFF and low 0xF0 give
                // 0xFFF0 >> 4 = 0xFFF.
                if (ImageQualityCommon.Instance.ImageQualityCommand.SetGlobalBrightness((uint)(((_backUpData[1] << 8) | _backUpData[486]) >> 4)) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 恢复全局亮度失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
                // Red, green and blue use bytes 2, 3 and 4 as high parts and bytes 483, 484 and
                // 485 as low parts, decoded the same way as the global value.
                var RGBBright = new Tuple<uint, uint, uint>((uint)(((_backUpData[2] << 8) | _backUpData[483]) >> 4), (uint)(((_backUpData[3] << 8) | _backUpData[484]) >> 4), (uint)(((_backUpData[4] << 8) | _backUpData[485]) >> 4));
                if (ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(RGBBright) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 恢复RGB亮度失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
                // The correction switch bytes saved by PrepareData are written back as read, and
                // colour adjustment gets byte 304 of the block.
                if (ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(_correctionData) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 恢复校正开关状态失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
                if (ImageQualityCommon.Instance.ImageQualityCommand.SetColorAdjustEnable(_backUpData[304]) != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo() { Content = $"RestoreData >> 恢复色彩管理开关状态失败！", FileNamePath = PathEnum.RelativeServer, ErrLevel = ErrLevel.Warning });
                }
                // Progress at _totalCollectTime marks the restore as done.
                CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime });
            }
            // These switches get fixed values (gray coefficient 3, depth 18, X-bit on) rather than
            // values read before collection; they run whenever the early return above is not
            // taken.
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(3);
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(18);
            ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(true);
            // Brightness defaults to 107 and gamma is decoded from byte 0 of the block by
            // CardGamma.
            int Vbrightn = 107;
            float Vgamma = CardGamma(_backUpData[0]);
            // When the full 512-byte block is present, brightness is taken from it; gamma keeps
            // the decoded value above.
            if (_backUpData != null && _backUpData.Length >= 512)
            { //使用gamma亮度条件
                // A byte 12 below 0xff is the brightness itself; 0xff means 255 plus a 16-bit
                // extension in byte 503 (low) and byte 504 (high), e.g. 0x10 and 0x01 give 255 +
                // 272 = 527.
                if (_backUpData[12] < 0xff)
                {
                    Vbrightn = _backUpData[12];
                }
                else
                {
                    Vbrightn = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                }
            }
            // The 18-bit table is computed from bit 7 of byte 473 and the bytes 93/94 maximum,
            // decoded as in PrepareData, together with 18 bits, the card gamma and this
            // brightness.
            var tuple = Helper.Instance.Get22BitGammaTable(((_backUpData[473] & 0x80) == 0x80) ? false : true, ((uint)_backUpData[94] << 8) | (_backUpData[93]), 18, Vgamma, Vbrightn);
            if (tuple != null)
            {
                // Each 32-bit entry is split into two little-endian 16-bit halves, the low half
                // into reg1 and the high half into reg2, so 0x00031A2B writes 2B 1A into reg1 and
                // 03 00 into reg2; the same pair goes to all three colours.
                byte[] reg1 = new byte[tuple.Length * 2];
                byte[] reg2 = new byte[tuple.Length * 2];
                for (int i = 0; i < tuple.Length; i++)
                {
                    reg1[i * 2] = (byte)tuple[i];
                    reg1[i * 2 + 1] = (byte)(tuple[i] >> 8);
                    reg2[i * 2] = (byte)(tuple[i] >> 16);
                    reg2[i * 2 + 1] = (byte)(tuple[i] >> 24);
                }
                ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(reg1, reg1, reg1, reg2, reg2, reg2));
            }
            // ON_OFF_State is updated to match the switches just turned on.
            ON_OFF_State.Instance.IsXbitEN = true;
            ON_OFF_State.Instance.IsGrayCoefficientEN = true;

        }

        /// <summary>
        /// 检查采集状态
        /// </summary>
        protected void CheckCollectStatus()
        {
            // Blocks the calling worker while the status is anything other than Stop, Continued or
            // Start, such as Pause, polling every 200 ms.
            while (true)
            {
                //如果为开始、继续或停止，跳出循环
                if (CollectStatus == Enum.CollectStatus.Stop || CollectStatus == Enum.CollectStatus.Continued || CollectStatus == Enum.CollectStatus.Start)
                {
                    return;
                }
                ThreadUtils.Delay(200);
            }
        }

        /// <summary>
        /// 保存色坐标
        /// </summary>
        protected virtual void SaveMeasureDataToFile()
        {
            // Writes only when file output is enabled and _fineGrayInfo exists: the measures go to
            // text and CSV files, and the targets, 22-bit and plain coefficients and magnitudes go
            // to text files, all under RGBData. Any exception is logged and not rethrown, so file
            // output does not end a collection.
            try
            {
                if (_isSaveMeasureDataToFile && _fineGrayInfo != null)
                {
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "RedBrightColorData.txt"), _fineGrayInfo.RMeasure.ToList());
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "GreenBrightColorData.txt"), _fineGrayInfo.GMeasure.ToList());
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "BlueBrightColorData.txt"), _fineGrayInfo.BMeasure.ToList());
                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "RedBrightColorData.csv"), _fineGrayInfo.RMeasure.ToList());
                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "GreenBrightColorData.csv"), _fineGrayInfo.GMeasure.ToList());
                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "BlueBrightColorData.csv"), _fineGrayInfo.BMeasure.ToList());
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Red_Lum_Targe.txt"), _fineGrayInfo.Red_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Green_Lum_Targe.txt"), _fineGrayInfo.Green_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Blue_Lum_Targe.txt"), _fineGrayInfo.Blue_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Red22bit.txt"), _fineGrayInfo.Coef_Cali_Red22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Green22bit.txt"), _fineGrayInfo.Coef_Cali_Green22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Blue22bit.txt"), _fineGrayInfo.Coef_Cali_Blue22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Red.txt"), _fineGrayInfo.RGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Green.txt"), _fineGrayInfo.GGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "Coef_Cali_Blue.txt"), _fineGrayInfo.BGrayCoeffs);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "RGBData", "CaliLUTSubSecMagBits.txt"), _fineGrayInfo.Magnitudes);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GrayCollect.SaveMeasureDataToFile", ex);
            }
        }

        /// <summary>
        /// 保存灰度采集配置
        /// </summary>
        protected void SaveGrayCollectionConfigToFile()
        {
            // Writes five lines to Gray_Collect_Config.txt: the _isLowEffective flag, gray depth,
            // gamma maximum, level count and the levels joined by spaces, e.g. "0 1024 4095 " with
            // a trailing space. Errors are logged and swallowed.
            try
            {
                if (_isSaveMeasureDataToFile)
                {
                    string hitPictureGammaArrayStr = "";
                    if (_hitPictureGammaArray != null && _hitPictureGammaArray.Length > 0)
                    {
                        for (int i = 0; i < _hitPictureGammaArray.Length; i++)
                        {
                            hitPictureGammaArrayStr += _hitPictureGammaArray[i].ToString() + " ";
                        }
                    }
                    string[] GrayCollect_Config = new string[]{
                        $"芯片高低有效性_isLowEffective为：{_isLowEffective}",
                        $"灰度级数为：{_grayDepth}",
                        $"GammaMax为：{_maxGammaValue}",
                        $"采集的灰阶次数为：{_hitPictureGammaArray?.Length}",
                        $"打屏的Gamma表为：{ hitPictureGammaArrayStr}",
                    };
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGrayOutputFilePath, "Gray_Collect_Config.txt"), GrayCollect_Config);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GrayCollect.SaveGrayCollectionConfigToFile", ex);
            }
        }
    }
}
