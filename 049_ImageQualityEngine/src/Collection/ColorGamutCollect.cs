/*
 * Measures a receiving card's red, green, blue and white output with a light gun and turns the
 * measurement into color-gamut coefficients that are uploaded back to the card. StartCollectAsync
 * runs on a worker task and chains four stages. PrepareData backs up the card's parameter,
 * software-space and correction-switch data, then drives brightness to full. Collection shows each
 * color and reads the gun, RestoreData writes the backed-up settings back, and UpLoadClolorGamut
 * computes and sends coefficients. The stages share _colorGamutInfo and the backup buffers, and
 * each checks the gun connection and CollectStatus on entry, so Stop, Pause and Continued set from
 * another thread steer the running task.
 */
using CA410;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using ImageQuality;
using InteractiveDataDisplay.WPF;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ThirdGenProtocolLib;
using Helper = ImageQualityEngine.Collection.Helper;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// CollectState records the outcome of a run, while CollectStatus is the control flag that the
    /// stages read between steps.
    /// </summary>
    public class ColorGamutCollect : ICollectable
    {
        private const string Tag = "ColorGamutCollect";

        /// <summary>
        /// Holds the callback passed to StartCollectAsync; the worker task itself invokes the
        /// action parameter it captured, not this field.
        /// </summary>
        private Action<ICollectable, object, string> _collectResult = null;

        /// <summary>
        /// Outcome of the last run, starting at Free; the worker task sets it to Successed or
        /// Failed.
        /// </summary>
        public CollectStateEnum CollectState { get; set; } = CollectStateEnum.Free;

        /// <summary>
        /// 是否初始化了
        /// </summary>
        public bool IsInit { get; set; } = false;

        /// <summary>
        /// 采集类型
        /// </summary>
        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.SingleDevice;

        /// <summary>
        /// Control flag written by PauseCollect, ContinuedCollect and StopCollect. It starts as
        /// Stop, and PrepareData returns false while it is Stop, so it must be set to Start or
        /// Continued before a run can get past preparation.
        /// </summary>
        public CollectStatus CollectStatus { get; set; } = CollectStatus.Stop;

        public object Result { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// ProcessValue is measured against _totalCollectTime, so 5 marks the run finished or
        /// aborted, while the stages report (int)(5 × 0.2) = 1, (int)(5 × 0.4) = 2 and (int)(5 ×
        /// 0.6) = 3.
        /// </summary>
        public Action<ProcessDataModel> CollectProgress { get; set; }

        public int Index { get; set; }

        public ProcessType ProcessTypeEnum { get; set; }

        public float CollectHz { get; set; }

        //回退数据
        private byte[] _backUpData = null;
        /// <summary>
        /// Replaced by the software-space read in PrepareData; byte 450 of it decides which bits go
        /// into the correction switch.
        /// </summary>
        private byte[] _softwareData = new byte[512];
        /// <summary>
        /// Shared result object. Collection fills its LEDColorGamnut points and UpLoadClolorGamut
        /// derives TargetColorGamnut from them. The worker task hands it to the completion callback
        /// whether or not the run succeeded.
        /// </summary>
        public LEDColorGamutInfo _colorGamutInfo = new LEDColorGamutInfo();

        /// <summary>
        /// Step total returned by InitCollect and used as the full-scale progress value.
        /// </summary>
        private int _totalCollectTime = 5;

        /// <summary>
        /// Correction-switch bytes read in PrepareData and written back by RestoreData; on the V4
        /// protocol they are also the starting bytes of the switch value sent for measurement.
        /// </summary>
        private byte[] _correctionData = new byte[2];

        public ColorGamutCollect()
        {
            Index = 3;
            ProcessTypeEnum = ProcessType.ColorGamut;
        }

        /// <summary>
        /// Ignores its arguments and does not touch the card; it always reports success together
        /// with the step total of 5.
        /// </summary>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            IsInit = true;
            return new Tuple<bool, int>(true, _totalCollectTime);
        }

        //collectable 采集主体
        //action 采集执行结束 object表示采集的结果 string表示采集成功、失败
        //isAutoCollect 是否为触发，true表示自动采集 false表示手动采集
        //pars预留参数
        public void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true,params object[] pars)
        {
            _collectResult = action;
            var res = false;
            // The whole sequence runs on a pool task, so this method returns at once and the
            // outcome arrives only through action, CollectState and CollectProgress.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Manual mode skips the light-gun measurement: it prepares, restores at once,
                    // and uploads coefficients computed from whatever points _colorGamutInfo
                    // already holds.
                    if (!isAutoCollect)
                    {
                        var o = PrepareData();
                        if (!o)
                        {
                            LogHelper.WriteLog(new MsgInfo {Content = $"StartCollectAsync >> 准备数据失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error});
                            res = false;
                            CollectState = CollectStateEnum.Failed;
                        }
                        else
                        {
                            // Restoring before the upload takes the card out of self-test and puts
                            // brightness and switches back before any coefficients are sent.
                            RestoreData();
                            res = UpLoadClolorGamut();
                            CollectState = res ? CollectStateEnum.Successed : CollectStateEnum.Failed;
                        }
                    }
                    else
                    {
                        var o = PrepareData();
                        if (!o)
                        {
                            LogHelper.WriteLog(new MsgInfo {Content = $"StartCollectAsync >> 准备数据失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error});
                            res = false;
                            CollectState = CollectStateEnum.Failed;
                        }
                        else
                        {
                            // Auto mode measures first and then restores card settings whether the
                            // measurement succeeded or not; the upload runs only after a
                            // successful measurement.
                            var b = Collection();
                            RestoreData();
                            if (b)
                            {
                                var p = UpLoadClolorGamut();
                                if (!p)
                                {
                                    res = false;
                                    LogHelper.WriteLog(new MsgInfo { Content = $"StartCollectAsync >> 色域系数上传失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                                    CollectState = CollectStateEnum.Failed;
                                }
                                else
                                {
                                    res = true;
                                    CollectState = CollectStateEnum.Successed;
                                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("色彩管理数据上传完成！", "img_UploadColorDataComp") });
                                }
                            }
                            else
                            {
                                res = false;
                                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("色域采集失败！", "img_GamautCollectFailed") });
                                LogHelper.WriteLog(new MsgInfo { Content = $"StartCollectAsync >> 色域采集失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                                CollectState = CollectStateEnum.Failed;
                            }
                            // A Stop that arrived during the run overrides the outcome: settings
                            // are restored a second time and the state becomes Failed even if the
                            // upload reported success.
                            if (CollectStatus == CollectStatus.Stop)
                            {
                                RestoreData();
                                CollectState = CollectStateEnum.Failed;
                                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime});
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any stage is logged with its stack trace and marks the run
                    // Failed; the callback below still runs.
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError")});
                    CollectState = CollectStateEnum.Failed;
                    LogHelper.WriteLog(new MsgInfo { Content = "采集出现异常被捕获：" + ex.StackTrace, FileNamePath = PathEnum.DefaultPath });
                }
                // Reached once per run on the worker thread, after success, failure or exception,
                // and always passes _colorGamutInfo as the result object.
                action?.Invoke(this, _colorGamutInfo, "采集");
            });
        }
        /// <summary>
        /// 继续采集
        /// </summary>
        /// <returns></returns>
        public bool ContinuedCollect()
        {
            // Ends a wait in CheckCollectStatus and also satisfies the not-Stop check that
            // PrepareData requires.
            CollectStatus = CollectStatus.Continued;
            return true;
        }
        /// <summary>
        /// 暂停采集
        /// </summary>
        /// <returns></returns>
        public bool PauseCollect()
        {
            // Stages block in CheckCollectStatus at their next entry until the status changes; a
            // stage already past that check is not interrupted.
            CollectStatus = CollectStatus.Pause;
            return true;
        }
        public bool StopCollect()
        {
            // RestoreData runs here on the caller's thread while the worker task may still be
            // running; the task sees Stop at its next stage entry.
            CollectStatus = CollectStatus.Stop;
            RestoreData();
            return true;
        }
        ///<summary>
        ///准备数据
        ///</summary>
        ///<returns></returns> 
        private bool PrepareData()
        {
            // Only a command object that implements ILingtGunable is checked; if the command is of
            // another type or null, the pattern does not match and preparation continues.
            if (LightGunCommon.Instance.LightGunCommand is ILingtGunable lightObj && !lightObj.IsConnected)
            {
                return false;
            }
            if (CollectStatus == CollectStatus.Stop)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime});
                return false;
            }
            // Blocks while paused; it returns on Stop, Continued or Start, and the selected-card
            // check follows without another Stop check.
            CheckCollectStatus();
            if (SelectedEquipmentManager.Instance.SelectedEquipmentList == null || !(SelectedEquipmentManager.Instance.SelectedEquipmentList.Count > 0))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("选中的接收卡为空！", "img_card_is_empty") });
                return false;
            }

            // The backup comes from the first selected card only, while the settings writes below
            // are not given a card.
            Tuple<bool, byte[]> res = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 0x200);
            //收取原有参数值
            if (res == null || !res.Item1)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("获取接收卡性能参数失败！", "img_Failed_obtain_performance_param") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 获取接收卡性能参数失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            // All three reads happen before any write, so a failure return up to the brightness
            // step leaves the card unchanged.
            _backUpData = res.Item2;

            res = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (res == null || !res.Item1)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("获取接收卡软件空间数据失败！", "img_Failed_obtain_spatial_data") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 获取接收卡软件空间数据失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            _softwareData = res.Item2;

            res = ImageQualityCommon.Instance.ImageQualityCommand.GetCorrectionSwitch(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (res == null || !res.Item1)
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 获取接收卡校正开关状态参数失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            _correctionData = res.Item2;

            //设置亮度RGB亮度和校正开关
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetGlobalBrightness(4095))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("设置全局亮度为最大值失败！", "img_SetMaxBrightFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 设置全局亮度失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }

            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(new Tuple<uint, uint, uint>(4095, 4095, 4095)))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("设置RGB亮度为最大值失败！", "img_SetMaxRGBBrightFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 设置RGB亮度失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }

            // Color adjustment is switched off with 0x00 before the measurement.
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetColorAdjustEnable(0x00))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("设置色彩管理开关失败！", "img_SetColorSwitchFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 设置色彩管理开关失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            byte[] correctSwitch = new byte[1] { 0x01 };

            // Bit 0x01 is always set, and bit 0x10 is added when forced or when software byte 450
            // lies in 2..8. Example: byte 450 = 5 gives 0x11, while byte 450 = 1 or 9 leaves 0x01.
            if (ConstValue.Instance.IsForceAdjust || (_softwareData[450] >= 2 && _softwareData[450] <= 0x08))
            {
                var b = (byte)(correctSwitch[0] | 0x10);
                correctSwitch[0] = b;
                // On the V4 protocol the one-byte value is replaced by a two-byte copy of the
                // backed-up switch, or two zero bytes when the backup is not two bytes long. Bits
                // 0x01 and 0x10 then survive only if the backup had them, and 0x20 is added for
                // byte 450 in 3..8. Example: backup {0x01, 0x00} with byte 450 = 5 gives {0x21,
                // 0x00}; with byte 450 = 2 it stays {0x01, 0x00}.
                if (SendScanBoardParameters.Instance.Param is ProtocolLibV4Command)
                {
                    correctSwitch = new byte[2];
                    if (_correctionData?.Length == 2)
                    {
                        Array.Copy(_correctionData, correctSwitch, 2);
                    }

                    byte correctMemberSwitch = 0x00;
                    if (ConstValue.Instance.IsForceAdjust || (_softwareData[450] == 0x03 || _softwareData[450] == 0x04 || _softwareData[450] == 0x05 || _softwareData[450] == 0x06 || _softwareData[450] == 0x07 || _softwareData[450] == 0x08))
                    {
                        correctMemberSwitch = 0x20;
                    }
                    correctSwitch[0] = (byte)(correctSwitch[0] | correctMemberSwitch);
                }
            }

            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(correctSwitch))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("设置校正开关失败！", "img_SetCorrSwitchFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"PrepareData >> 设置校正开关失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }

            // When parameter byte 412 is not 5, gray depth is set from byte 473 with its top bit
            // cleared, so 0x8C becomes 0x0C; the call's status is not checked. RestoreData later
            // writes byte 37 instead.
            if (_backUpData[412] != 5)
            {
                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth((byte)(_backUpData[473] & 0x7F));
            }

            // Sent only when a receiver card instance exists, its temperature calibration
            // succeeded and the connection mode is one of the two optocoupler modes; RestoreData
            // sends the same packet with 0x51 replaced by 0x50 under the same condition.
            if (CommonConstValue.Instance.ReceiverCardInstance != null && CommonConstValue.Instance.ReceiverCardInstance.TemperatureCalibrationInfoNew.CalcSuccess && (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.OptocoulerAndIPCombineMode || SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.OptocoulerMode))
            {
                var accessorToSend = SendScanBoardParameters.Instance.Accessor;
                PackageRequestV3 packageRequest = new PackageRequestV3();
                packageRequest.ScanboardAddr = 0x20001F9;
                packageRequest.DataThree = new byte[] { 0x51 };
                accessorToSend.SendData(packageRequest);
            }

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_totalCollectTime * 0.2f), ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("准备数据完成！", "img_PrepareDataComp") });
            return true;
        }
        ///<summary>
        ///采集色域
        ///</summary>
        ///<returns></returns>    
        private bool Collection()
        {
            // Same gun and Stop checks as PrepareData, except that a Stop here restores settings
            // before returning.
            if (LightGunCommon.Instance.LightGunCommand is ILingtGunable lightObj && !lightObj.IsConnected)
            {
                return false;
            }
            if (CollectStatus == CollectStatus.Stop)
            {
                RestoreData();
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime });
                return false;
            }
            CheckCollectStatus();
            // Self-test mode 11 is entered before any color frame, and its status is not checked;
            // RestoreData leaves it by setting mode 0.
            ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(11);

            Thread.Sleep(ImageQualityConstConfigValue.Instance.ColorGamutCollectThreadTime);
            Tuple<double, double, double> tempResult;
            // Colors are measured in red, green, blue, white order, and the first failure returns
            // false, leaving earlier points already written to _colorGamutInfo. Each point takes
            // X, Y and Lum from the gun's three tuple items in that order.
            if (CollectSelectColor(LEDColorType.Red, out tempResult))
            {
                _colorGamutInfo.LEDColorGamnut.RedPoint = new OneColorPoint()
                {
                    X = tempResult.Item1,
                    Y = tempResult.Item2,
                    Lum = tempResult.Item3
                };
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("打红色底图失败！", "img_SetRedImgFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"Collection >> 打红色底图失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            if (CollectSelectColor(LEDColorType.Green, out tempResult))
            {
                _colorGamutInfo.LEDColorGamnut.GreenPoint = new OneColorPoint()
                {
                    X = tempResult.Item1,
                    Y = tempResult.Item2,
                    Lum = tempResult.Item3
                };
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("打绿色底图失败！", "img_SetGreenImgFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"Collection >> 打绿色底图失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
            if (CollectSelectColor(LEDColorType.Blue, out tempResult))
            {
                _colorGamutInfo.LEDColorGamnut.BluePoint = new OneColorPoint()
                {
                    X = tempResult.Item1,
                    Y = tempResult.Item2,
                    Lum = tempResult.Item3
                };
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("打蓝色底图失败！", "img_SetBlueImgFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"Collection >> 打蓝色底图失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }

            if (CollectSelectColor(LEDColorType.White, out tempResult))
            {
                _colorGamutInfo.LEDColorGamnut.WhitePoint = new OneColorPoint()
                {
                    X = tempResult.Item1,
                    Y = tempResult.Item2,
                    Lum = tempResult.Item3
                };
            }
            else
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("打白色底图失败！", "img_SetWhiteImgFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"Collection >> 打白色底图失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_totalCollectTime * 0.4f), ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("采集数据完成！", "img_CatchDataComp") });
            return true;
        }

        ///<summary>
        ///恢复数据到自测试之前
        ///</summary>
        ///<returns></returns> 
        private bool RestoreData()
        {
            // Self-test is left first and unconditionally, even when no backup exists. Later write
            // failures are only logged and do not stop the remaining writes, so the method returns
            // true whenever the backup is valid.
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetSelfTestMode(0))
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"RestoreData >> 退出自测试画面失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
            }

            // Before PrepareData has stored a backup, or when the stored one is shorter than 512
            // bytes, this reports full progress and returns false, skipping the brightness,
            // correction-switch and gray-depth restore.
            if (_backUpData == null || _backUpData.Length < 512)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime });
                return false;
            }

            // Brightness is rebuilt from a high byte at index 1 and a low byte at 486, then
            // shifted right by 4. Example: 0xFF and 0xF0 give 0xFFF0 >> 4 = 0xFFF = 4095.
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetGlobalBrightness((uint)((_backUpData[1] << 8 | _backUpData[486]) >> 4)))
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"RestoreData >> 恢复全局亮度失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
            }

            // Red, green and blue use high bytes 2, 3, 4 and low bytes 483, 484, 485, with the
            // same shift by 4.
            Tuple<uint, uint, uint> rgb = new Tuple<uint, uint, uint>((uint)((_backUpData[2] << 8 | _backUpData[483]) >> 4), (uint)((_backUpData[3] << 8 | _backUpData[484]) >> 4), (uint)((_backUpData[4] << 8 | _backUpData[485]) >> 4));
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(rgb))
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"RestoreData >> 恢复RGB亮度失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
            }


            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetCorrectionSwitch(_correctionData))
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"RestoreData >> 恢复校正开关状态失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
            }

            // Gray depth is restored from byte 37, not from the byte 473 used in PrepareData, and
            // the call's status is not checked.
            ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(_backUpData[37]);

            if (CommonConstValue.Instance.ReceiverCardInstance != null && CommonConstValue.Instance.ReceiverCardInstance.TemperatureCalibrationInfoNew.CalcSuccess && (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.OptocoulerAndIPCombineMode || SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.OptocoulerMode))
            {
                var accessorToSend = SendScanBoardParameters.Instance.Accessor;
                PackageRequestV3 packageRequest = new PackageRequestV3();
                packageRequest.ScanboardAddr = 0x20001F9;
                packageRequest.DataThree = new byte[] { 0x50 };
                accessorToSend.SendData(packageRequest);
            }

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_totalCollectTime * 0.6f), ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("恢复数据完成！", "img_RecoverSuccess") });
            return true;
        }

        /// <summary>
        /// 上传色彩管理数据
        /// </summary>
        /// <returns></returns>
        private bool UpLoadClolorGamut()
        {
            // Same gun, Stop and pause checks as the other stages, and a Stop here restores
            // settings before returning.
            if (LightGunCommon.Instance.LightGunCommand is ILingtGunable lightObj && !lightObj.IsConnected)
            {
                return false;
            }
            if (CollectStatus == CollectStatus.Stop)
            {
                RestoreData();
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime });
                return false;
            }
            CheckCollectStatus();
            // Both TargetColorGamnut and LEDColorGamnut must be non-null to proceed, even though
            // TargetColorGamnut is replaced below.
            if (_colorGamutInfo == null || _colorGamutInfo.TargetColorGamnut == null || _colorGamutInfo.LEDColorGamnut == null)
            {
                return false;
            }

            Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);//发指令时，线程等待数据时间
            // The coefficient upload depends on this read: if it fails or returns no bytes, that
            // block is skipped without error and the method goes on to the matrix step.
            Tuple<bool, byte[]> response = ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            if (response != null && response.Item1 && response.Item2 != null && response.Item2.Length > 0)
            {
                // The target becomes a clone of the measured gamut with its name cleared, so
                // measurement and target hold the same points when the coefficients are computed.
                _colorGamutInfo.TargetColorGamnut = _colorGamutInfo.LEDColorGamnut.Clone();
                if (_colorGamutInfo.TargetColorGamnut != null)
                {
                    _colorGamutInfo.TargetColorGamnut.Name = "";
                }

                // byte 报文蓝绿红三基色发送顺序
                var colorGamutCoefficientArray = Helper.Instance.GetColorGamutCoefficient(_colorGamutInfo.LEDColorGamnut, _colorGamutInfo.TargetColorGamnut, true, response.Item2[0x01] == 0x05, response.Item2[0x02] == 0x05, ON_OFF_State.Instance.ColorIndex >= 10);

                // The helper's flags come from bytes 1 and 2 of the coefficient read, each
                // compared with 0x05, and from ColorIndex ≥ 10; a null or empty array fails the
                // upload.
                if (colorGamutCoefficientArray == null || colorGamutCoefficientArray.Length == 0)
                {
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("获取软件空间色彩管理数据失败!", "img_GetSpaceColorDataFailed") });
                    LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 获取的色域系数为空！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                    return false;
                }
                LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 获取的色域系数:{string.Join(", ", colorGamutCoefficientArray)}", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorGamutCoefficient(colorGamutCoefficientArray))
                {
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传软件空间色域系数失败!", "img_uploadSpaceColorDataFailed") });
                    LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 上传软件空间色域系数失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                    return false;
                }
            }

            // The matrix is computed from the whole _colorGamutInfo; a null result or null matrix
            // ends the method with false, and otherwise the matrix and the white-point factor in
            // Item2 are written to the log.
            Tuple<short[], double> colorManagerMatrixCoef = ColorManagerCoefConvert.GetICCMatrixCoef(_colorGamutInfo);
            if (colorManagerMatrixCoef == null || colorManagerMatrixCoef.Item1 == null)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("获取色彩管理矩阵系数失败!", "img_ObtColorDataFailed") });
                return false;
            }

            LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 色彩管理转换矩阵系数:{string.Join(", ", colorManagerMatrixCoef.Item1)}", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
            LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 色彩管理白点亮度衰减系数:{string.Join(", ", colorManagerMatrixCoef.Item2)}", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });

            // This call passes false and a new nine-element array, and its status alone decides
            // whether the method fails here.
            if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(false, new short[9]))
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传色彩管理矩阵系数失败！", "img_uploadcolorDataFailed") });
                LogHelper.WriteLog(new MsgInfo { Content = $"UpLoadClolorGamut >> 上传色彩调整数据失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }


            // Selects gamut index 0; the call's status is not checked, so success is reported
            // below regardless.
            ImageQualityCommon.Instance.ImageQualityCommand.SendColorGamutIndex(0);

            CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传色彩管理矩阵系数完成！", "img_UpClrDataSuccess") });
            return true;
        }

        private bool CollectSelectColor(LEDColorType colorType, out Tuple<double, double, double> result)
        {
            // Assigned first so that every early return hands back (0, 0, 0).
            result = new Tuple<double, double, double>(0, 0, 0);
            if (LightGunCommon.Instance.LightGunCommand is ILingtGunable lightObj && !lightObj.IsConnected)
            {
                return false;
            }
            if (CollectStatus == CollectStatus.Stop)
            {
                RestoreData();
                // The literal 5 equals the initial _totalCollectTime, so this reports full
                // progress.
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = 5});
                return false;
            }
            CheckCollectStatus();
            //向接收卡发图

            bool bFlag = false;
            int iTime = 0;
            // The frame is resent on each pass. The three-attempt limit applies whether or not the
            // read succeeds, and a matching 0xFF byte ends the loop early. White needs bytes
            // 371, 372 and 373 all at 0xFF.
            do
            {
                // A frame-send failure returns at once and is not counted as an attempt.
                if ((uint)PackageResult.Success != (uint)ImageQualityCommon.Instance.ImageQualityCommand.SetSpecifyColorFrame(colorType))
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"CollectSelectColor >> 给接收卡打图失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                    return false;
                }

                Tuple<bool, byte[]> response = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 0x200);

                if (response.Item1)
                {
                    if (colorType == LEDColorType.Red && response.Item2[371] == 0xFF)
                    {
                        break;
                    }
                    if (colorType == LEDColorType.Green && response.Item2[372] == 0xFF)
                    {
                        break;
                    }
                    if (colorType == LEDColorType.Blue && response.Item2[373] == 0xFF)
                    {
                        break;
                    }
                    if (colorType == LEDColorType.White && response.Item2[371] == 0xFF && response.Item2[372] == 0xFF &&
                        response.Item2[373] == 0xFF)
                    {
                        break;
                    }
                }

                ++iTime;

                // After the third unmatched pass the method logs the three bytes if the read
                // worked, or a read failure otherwise. Example: red reading 0x00 three times
                // returns false on the third pass, without the final sleep.
                if (!bFlag && iTime >= 3 && response.Item1)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = string.Format("超过3次获取{0}色域值异常，获取值：{1},{2},{3}", colorType, response.Item2[371], response.Item2[372], response.Item2[373]), FileNamePath = PathEnum.DefaultPath });
                    return false;
                }

                if (!bFlag && iTime >= 3 && !response.Item1)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"CollectSelectColor >> 获取接收卡性能参数失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                    return false;
                }

                Thread.Sleep(ImageQualityConstConfigValue.Instance.InstructThreadTime);//发指令时，线程等待数据时间
            }
            while (!bFlag);

            // The gun is read only after LightGunThreadTime, and its tuple goes straight into
            // result.
            Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);//读取光枪回复数据时间
            if (LightGunCommon.Instance.LightGunCommand.Read(out result))
            {
                return true;
            }
            else
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"CollectSelectColor >> 读取光枪数据失败！", FileNamePath = PathEnum.DefaultPath, ErrLevel = ErrLevel.Error });
                return false;
            }
        }

        /// <summary>
        /// 检测继续采集状态
        /// </summary>
        private void CheckCollectStatus()
        {
            // Polls every 200 ms; it returns on Stop, Continued or Start and keeps waiting, with
            // no timeout, for any other value such as Pause.
            while (true)
            {
                if (CollectStatus == CollectStatus.Stop || CollectStatus == CollectStatus.Continued || CollectStatus == CollectStatus.Start)
                {
                    break;
                }
                ThreadUtils.Delay(200);
            }
        }
    }
}
