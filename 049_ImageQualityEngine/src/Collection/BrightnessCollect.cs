/*
 * Measures an LED screen's brightness with a light gun twice, once with the receiving card's
 * correction switched off and once with it switched on, and writes the result back to the card.
 * StartCollectAsync runs the work on a task. PrepareData backs up the card's settings and may load
 * an 18-bit gamma table. CollectData shows a blank test frame and takes both readings, RestoreData
 * writes the saved settings back, and UploadData stores the luminance in the card's software space
 * and sends it as the ABL measure. The steps share the backup arrays, _brightnessMeasure and
 * ledBrightInfo, and CollectStatus gates them; it starts as Stop, so ContinuedCollect must be
 * called before starting or PrepareData returns false at once.
 */
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using CA410;
using Common.ImageQuality;
using ImageQuality;
using LangStrResource;
using ProtocalLibComomon;
using ScanBoardAccessor;
using Singleton;
using Nova.SampleFrameWork.Utilities;
using SI.ControllerMode.Equipment;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 亮度数据采集-LightGunTool程序
    /// </summary>
    public class BrightnessCollect : ICollectable
    {
        private const string Tag = "BrightnessCollect";
        /// <summary>
        /// Result handed to the completion callback; InitCollect seeds its before, after and peak
        /// values, and CollectData overwrites them only when a light gun reading succeeds.
        /// </summary>
        private LEDBrightInfo ledBrightInfo = new LEDBrightInfo();
        /// <summary>
        /// Filled by PrepareData from the 512-byte capability read; RestoreData writes nothing
        /// unless this holds at least 512 bytes, and the gamma setup reads fixed offsets from it.
        /// </summary>
        private byte[] _backUpData = null;//备份接收卡数据-恢复时需要重新写入

        /// <summary>
        /// Progress scale: InitCollect returns it as the maximum, and the steps report fractions of
        /// it: (int)(5 * 0.4) = 2 after preparation, (int)(5 * 0.8) = 4 after restore, and 5 on
        /// completion or on any abort.
        /// </summary>
        private int _totalCollectTime = 5;
        /// <summary>
        /// Holds the last light gun reading; UploadData writes its Lum to the card, so in manual
        /// mode it carries the value given to InitCollect.
        /// </summary>
        private MeasureInfo _brightnessMeasure = new MeasureInfo();
        /// <summary>
        /// Replaced by PrepareData with the card's software space; UploadData patches bytes 460 and
        /// 461 and sends the whole array back, and byte 450 decides extra correction bits in
        /// CollectData.
        /// </summary>
        private byte[] _softwareData = new byte[512];
        /// <summary>
        /// Correction switch state read in PrepareData; CollectData builds its V4 switch values
        /// from a copy of it, and RestoreData writes it back unchanged.
        /// </summary>
        private byte[] _correctionData = new byte[2];

        /// <summary>
        /// UploadData is the only code that sets Collected; StartCollectAsync turns any other final
        /// state into Error.
        /// </summary>
        public CollectStateEnum CollectState { get; set; } = CollectStateEnum.Ready;
        public bool IsInit { get; set; } = false;
        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.Single;
        public object Result { get; set; }
        public string Message { get; set; }
        public Action<ProcessDataModel> CollectProgress { get; set; }
        public int Index { get; set; }
        public ProcessType ProcessTypeEnum { get; set; }
        public float CollectHz { get; set; }
        /// <summary>
        /// The worker task reads this at step boundaries: Stop makes PrepareData and CollectData
        /// return false, and Pause makes CheckCollectStatus wait.
        /// </summary>
        public CollectStatus CollectStatus { get; set; } = CollectStatus.Stop;

        public BrightnessCollect()
        {
            Index = 4;
            ProcessTypeEnum = ProcessType.BrightnessCompensate;
        }

        /// <summary>
        /// 亮度采集初始化接口
        /// </summary>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            try
            {
                // Only pars[0] is used, and it seeds all three brightness values and the measured
                // luminance, so a manual upload has a value to send.
                if (pars != null && pars.Length > 0)
                {
                    ledBrightInfo.PeakBrightness = Convert.ToDouble(pars[0]);
                    ledBrightInfo.BeforeCorrectBrightness = Convert.ToDouble(pars[0]);
                    ledBrightInfo.AfterCorrectBrightness = Convert.ToDouble(pars[0]);
                    _brightnessMeasure.Lum = Convert.ToDouble(pars[0]);
                }
            }
            catch (Exception ex)
            {
                // A conversion failure is only logged; since all four assignments use the same
                // value, either all of them change or none does.
                Debug.WriteLine(ex.ToString());
                LogHelper.WriteLog(nameof(BrightnessCollect) + ".InitCollect", ex);
            }

            // Initialisation is marked done and (true, 5) is returned even when the parameter
            // could not be converted.
            IsInit = true;
            return new Tuple<bool, int>(true, _totalCollectTime);
        }

        /// <summary>
        /// 停止采集
        /// </summary>
        /// <returns></returns>
        public bool StopCollect()
        {
            CollectStatus = CollectStatus.Stop;
            // Restores the card at once, independently of the worker task; before any preparation
            // has taken a backup, RestoreData only sends a failure message.
            RestoreData();
            return true;
        }

        /// <summary>
        /// 继续采集
        /// </summary>
        /// <returns></returns>
        public bool ContinuedCollect()
        {
            CollectStatus = CollectStatus.Continued;
            return true;
        }

        /// <summary>
        /// 暂停采集
        /// </summary>
        public bool PauseCollect()
        {
            CollectStatus = CollectStatus.Pause;
            return true;
        }

        /// <summary>
        /// 开始数据采集
        /// </summary>
        public void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            // The method returns immediately; the caller learns the outcome only through action,
            // which runs after both normal completion and a caught exception and always receives
            // ledBrightInfo.
            Task.Run(() =>
            {
                try
                {
                    CollectState = CollectStateEnum.Ready;
                    // Manual mode skips measuring and uploads the current _brightnessMeasure.Lum,
                    // which is the InitCollect value unless an earlier run replaced it.
                    if (!isAutoCollect)
                    {
                        UploadData();
                    }
                    else
                    {
                        var prepareResult = PrepareData();
                        if (prepareResult)
                        {
                            var collectResult = CollectData();
                            // Restore runs whether or not collection succeeded, so the self-test
                            // mode, gray depth and correction switch changed for measuring are set
                            // back before the upload. It is skipped when PrepareData fails, and
                            // every failing return there comes before its first write to the card.
                            RestoreData();
                            if (collectResult)
                            {
                                UploadData();
                            }
                        }
                    }
                    // A failed prepare, collect or upload leaves the state at Ready, so it ends
                    // here as Error.
                    if (CollectState != CollectStateEnum.Collected) CollectState = CollectStateEnum.Error;
                }
                catch (Exception ex)
                {
                    // An exception sends a full-scale progress value with an error text; only the
                    // stack trace is logged.
                    CollectProgress?.Invoke(new ProcessDataModel
                    {
                        ProcessValue = _totalCollectTime,
                        ProcessMsg = ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError")
                    });
                    CollectState = CollectStateEnum.Error;
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = "采集出现异常被捕获：" + ex.StackTrace,
                        FileNamePath = PathEnum.Transfor
                    });
                }
                action?.Invoke(this, ledBrightInfo, ModeBase.GetLangStrEx("亮度采集结束!", "img_BrightComp"));
            });
        }

        #region PrepareData&CollectData&RestoreData&UploadData

        private bool PrepareData()
        {
            Thread.Sleep(ImageQualityConstConfigValue.Instance.BrightCollectThreadTime);
            // A light gun command that is not ILingtGunable passes this check; only a gun that
            // reports itself disconnected aborts the step.
            if (CA410.LightGunCommon.Instance.LightGunCommand is ILingtGunable light && !light.IsConnected)
            {
                return false;
            }

            // Stop aborts with a full-scale progress value and no message; after this check,
            // CheckCollectStatus blocks while the status is Pause.
            if (CollectStatus == CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                });
                return false;
            }

            CheckCollectStatus();

            //校验模组信息是否准确
            if (SelectedEquipmentManager.Instance.SelectedEquipmentList == null || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("选中的接收卡为空！", "img_card_is_empty")
                });
                return false;
            }

            //备份屏参数
            var readCapabilityRes = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 512);
            if (readCapabilityRes != null && readCapabilityRes.Item1 && readCapabilityRes.Item2 != null && readCapabilityRes.Item2.Length > 0)
            {
                _backUpData = readCapabilityRes.Item2;
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("获取接收卡性能参数失败！", "img_Failed_obtain_performance_param")
                });
                return false;
            }

            // The software space is stored as returned, without a length check; the later users
            // check for at least 512 bytes.
            readCapabilityRes = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (readCapabilityRes == null || readCapabilityRes.Item1 == false)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("获取接收卡软件空间数据失败！", "img_Failed_obtain_spatial_data")
                });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 获取接收卡软件空间数据失败！", FileNamePath = PathEnum.Transfor, ErrLevel = ErrLevel.Error });
                return false;
            }
            this._softwareData = readCapabilityRes.Item2;

            readCapabilityRes = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.GetCorrectionSwitch(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            // A failed read of the correction switch aborts with a log entry only, and no progress
            // message is sent.
            if (readCapabilityRes == null || readCapabilityRes.Item1 == false)
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 获取接收卡校正开关状态参数失败！", FileNamePath = PathEnum.Transfor, ErrLevel = ErrLevel.Error });
                return false;
            }
            this._correctionData = readCapabilityRes.Item2;

            bool is13Bit = false;
            var result = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (result != null && result.Item1 && result.Item2 != null && result.Item2.Length > 0)
            {
                // The 13-bit path is taken when byte 1 of the color gamut coefficient result
                // equals 5.
                is13Bit = result.Item2[1] == 5;
            }
            else
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >>获取接收卡软件空间色彩管理数据失败！", FileNamePath = PathEnum.Transfor, ErrLevel = ErrLevel.Error });

                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("获取接收卡软件空间色彩管理数据失败！", "img_Failed_obtain_spatial_color_data")
                });

                return false;
            }

            // The 13-bit path switches the card to an 18-bit gamma table built from the backup and
            // sets gray depth 18. RestoreData later sets the gray coefficient, X-bit enable and
            // gray depth back from backup bytes 370, 412 and 37.
            if (is13Bit)
            {
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(3);
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(true);
                //设置18Bit-Gamma
                //--计算18Bit-Gamma表
                int gammaPoint = 107;//Gamma变化点:107、113、120、127、171；
                float gammaVal = 2.8f;//Gamma值
                if (_backUpData != null && _backUpData.Length >= 512)
                {
                    // A byte 12 below 255 is the gamma point itself. At 255 it is extended by the
                    // 16-bit value with byte 503 low and byte 504 high, so 0x10 and 0x00 give 255
                    // + 16 = 271. The gamma value comes from byte 0 through GrayCollect.CardGamma.
                    if (_backUpData[12] < 255)
                        gammaPoint = _backUpData[12];
                    else
                        gammaPoint = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                    gammaVal = GrayCollect.CardGamma(_backUpData[0]);
                }
                // Arguments come from the backup: the flag is true when bit 7 of byte 473 is
                // clear, the 16-bit value has byte 93 low and byte 94 high, and the last argument
                // is the low seven bits of byte 473.
                uint[] g18Table = Helper.Instance.Get22BitGammaTable((_backUpData[473] & 0x80) == 0x80 ? false : true, (uint)((_backUpData[94] << 8) | _backUpData[93]), (byte)(_backUpData[473] & 0x7F), gammaVal, gammaPoint);
                if (g18Table != null)
                {
                    // Each 32-bit entry is split little-endian into two bytes per array: bits 0–15
                    // go to hSec and bits 16–31 to lSec, so 0x00012345 gives hSec 45 23 and lSec
                    // 01 00. Each array is passed three times.
                    byte[] hSec = new byte[g18Table.Length * 2];
                    byte[] lSec = new byte[g18Table.Length * 2];
                    for (int i = 0; i < g18Table.Length; i++)
                    {
                        hSec[i * 2] = (byte)g18Table[i];
                        hSec[i * 2 + 1] = (byte)(g18Table[i] >> 8);
                        lSec[i * 2] = (byte)((g18Table[i] >> 16));
                        lSec[i * 2 + 1] = (byte)(g18Table[i] >> 24);
                    }
                    ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(hSec, hSec, hSec, lSec, lSec, lSec));
                }

                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(18);
            }
            // Color adjustment is disabled on both paths before measuring.
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetColorAdjustEnable(0);

            CollectProgress?.Invoke(new ProcessDataModel
            {
                ProcessValue = (int)(_totalCollectTime * 0.4),
                ProcessMsg = ModeBase.GetLangStrEx("准备数据完成！", "img_PrepareDataComp")
            });

            return true;
        }

        private bool CollectData()
        {
            // Repeats PrepareData's connection and Stop checks, so a stop requested between the
            // two steps still takes effect.
            if (CA410.LightGunCommon.Instance.LightGunCommand is ILingtGunable light && !light.IsConnected)
            {
                return false;
            }

            if (CollectStatus == CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                });
                return false;
            }

            CheckCollectStatus();
            //设置自检模式
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0x0b);
            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);

            bool breakWhile = false;
            int timeouts = 0;

            // Each pass shows the blank frame, waits and rereads the capability block; bytes 371
            // to 373 all equal to 0xFF end the wait successfully.
            while (true)
            {
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetSpecifyColorFrame(LEDColorType.Blank);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);

                var readData = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 512);
                if (readData.Item1 && readData.Item2[371] == 0xff && readData.Item2[372] == 0xff && readData.Item2[373] == 0xff)
                {
                    break;
                }

                timeouts++;
                // Collection is abandoned once three or more attempts have been made. When the
                // latest read itself succeeded, the values read are logged first.
                if (!breakWhile && timeouts >= 3)
                {
                    if (readData.Item1)
                    {
                        LogHelper.WriteLog(new MsgInfo
                        {
                            Content = $"超过3次获取亮度值异常，获取值：{readData.Item2[371]},{readData.Item2[372]},{readData.Item2[373]}",
                            FileNamePath = PathEnum.Transfor,
                        });
                        return false;
                    }
                    return false;
                }
                Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);
                if (breakWhile) break;
            }

            Tuple<double, double, double> returnTuple = new Tuple<double, double, double>(0, 0, 0);

            //改变采集状态
            byte[] bytes = { 0x08 };//关闭屏体校正 0:关闭;1:开启
            // For the V4 protocol the saved two-byte switch state is copied and mask 0xDC clears
            // bits 0, 1 and 5 of the first byte while keeping the rest, so 0x23 becomes 0x00 and
            // 0xFF becomes 0xDC. Other protocols send the single byte 0x08.
            if (SendScanBoardParameters.Instance.Param is ProtocolLibV4Command)
            {
                bytes = new byte[2];
                if (this._correctionData != null && this._correctionData.Length == 2)
                {
                    Array.Copy(this._correctionData, bytes, 2);
                }
                bytes[0] = (byte)(bytes[0] & 0xDC);
            }

            var rw = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(bytes);

            // If this switch write fails, no reading is taken and the method returns false; the
            // caller still runs the restore.
            if (rw == PackageResult.Success)
            {
                //校正前亮度
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                // A failed first reading is not treated as an error; BeforeCorrectBrightness then
                // keeps its earlier value.
                if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out returnTuple))
                {
                    _brightnessMeasure.X = returnTuple.Item1;
                    _brightnessMeasure.Y = returnTuple.Item2;
                    _brightnessMeasure.Lum = returnTuple.Item3;
                    ledBrightInfo.BeforeCorrectBrightness = Math.Round(returnTuple.Item3);
                }

                //打开校正总开关
                bytes = new byte[] { 0x01 };
                // Outside V4 the value is 0x01, plus 0x10 when IsForceAdjust is set or software
                // byte 450 lies in 2 to 8. Without forcing, a byte 450 of 1 gives 0x01 and a byte
                // 450 of 5 gives 0x11.
                if (_softwareData != null && _softwareData.Length >= 512)
                {
                    bytes[0] = (byte)(bytes[0] | ((!(!ConstValue.Instance.IsForceAdjust && (_softwareData[450] < 0x02 || _softwareData[450] > 0x08))) ? 0x10 : 0x00));
                }

                // On V4 that value is discarded. Bit 0x02 is set on the saved state, and 0x20 is
                // added when forcing or when byte 450 lies in 3 to 8, so a byte 450 of 2 without
                // forcing gives 0x02 from a zero state.
                if (SendScanBoardParameters.Instance.Param is ProtocolLibV4Command)
                {
                    bytes = new byte[2];
                    if (this._correctionData != null && this._correctionData.Length == 2)
                    {
                        Array.Copy(this._correctionData, bytes, 2);
                    }
                    bytes[0] = (byte)(bytes[0] | 0x02);

                    if (_softwareData != null && _softwareData.Length >= 512)
                    {
                        bytes[0] = (byte)(bytes[0] | ((!(!ConstValue.Instance.IsForceAdjust && _softwareData[450] != 3 && _softwareData[450] != 4 && _softwareData[450] != 5 && _softwareData[450] != 6 && _softwareData[450] != 7 && _softwareData[450] != 8)) ? 0x20 : 0x00));
                    }
                }

                // This write's result is not checked; the second reading follows regardless.
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(bytes);

                //校正后亮度
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                // Only this reading decides the return value. For example, a Lum of 812.4 gives
                // After and Peak values of 812 and a MaxBrightness of Math.Round(406.2) = 406.
                if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out returnTuple))
                {
                    _brightnessMeasure.X = returnTuple.Item1;
                    _brightnessMeasure.Y = returnTuple.Item2;
                    _brightnessMeasure.Lum = returnTuple.Item3;
                    ledBrightInfo.AfterCorrectBrightness = Math.Round(returnTuple.Item3);
                    ledBrightInfo.PeakBrightness = Math.Round(returnTuple.Item3);
                    ledBrightInfo.MaxBrightness = Math.Round(returnTuple.Item3 / 2);
                    return true;
                }
                else
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"CollectSelectColor >> 读取光枪数据失败！", FileNamePath = PathEnum.Transfor, ErrLevel = ErrLevel.Error });
                    CollectProgress?.Invoke(new ProcessDataModel
                    {
                        ProcessValue = _totalCollectTime,
                        ProcessMsg = ModeBase.GetLangStrEx("读取光枪数据失败!", "img_Failed_obtain_light_gun_data")
                    });
                    return false;
                }
            }

            return false;
        }

        private void RestoreData()
        {
            // Without a full 512-byte backup nothing is written to the card and only a failure
            // message is sent; this also applies when StopCollect comes before any preparation.
            if (_backUpData == null || _backUpData.Length < 512)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("恢复数据失败！", "img_ResetFailed")
                });
                return;
            }

            // Writes back self-test off, the gray coefficient from backup byte 370, the saved
            // correction switch bytes, the gray depth from byte 37 and the X-bit enable from bit 0
            // of byte 412, whether or not PrepareData changed them.
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0x00);

            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(_backUpData[370]);

            //恢复校正开关
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(_correctionData);
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(_backUpData[37]);
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN((_backUpData[412] & 1) > 0);
            CollectProgress?.Invoke(new ProcessDataModel
            {
                ProcessValue = (int)(_totalCollectTime * 0.8),
                ProcessMsg = ModeBase.GetLangStrEx("恢复数据成功！", "img_RecoverSuccess")
            });
        }

        private void UploadData()
        {
            // Here Stop only reports full-scale progress; the upload still proceeds once
            // CheckCollectStatus returns.
            if (CollectStatus == CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel
                {
                    ProcessValue = _totalCollectTime,
                });
            }

            CheckCollectStatus();

            //屏体峰值亮度存储到接收卡的软件空间
            if (_softwareData != null && _softwareData.Length >= 512 && _brightnessMeasure != null)
            {
                _softwareData[460] = (byte)_brightnessMeasure.Lum;
                _softwareData[461] = (byte)((int)_brightnessMeasure.Lum >> 8);
                var rw = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(_softwareData);
                // A failed write returns before SetABLMeasure and without setting Collected, so
                // the run ends as Error.
                if (rw != PackageResult.Success)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = "上传采集的屏体峰值亮度至接收卡软件空间失败!", FileNamePath = PathEnum.Transfor, ErrLevel = ErrLevel.Error });
                    CollectProgress?.Invoke(new ProcessDataModel
                    {
                        ProcessValue = _totalCollectTime,
                        ProcessMsg = ModeBase.GetLangStrEx("上传采集的屏体峰值亮度至接收卡软件空间失败!", "img_UploadFailed")
                    });
                    return;
                }
            }

            //ABL
            ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.SetABLMeasure((int)_brightnessMeasure.Lum);

            CollectProgress?.Invoke(new ProcessDataModel
            {
                ProcessValue = _totalCollectTime,
                ProcessMsg = ModeBase.GetLangStrEx("上传数据完成！", "img_UploadCompleted")
            });
            CollectState = CollectStateEnum.Collected;
        }

        /// <summary>
        /// 检查采集状态
        /// </summary>
        private void CheckCollectStatus()
        {
            while (true)
            {
                // Returns for Stop, Continued or None and leaves the caller to act on Stop.
                if (!(CollectStatus != CollectStatus.Stop && CollectStatus != CollectStatus.Continued) || CollectStatus == CollectStatus.None)
                {
                    return;
                }

                // Any other status, such as Pause, is polled every 200 ms, which blocks the worker
                // task until the status changes.
                ThreadUtils.Delay(200);
            }
        }
        #endregion
    }
}
