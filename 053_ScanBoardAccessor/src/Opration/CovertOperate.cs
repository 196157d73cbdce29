/*
 * Maps cabinet settings among three forms: the ReceiverCard's cabinet construction data, an
 * NcPSoftSpaceMode object, and a 512-byte NCP software space block. UpdateCardSoft fills the mode
 * from the card, and ConvertSpacetoData then lays that mode out byte by byte, so the first should
 * run before the second when the block must reflect current card settings. ConvertDataToNcpSpace
 * parses a block into a new mode, and UpdateSoftWareInfoToCard copies a mode back into the card.
 * Both directions share one layout: 16-bit values low byte first, physical sizes scaled to
 * integers, most feature switches stored as 0x05 or 0x00, and signed temperatures as a magnitude
 * with bit 7 marking negative. The small Get... methods slice fixed regions or single bytes out of
 * a block already read.
 */
using System;
using System.Linq;
using System.Text;
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.Log;
using Common.Params;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.CabinetPropertySet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.ScanBoard.Mode;
using Nova.SampleFrameWork.Utilities.Converter;
using Nova.SampleFrameWork.Utilities.NcfPackageUtils;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using Nova.SILayer.CommunicationProtocol;
using Nova.DMLayer.Object;

namespace ScanBoardAccessor.Opration
{
   /// <summary>
   /// Static helpers with no fields of their own. The only shared state they touch is the mode
   /// object hung on a ReceiverCard and the ConstValue, CommonConstValue and ConstFunctionList
   /// singletons read while packing.
   /// </summary>
   public class CovertOperate
    {
        /// <summary>
        /// Builds a fresh zeroed 512-byte block from mode, and any offset not assigned below stays
        /// 0. isSend only affects byte 8, which is 0 when isSend is true and the cabinet is not
        /// irregular, and 5 otherwise. Any exception is logged and the partly filled block is
        /// returned instead of thrown, so callers cannot tell a failed pack from a complete one by
        /// the result.
        /// </summary>
        public static byte[] ConvertSpacetoData(NcPSoftSpaceMode mode, bool isSend = true)
        {
            byte[] Moddata = new byte[512];
            try
            {
                // The chained assignment also writes 0x5a into mode.NCPValidTag, so packing marks
                // the mode object itself valid as a side effect.
                Moddata[0] = mode.NCPValidTag = 0x5a;
                Moddata[1] = mode.NCPSoftSpaceVerision;
                Moddata[2] = mode.NcpMajorVerSion;
                Moddata[3] = mode.NcpMinorVerSion;
                Moddata[4] = mode.NcpReviseVerSion;
                Moddata[5] = mode.NcpModifiedVerSion;
                Moddata[6] = mode.NCPStatus;
                Moddata[7] = mode.NcpLastVersion;


                Moddata[8] = (byte) ((isSend && !ConstValue.Instance.IsIrRegularCabinet) ? 0 : 5);


                // Only the low 8 bits of the solution type id survive the cast.
                Moddata[9] = (byte) mode.CabinetSolutionTypeId;

                //厂家
                SetData(Moddata, mode.ManufactureName, 160, 32, false);
                // Unlike the other strings, the cabinet name is UTF-8 encoded. Truncation counts
                // bytes, so a multi-byte character can be split at the 32-byte limit. A null name
                // makes GetBytes throw, which lands in the catch below and leaves every later
                // offset zero.
                SetData(Moddata, mode.CabinetName, 192, 32, true);
                // Each 16-bit value is stored low byte first, the order ConvertDataToNcpSpace
                // reads back. For example, a weight of 2550 becomes 0xF6 at 224 and 0x09 at 225.
                // The values are the scaled integers produced by UpdateCardSoft.
                Moddata[224] = (byte) mode.CabinetWeight;
                Moddata[225] = (byte) (mode.CabinetWeight >> 8);
                Moddata[226] = (byte) mode.CabinetSpacing;
                Moddata[227] = (byte) (mode.CabinetSpacing >> 8);
                Moddata[228] = (byte) mode.CabinetWidth;
                Moddata[229] = (byte) (mode.CabinetWidth >> 8);
                Moddata[230] = (byte) mode.CabinetHigh;
                Moddata[231] = (byte) (mode.CabinetHigh >> 8);
                Moddata[232] = (byte) mode.CabinetPower;
                Moddata[233] = (byte) (mode.CabinetPower >> 8);
                // The three chip name fields are 16-byte ASCII slots at 234, 288 and 304. An empty
                // or null name leaves its slot zeroed.
                SetData(Moddata, mode.ReceiveCardName, 234, 16, false);
                SetData(Moddata, mode.DriverICName, 288, 16, false);
                SetData(Moddata, mode.DecodeICName, 304, 16, false);
                Moddata[320] = mode.DisplayLatency;
                // VsFreMax was scaled by 100 in UpdateCardSoft, so 60 becomes 6000, stored as 0x70
                // then 0x17.
                Moddata[321] = (byte) mode.VsFreMax;
                Moddata[322] = (byte) (mode.VsFreMax >> 8);
                // PowerApplyNum and CabinetFan each pack an enable flag in bit 7 over a count in
                // bits 0 to 6, as built in UpdateCardSoft.
                Moddata[323] = mode.PowerApplyNum;
                Moddata[324] = mode.CabinetFan;
                Moddata[325] = mode.DotDetectMode;
                Moddata[331] = mode.CabinetLCDSupport;
                Moddata[332] = mode.SmartLedTemperatureSupport;
                Moddata[333] = mode.SmartLedtVoltageSupport;
                Moddata[334] = mode.TempCalibrationSupport;
                Moddata[335] = mode.DetectPointSupport;
                Moddata[337] = mode.VirtualMode;
                Moddata[338] = mode.VirtualType;
                Moddata[340] = mode.ScanCount;
                // The module threshold block comes from the shared receiver card instance, not
                // from mode.
                var TempModuleThreadsholdInfo = CommonConstValue.Instance.ReceiverCardInstance.ControlParam
                    .ModuleThreshodeConfig;
                if (TempModuleThreadsholdInfo != null)
                {
                    Moddata[342] = 0x5;
                    // Voltages are scaled by 10 and cast to a byte, so 4.5 becomes 45. Only values
                    // up to 25.5 fit.
                    Moddata[343] = (byte) (TempModuleThreadsholdInfo.VoltageFaultMinVal * 10);
                    Moddata[344] = (byte) (TempModuleThreadsholdInfo.VoltageFaultMaxVal * 10);

                    // Same sign-magnitude encoding as GetDataBy8bitPosAndNeg: -10 becomes 10 + 128
                    // = 138 (0x8A), while 40 stays 40.
                    Moddata[345] = (byte)(TempModuleThreadsholdInfo.TempFaultMinVal < 0 ? 0 - TempModuleThreadsholdInfo.TempFaultMinVal + 128 : TempModuleThreadsholdInfo.TempFaultMinVal);
                    Moddata[346] = (byte)(TempModuleThreadsholdInfo.TempFaultMaxVal < 0 ? 0 - TempModuleThreadsholdInfo.TempFaultMaxVal + 128 : TempModuleThreadsholdInfo.TempFaultMaxVal);
                    Moddata[347] = (byte)(TempModuleThreadsholdInfo.TempWarnMinVal < 0 ? 0 - TempModuleThreadsholdInfo.TempWarnMinVal + 128 : TempModuleThreadsholdInfo.TempWarnMinVal);
                    Moddata[348] = (byte)(TempModuleThreadsholdInfo.TempWarnMaxVal < 0 ? 0 - TempModuleThreadsholdInfo.TempWarnMaxVal + 128 : TempModuleThreadsholdInfo.TempWarnMaxVal);
                }

                Moddata[387] = (byte)mode.ColorTmpSpeedEnable;//0不支持 5支持
                // The default of 6500 set by UpdateCardSoft is stored as 0x64 then 0x19.
                Moddata[448] = (byte)mode.ColorTemperature;
                Moddata[449] = (byte)(mode.ColorTemperature >> 8);
                // Fixed marker byte, which UTFData returns from a block that has been read.
                Moddata[458] = (byte)0x02;//by chipcommon
                
                // The last byte holds the 1-based mode id. CommonData and
                // GetCabnietdataTruncationData both read it back.
                Moddata[511] = mode.ModeID;
                // BitConverter yields host byte order, so on little-endian hosts the low byte
                // lands at 460 and 462, matching the manual shifts used elsewhere. Only the first
                // two bytes are kept.
                var brightness = BitConverter.GetBytes(mode.PeakBrightness);
                Moddata[460] = brightness[0];
                Moddata[461] = brightness[1];
                var brightness1 = BitConverter.GetBytes(mode.MaxBrightness);
                Moddata[462] = brightness1[0];
                Moddata[463] = brightness1[1];

                // Without new 22-bit support the pair is forced to 0x02, 0x00 regardless of the
                // mode's values. Get22bitNewInfo reads both bytes back.
                Moddata[465] = (byte)(ConstFunctionList.Instance.IsSupportNew22bit ? mode.Open22bitGrayCoefficient : 0x02);
                Moddata[466] = (byte)(ConstFunctionList.Instance.IsSupportNew22bit ? mode.Open22bitGrayNumber : 0x00);

                Moddata[467] = mode.GammaLumRatio;

                #region 新增智慧检控版本GUID
                // Bytes 271 and 481 use different true values: 0x05 for the GUID switch and 0x01
                // for the image quality flag.
                Moddata[271] =mode.GuidEnabled? (byte)0x05:(byte)0x00 ;
                Moddata[481] = mode.ImageQuality21NewEnable?(byte)0x01:(byte)0x0;
                if (mode.CabinetGUID!=null)
                {
                    // The copy length is the array's own length, with no cap. A 16-byte GUID fills
                    // 272 to 287, right before the driver IC name slot at 288, which was written
                    // earlier and would be overwritten by a longer array.
                    Buffer.BlockCopy(mode.CabinetGUID, 0, Moddata, 272, mode.CabinetGUID.Length);
                }
                #endregion

                #region V3.0NCP文件 软件设置 硬件添加内容
                // This overwrites byte 342, so the 0x5 written in the threshold block above does
                // not survive. The final value comes from mode and is 0x05 or 0x00 as set in
                // UpdateCardSoft.
                Moddata[342] = mode.IsSupportModuleThreshold;//是否支持模组分层设置
                 //风扇启动温度 和 风扇停止温度  两个字节，第一位表示正负，后面表示大小
                var fantemp1 = (byte)mode.FanStartTemperature;
                if (mode.FanStartTemperature < 0)//负温度
                {
                    fantemp1 |= 0x80;
                }

                Moddata[352] = fantemp1;
                var fantemp2 = (byte)mode.FanStopTemperature;
                if (mode.FanStopTemperature < 0)//负温度
                {
                    fantemp2 |= 0x80;
                }
                Moddata[353] = fantemp2;
                // Fan speed control is stored at 388, apart from the other fan bytes.
                // ConvertDataToNcpSpace treats any nonzero value there as enabled.
                Moddata[388] = (byte)(mode.CabinetFanSpeedEnabled ? 0x05 : 0x00);//是否开启调速
                //风扇转速异常/错误
                Moddata[354] = (byte)mode.CabinetFanAlarm;
                Moddata[355] = (byte)(mode.CabinetFanAlarm >> 8);
                Moddata[356] = (byte)mode.CabinetFanError;
                Moddata[357] = (byte)(mode.CabinetFanError >> 8);
                Moddata[358] = mode.IsSupportSmokeMonitor; //烟雾传感器支持情况
                Moddata[359] = mode.CabinetDoorMonitor;    //柜门传感支持情况
                //电压异常/电压错误
                Moddata[360] = (byte) (mode.CabinetVolltageAlarmMin * 10);
                Moddata[361] = (byte)(mode.CabinetVolltageAlarmMax * 10);
                //柜子温度异常/柜子温度错误
                Moddata[362] = mode.CabinetTemperatureAlarmMin;
                Moddata[363] = mode.CabinetTemperatureAlarmMax;
                Moddata[364] = mode.CabinetTemperatureErrorMin;
                Moddata[365] = mode.CabinetTemperatureErrorMax;
                //CabinetHumidityAlarm
                Moddata[366] = mode.CabinetHumidityAlarmMin;
                Moddata[367] = mode.CabinetHumidityAlarmMax;
                //接收卡温度异常/接收卡温度错误
                Moddata[368] = mode.RvCardTemperatureAlarmMin;
                Moddata[369] = mode.RvCardTemperatureAlarmMax;
                Moddata[370] = mode.RvCardTemperatureErrorMin;
                Moddata[371] = mode.RvCardTemperatureErrorMax;

                Moddata[372] = mode.IsSupportVolDetection;//欠压监测支持情况
                Moddata[373] = mode.IsCabineTemperatureMonitor; //柜子温度监测
                Moddata[374] = mode.IsCabineHumidityMonitor;//柜子湿度监控
                Moddata[375] = mode.IsRvCardTemperatureMonitor;//接收卡温度监控
                Moddata[376] = mode.IsModuleCableMonitor;//模组线监控支持情况

                Moddata[377] = mode.IsRvCardPhyTemperatureMonitor;
                Moddata[378] = mode.RvCardPhyTemperatureAlarmMin;
                Moddata[379] = mode.RvCardPhyTemperatureAlarmMax;
                Moddata[380] = mode.RvCardPhyTemperatureErrorMin;
                Moddata[381] = mode.RvCardPhyTemperatureErrorMax;
                // The physical temperature switch is always 0x05, whatever the mode holds. The
                // mode's own physical monitor flag goes to 377.
                Moddata[382] = 0x05;//接收卡物理温度监控开关

                // Packs the R, G, B and decode A to D readback checks into bit flags, leaving bit
                // 3 clear. With R, G and decode A set, the byte is 1 + 2 + 16 = 0x13.
                // ConvertDataToNcpSpace reads the same bit positions.
                Moddata[383] = (byte) (((mode.IsCheckDataR ? 0x01 : 0x00) << 0) +
                                       ((mode.IsCheckDataG ? 0x01 : 0x00) << 1) +
                                       ((mode.IsCheckDataB ? 0x01 : 0x00) << 2) +

                                       ((mode.IsCheckDecodeA ? 0x01 : 0x00) << 4) +
                                       ((mode.IsCheckDecodeB ? 0x01 : 0x00) << 5) +
                                       ((mode.IsCheckDecodeC ? 0x01 : 0x00) << 6) +
                                       ((mode.IsCheckDecodeD ? 0x01 : 0x00) << 7));

                // Only bits 0 to 4 are used in this second flag byte, in the order E, LAT, OE,
                // Dclk, CTRL.
                Moddata[384] = (byte) (((mode.IsCheckDecodeE ? 0x01 : 0x00) << 0) +
                                       ((mode.IsCheckDecodeLAT ? 0x01 : 0x00) << 1) +
                                       ((mode.IsCheckDecodeOE ? 0x01 : 0x00) << 2) +
                                       ((mode.IsCheckDecodeDclk ? 0x01 : 0x00) << 3) +
                                       ((mode.IsCheckDecodeCTRL ? 0x01 : 0x00) << 4));
                #endregion

                return Moddata;
            }
            catch (Exception e)
            {
                // Logging replaces rethrowing, so the returned block holds everything written
                // before the failure and zeros after it.
                LogHelper.WriteLog(new MsgInfo() { Caption = "", Content = e.ToString() });
                return Moddata;
            }
        }


        /// <summary>
        /// 获得的NCP数据为520个字节，屏参+touch设置数据：450，后面剩余数据70字节为ScanBrd读写buffer
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetCabnietData(byte[] data)
        {
            // Array.Copy throws if data is shorter than 450 bytes, and a longer input is simply
            // cut.
            var _data = new byte[450];//实际数据大小为450个byte
            Array.Copy(data, 0, _data, 0, _data.Length);
            return _data;
        }

        public static byte[] GetCabnietdataTruncationData(byte[] data)
        {
            // Copies the 121 bytes from 391 through 511, the tail of a 512-byte block. This covers
            // the color temperature, brightness, 22-bit and mode id bytes.
            var _data = new byte[121];
            Array.Copy(data, 391, _data, 0, _data.Length);
            return _data;
        }


        public static byte[] CommonData(byte[] data)
        {
            // Returns the mode id byte at offset 511 as a one-element array, so data must be at
            // least 512 bytes long.
            var _data = new byte[1];
            _data[0] = data[511];
            return _data;
        }

        public static byte[] UTFData(byte[] data)
        {
            var _data = new byte[1];
            // Offset 458 holds the fixed marker that ConvertSpacetoData writes.
            _data[0] = data[458];
            return _data;
        }

        /// <summary>
        /// 获取亮度数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBrightnessInfo(byte[] data)
        {
            // Result layout: bytes 0 and 1 hold peak brightness and bytes 2 and 3 hold max
            // brightness, each low byte first. Bytes 4 to 6 are left zero, and byte 7 is the gamma
            // luminance ratio byte.
            var _data = new byte[8];
            _data[0] = data[460];
            _data[1] = data[461];
            _data[2] = data[462];
            _data[3] = data[463];
            _data[7] = data[467];

            return _data;
        }

        /// <summary>
        /// 获取Gamma优化22bit新算法数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Get22bitNewInfo(byte[] data)
        {
            // Byte 0 is the smoothing coefficient and byte 1 the smoothing bit count, exactly as
            // stored.
            var _data = new byte[2];
            _data[0] = data[465];
            _data[1] = data[466];
            return _data;
        }

        /// <summary>
        /// NCP中的数据转为DM新标准下的屏体参数和扩展方程
        /// </summary>
        /// <param name="card"></param>
        public static void UpdateCardSoft(ReceiverCard card)
        {
            // The null-conditional chain lets a missing card, mode or property set end the method
            // before any field changes. Later steps overwrite the mode in place, and the mode is
            // the same object as card.NcpSpace.
            var mode = card?.NcpSpace;
            var mSet = card?.ConstData?.CabinetConstructionInfo?.PropertySet;
            var fSet = card?.ConstData?.CabinetConstructionInfo?.FilePropertySet;
            if (mode == null || mSet == null || fSet == null)
            {
                return;
            }

            mode.CabinetName = fSet.Name;
            // Sizes are scaled to integers: weight 25.5 becomes 2550 and height 500 becomes 5000.
            // A null weight, height, width or power ends up 0, because 0.0001 times 10 or 100
            // truncates to 0, but a null spacing becomes 1 (0.001 × 1000). Scaled values must stay
            // within 65535 to fit a ushort.
            mode.CabinetWeight = (ushort)((mSet.Weight ?? 0) * 100);
            mode.CabinetHigh = (ushort)((mSet.HeightPhysicalSize ?? 0.0001f) * 10);
            mode.CabinetWidth = (ushort)((mSet.WidthPhysicalSize ?? 0.0001f) * 10);
            mode.CabinetSpacing = (ushort)((mSet.PointSpacing ?? 0.001) * 1000);
            mode.CabinetPower = (ushort)((mSet.RatedPower ?? 0.0001) * 100);

            // An existing driver IC name is kept. Only an empty one is replaced by the chip type's
            // name.
            if (string.IsNullOrEmpty(mode.DriverICName))
            {
                mode.DriverICName = card.ConstData.CabinetConstructionInfo.ModuleDriverChipType.GetChipName();
            }

            mode.VsFreMax = (ushort)(card.ConstData.CabinetConstructionInfo.VsFreMax * 100);
            mode.DotDetectMode = (byte) 0;

            // A leading V or v is trimmed, and the rest is split on dots into major, minor, revise
            // and last numbers. At least four numeric parts are needed: fewer throw
            // IndexOutOfRangeException, and non-numeric parts throw FormatException. Without a
            // program, these fields keep their values.
            string[] versions = new string[4];
            if (card.Program != null)
            {
                versions = card.Program.Version.TrimStart('V', 'v').Split('.');
                mode.NcpMajorVerSion = (byte) Convert.ToInt32(versions[0]);
                mode.NcpMinorVerSion = (byte) Convert.ToInt32(versions[1]);
                mode.NcpReviseVerSion = (byte) Convert.ToInt32(versions[2]);
                mode.NcpLastVersion = (byte) Convert.ToInt32(versions[3]);
            }

            mode.NcpModifiedVerSion = (byte) Convert.ToInt32(fSet.AmendmentNum);
            mode.ManufactureName = fSet.Manufacturer;
            mode.CabinetLCDSupport = (byte) (mSet.FunctionFlagPropertySet.CabinetLCDSupport ? 5 : 0);
            mode.SmartLedTemperatureSupport = mSet.FunctionFlagPropertySet.ModuleTemperatureEnabled
                ? (byte) 0x05
                : (byte) 0x00;
            mode.SmartLedtVoltageSupport =
                mSet.FunctionFlagPropertySet.ModuleVoltageEnabled ? (byte) 0x05 : (byte) 0x00;
            if (mSet.FunctionFlagPropertySet.ScanCountEnable)
            {
                // Bit 7 flags the scan count as enabled and the low bits carry the count, so a
                // count of 16 becomes 0x90. Disabled stores 0.
                mode.ScanCount = (byte) (mSet.FunctionFlagPropertySet.ScanCountInfo | 0x80);
            }
            else
            {
                mode.ScanCount = 0x00;
            }

            // The ratio is scaled by 10, truncated, and then bit 7 is set: 2.2 gives 22 | 0x80 =
            // 0x96.
            mode.GammaLumRatio = (byte) (((int) (card.VarData.DisplayParam.GammaLumRatio * 10)) | 0x80);
            mode.TempCalibrationSupport = 0x00;
            // Calibration support becomes 0x05 when the older calibration data is non-empty or the
            // newer calibration calculated successfully. Otherwise it stays 0.
            if ((card.TempCalibrationInfo != null && card.TempCalibrationInfo.Data != null &&
                 card.TempCalibrationInfo.Data.Length > 0) ||
                (card.TemperatureCalibrationInfoNew != null && card.TemperatureCalibrationInfoNew.CalcSuccess))
            {
                mode.TempCalibrationSupport = 0x05;
            }

            // Set to 5 when any chip's image quality config enables color temperature speed-up.
            // Entries of other types are skipped by OfType, and an empty chip list gives 0.
            if (card.ChipListImageQuality?.Values.Any() == true)
            {
                card.NcpSpace.ColorTmpSpeedEnable = (byte) (card.ChipListImageQuality.Values.OfType<ImageEngineCollectInfo>()
                        .Select(x => x).Any(x => x.ImageQualityConfig?.IsColorTemperatureSpeedUp ?? false)
                    ? 5
                    : 0);
            }
            else
            {
                card.NcpSpace.ColorTmpSpeedEnable = 0x00;
            }

            // Color temperature is reset to 6500 on every call, so this path always packs 6500.
            mode.ColorTemperature = (ushort)6500;

            mode.CabinetGUID = card.CabinetConfigGuid;

            if (card.DetectPointConfig != null && card.DetectPointConfig.IsOpenDetectPoint)
            {
                // Bit 7 marks detect points as open and the low bits hold the type.
                // UpdateSoftWareInfoToCard maps low values 0 to 3 back to the four types.
                mode.DetectPointSupport = (byte) (0x80 | (int) card.DetectPointConfig.DetectPointType);
            }
            else
            {
                mode.DetectPointSupport = 0x00;
            }

            // Only the first module's settings are used, and only when it is in virtual mode with
            // an RGB setting present. Otherwise both virtual fields keep their values.
            var mInfo = card?.ConstData?.CabinetConstructionInfo?.ModuleInfos?
                .ElementAtOrDefault(0);
            if (mInfo?.IsVirtualMode == true && mInfo.VirtualModeRGB != null)
            {
                mode.VirtualMode = (byte) mInfo.VirtualMode;
                mode.VirtualType = ConvertsUtils.ConvertRGBV(mInfo.VirtualMode, mInfo.IndexVirtualColor, mInfo.VirtualModeRGB);
            }

            // The stored id is 1-based, so selected index 0 is written as 1.
            mode.ModeID =(byte)(card.SelectChipModelIndex + 1);

            //根据当前选择的刷新率  找到采集图像给模组文件赋值           1-5-13亮度最大值   2-3-4-5置0  

            var allanImageQuality = ImageQuiltyHelper.GetConfigByJson(card);
            // Keys are matched against the selected mode name by reflecting on a ModeName
            // property. Keys without that property yield null and drop out. card.Modes must
            // contain SelectChipModelIndex.
            var imageEngineCollectInfos = allanImageQuality
                .Where(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() ==
                            card.Modes[card.SelectChipModelIndex]);
            if (imageEngineCollectInfos != null)
            {
                // A 160 Hz capture is preferred; failing that, the entry with the lowest CollectHz
                // is used. An empty set gives a default pair whose null Value skips the brightness
                // update.
                var imageQuality = imageEngineCollectInfos.FirstOrDefault(x => x.Key.CollectHz == 160);
                if (imageQuality.Value == null)
                {
                    imageQuality = imageEngineCollectInfos.OrderBy(x => x.Key.CollectHz).FirstOrDefault();
                }

                var ledInfo = imageQuality.Value;

                if (ledInfo != null && ledInfo != null &&
                    ledInfo.LEDBrightInfo != null)
                {
                    mode.MaxBrightness = (ushort) (ledInfo?.LEDBrightInfo?.MaxBrightness ?? 0);
                    mode.PeakBrightness = (ushort) (ledInfo?.LEDBrightInfo?.PeakBrightness ?? 0);
                }
            }


            // A missing flag set returns here, leaving the fan, power and monitoring fields as
            // they were.
            var cabinetInfo = mSet.FunctionFlagPropertySet;
            if (cabinetInfo == null)
            {
                return;
            }

            //风扇个数
            uint fanNum = (uint) Math.Max(0, cabinetInfo.QuantityOfCabinetFans);
            // The count is clamped to 0 to 127, and the 7,7 range carries the enable flag. So 4
            // enabled fans give 0x84, and 200 fans are stored as a count of 127.
            fanNum = (uint) Math.Min(127, fanNum);
            fanNum = fanNum.SetBitsValue(7, 7,
                (uint) (cabinetInfo.QuantityOfCabinetFansEnabled ? 1 : 0));
            mode.CabinetFan = (byte) fanNum;
            // Fan temperatures stay floats here. ConvertSpacetoData turns them into bytes with
            // their own sign bit.
            mode.FanStartTemperature = cabinetInfo.StartFan;
            mode.FanStopTemperature = cabinetInfo.StopFan;
            mode.CabinetFanSpeedEnabled = cabinetInfo.CabinetFanSpeedEnabled;
            mode.CabinetFanAlarm = cabinetInfo.CabinetFanAlarm;
            mode.CabinetFanError = cabinetInfo.CabinetFanError;
            //电源个数
            uint powerNum = (uint) Math.Max(0, cabinetInfo.QuantityOfCabinetPower);
            // Same layout as the fan byte: a 7-bit count plus an enable bit.
            powerNum = (uint) Math.Min(127, powerNum);
            powerNum = powerNum.SetBitsValue(7, 7,
                (uint) (cabinetInfo.PowerEnabled ? 1 : 0));
            mode.PowerApplyNum = (byte) powerNum;
            mode.CabinetVolltageAlarmMin = cabinetInfo.CabinetVolltageAlarmMin;
            mode.CabinetVolltageAlarmMax = cabinetInfo.CabinetVolltageAlarmMax;
            mode.IsSupportVolDetection = cabinetInfo.IsSupportVolDetection ? (byte) 0x05 : (byte) 0x00;
            mode.IsCabineTemperatureMonitor = cabinetInfo.IsSupportCabinetTemperatureMonitoring ? (byte) 0x05 : (byte) 0x00;
            // Temperatures become sign-magnitude bytes here, so ConvertSpacetoData copies them
            // unchanged. For example, -20 becomes 148.
            mode.CabinetTemperatureAlarmMin = GetDataBy8bitPosAndNeg(cabinetInfo.CabinetTemperatureAlarmMin);
            mode.CabinetTemperatureAlarmMax = GetDataBy8bitPosAndNeg(cabinetInfo.CabinetTemperatureAlarmMax);
            mode.CabinetTemperatureErrorMin = GetDataBy8bitPosAndNeg(cabinetInfo.CabinetTemperatureErrorMin);
            mode.CabinetTemperatureErrorMax = GetDataBy8bitPosAndNeg(cabinetInfo.CabinetTemperatureErrorMax);
            mode.IsCabineHumidityMonitor = cabinetInfo.IsSupportCabinetHumidityMonitoring ? (byte) 0x05 : (byte) 0x00;
            mode.CabinetHumidityAlarmMin = cabinetInfo.CabinetHumidityAlarmMin;
            mode.CabinetHumidityAlarmMax = cabinetInfo.CabinetHumidityAlarmMax;
            //柜门支持情况
            uint door = (uint) Math.Max(0,
                cabinetInfo.CabinetDoorMonitor);
            // The door monitor count uses the same clamp and enable bit as fans and power.
            door = (uint) Math.Min(127, door);
            door = door.SetBitsValue(7, 7,
                (uint) (cabinetInfo.CabinetDoorEnabled ? 1 : 0));
            mode.CabinetDoorMonitor = (byte) door;
            mode.IsSupportSmokeMonitor = cabinetInfo.IsSupportCabinetSmokeMonitoring ? (byte) 0x05 : (byte) 0x00;
            mode.IsRvCardTemperatureMonitor = cabinetInfo.IsRvCardTemperatureMonitor ? (byte) 0x05 : (byte) 0x00;
            mode.RvCardTemperatureAlarmMin = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardTemperatureAlarmMin);
            mode.RvCardTemperatureAlarmMax = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardTemperatureAlarmMax);
            mode.RvCardTemperatureErrorMin = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardTemperatureErrorMin);
            mode.RvCardTemperatureErrorMax = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardTemperatureErrorMax);

            // Physical temperature monitoring needs both the cabinet setting and the
            // ConstFunctionList switch.
            mode.IsRvCardPhyTemperatureMonitor = cabinetInfo.IsRvCardPhyTemperatureMonitor && ConstFunctionList.Instance.PhyTemperatureMoniter ? (byte) 0x05 : (byte) 0x00;
            mode.RvCardPhyTemperatureAlarmMin = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardPhyTemperatureAlarmMin);
            mode.RvCardPhyTemperatureAlarmMax = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardPhyTemperatureAlarmMax);
            mode.RvCardPhyTemperatureErrorMin = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardPhyTemperatureErrorMin);
            mode.RvCardPhyTemperatureErrorMax = GetDataBy8bitPosAndNeg(cabinetInfo.RvCardPhyTemperatureErrorMax);

            mode.IsModuleCableMonitor = cabinetInfo.IsModuleCableMonitor ? (byte) 0x05 : (byte) 0x00;

            mode.IsSupportModuleThreshold = (byte) (cabinetInfo.IsSupportModuleThreshold ? 0x05 : 0x00);

            // These booleans are packed into bytes 383 and 384 by ConvertSpacetoData.
            mode.IsCheckDataR = cabinetInfo.IsCheckDataR;
            mode.IsCheckDataG = cabinetInfo.IsCheckDataG;
            mode.IsCheckDataB = cabinetInfo.IsCheckDataB;
            mode.IsCheckDecodeA = cabinetInfo.IsCheckDecodeA;
            mode.IsCheckDecodeB = cabinetInfo.IsCheckDecodeB;
            mode.IsCheckDecodeC = cabinetInfo.IsCheckDecodeC;
            mode.IsCheckDecodeD = cabinetInfo.IsCheckDecodeD;
            mode.IsCheckDecodeE = cabinetInfo.IsCheckDecodeE;
            mode.IsCheckDecodeLAT = cabinetInfo.IsCheckDecodeLAT;
            mode.IsCheckDecodeOE = cabinetInfo.IsCheckDecodeOE;
            mode.IsCheckDecodeDclk = cabinetInfo.IsCheckDecodeDclk;
            mode.IsCheckDecodeCTRL = cabinetInfo.IsCheckDecodeCTRL;
        }

        /// <summary>
        /// NCP文件读到的数据转为屏参保存到card中
        /// </summary>
        /// <param name="card"></param>
        public static void UpdateSoftWareInfoToCard(ReceiverCard card)
        {
            // Only the card, its ConstData, the cabinet info and the mode are checked.
            // PropertySet, FilePropertySet, FunctionFlagPropertySet, DetectPointConfig and
            // TempCalibrationInfo must also be non-null, or a NullReferenceException is thrown
            // partway through.
            if (card == null || card.ConstData == null || card.ConstData.CabinetConstructionInfo == null ||
                card.NcpSpace == null)
            {
                return;
            }

            card.ConstData.CabinetConstructionInfo.FilePropertySet.Name = card.NcpSpace.CabinetName;
            // Each scaling from UpdateCardSoft is reversed by float division. 2550 gives weight
            // 25.5, 5000 gives height 500, and spacing 1000 gives 1.0. Power is rounded to two
            // decimals.
            card.ConstData.CabinetConstructionInfo.PropertySet.Weight = (card.NcpSpace.CabinetWeight / 100f);
            card.ConstData.CabinetConstructionInfo.PropertySet.HeightPhysicalSize = (card.NcpSpace.CabinetHigh / 10f);
            card.ConstData.CabinetConstructionInfo.PropertySet.WidthPhysicalSize = (card.NcpSpace.CabinetWidth / 10f);
            card.ConstData.CabinetConstructionInfo.PropertySet.PointSpacing = (card.NcpSpace.CabinetSpacing / 1000f);
            card.ConstData.CabinetConstructionInfo.PropertySet.RatedPower =
                Math.Round(card.NcpSpace.CabinetPower / 100f, 2);
            card.ConstData.CabinetConstructionInfo.VsFreMax = (card.NcpSpace.VsFreMax / 100f);


            // This flag is assigned again further down. The last assignment requires exactly 0x05,
            // so any other nonzero value ends as false.
            card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IsSupportVolDetection = card
                                                                                                                   .NcpSpace
                                                                                                                   .IsSupportVolDetection >
                                                                                                               0x00;
            // Bit 7 opens detect points. Low 7-bit values 0, 1, 2 and 3 select Agold, Bgold, Cgold
            // and Wei, and any other value leaves the type as it was.
            card.DetectPointConfig.IsOpenDetectPoint = (card.NcpSpace.DetectPointSupport & 0x80) == 0x80;
            if ((card.NcpSpace.DetectPointSupport & 0x7F) == 0x0)
            {
                card.DetectPointConfig.DetectPointType = HWDetectPointType.Agold;
            }

            if ((card.NcpSpace.DetectPointSupport & 0x7F) == 0x1)
            {
                card.DetectPointConfig.DetectPointType = HWDetectPointType.Bgold;
            }

            if ((card.NcpSpace.DetectPointSupport & 0x7F) == 0x2)
            {
                card.DetectPointConfig.DetectPointType = HWDetectPointType.Cgold;
            }

            if ((card.NcpSpace.DetectPointSupport & 0x7F) == 0x3)
            {
                card.DetectPointConfig.DetectPointType = HWDetectPointType.Wei;
            }

            card.ConstData.CabinetConstructionInfo.FilePropertySet.AmendmentNum = (int)card.NcpSpace.NcpModifiedVerSion;
            card.ConstData.CabinetConstructionInfo.FilePropertySet.Manufacturer=card.NcpSpace.ManufactureName;
            card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IsSupportVolDetection = card.NcpSpace.IsSupportVolDetection>0x00;

                // The calibration switch is on only for the exact value 0x05.
                card.TempCalibrationInfo.IsSwitchEnable=(card.NcpSpace.TempCalibrationSupport == 0x05);

            card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.CabinetLCDSupport=(card.NcpSpace.CabinetLCDSupport==0x05);

            //需要制版暂用  
            card.ConstData.CabinetConstructionInfo.FilePropertySet.NewState = CabinetFileStatusNew.New;
            // The file metadata is reset: the status is set to New, and the description and order
            // number are emptied.
            card.ConstData.CabinetConstructionInfo.FilePropertySet.Description = string.Empty;
            card.ConstData.CabinetConstructionInfo.FilePropertySet.ClientOrderNo = string.Empty;


            var cabinetInfo = card?.ConstData?.CabinetConstructionInfo?.PropertySet.FunctionFlagPropertySet;
            var mode = card.NcpSpace;
            // Unpacks bit 7 as the enable flag and bits 0 to 6 as the count, so 0x84 gives enabled
            // with 4 fans.
            cabinetInfo.QuantityOfCabinetFansEnabled = mode.CabinetFan.GetBitsValue(7, 7) == 1;
            cabinetInfo.QuantityOfCabinetFans = (int)mode.CabinetFan.GetBitsValue(6, 0);
            cabinetInfo.StartFan =mode.FanStartTemperature;
            cabinetInfo.StopFan =mode.FanStopTemperature;
            cabinetInfo.CabinetFanSpeedEnabled=mode.CabinetFanSpeedEnabled;
            cabinetInfo.CabinetFanAlarm = mode.CabinetFanAlarm;
            cabinetInfo.CabinetFanError = mode.CabinetFanError;
            cabinetInfo.PowerEnabled = mode.PowerApplyNum.GetBitsValue(7, 7) == 1;
            cabinetInfo.QuantityOfCabinetPower =
                (int) mode.PowerApplyNum.GetBitsValue(6, 0);
            // Reverses the ×10 voltage scaling used in the byte form.
            cabinetInfo.CabinetVolltageAlarmMin = mode.CabinetVolltageAlarmMin / 10;
            cabinetInfo.CabinetVolltageAlarmMax = mode.CabinetVolltageAlarmMax / 10;
            cabinetInfo.IsSupportVolDetection = mode.IsSupportVolDetection == 0x05;
            cabinetInfo.IsSupportCabinetTemperatureMonitoring = mode.IsCabineTemperatureMonitor == 0x05;
            // Sign-magnitude bytes are decoded back to signed values: 148 (0x94) becomes -20, and
            // 40 stays 40.
            cabinetInfo.CabinetTemperatureAlarmMin = GetNcpDataBy8bitPosAndNeg(mode.CabinetTemperatureAlarmMin);
            cabinetInfo.CabinetTemperatureAlarmMax = GetNcpDataBy8bitPosAndNeg(mode.CabinetTemperatureAlarmMax);
            cabinetInfo.CabinetTemperatureErrorMin = GetNcpDataBy8bitPosAndNeg(mode.CabinetTemperatureErrorMin);
            cabinetInfo.CabinetTemperatureErrorMax = GetNcpDataBy8bitPosAndNeg(mode.CabinetTemperatureErrorMax);
            cabinetInfo.IsSupportCabinetHumidityMonitoring =
                mode.IsCabineHumidityMonitor == 0x05;
            cabinetInfo.CabinetHumidityAlarmMin = mode.CabinetHumidityAlarmMin;
            cabinetInfo.CabinetHumidityAlarmMax = mode.CabinetHumidityAlarmMax;
            cabinetInfo.CabinetDoorEnabled = mode.CabinetDoorMonitor.GetBitsValue(7, 7) == 1;
            cabinetInfo.CabinetDoorMonitor =
                (int) mode.CabinetDoorMonitor.GetBitsValue(6, 0);
            cabinetInfo.IsSupportCabinetSmokeMonitoring = mode.IsSupportSmokeMonitor == 0x05;
            cabinetInfo.IsRvCardTemperatureMonitor = mode.IsRvCardTemperatureMonitor == 0x05;
            cabinetInfo.RvCardTemperatureAlarmMin = GetNcpDataBy8bitPosAndNeg(mode.RvCardTemperatureAlarmMin);
            cabinetInfo.RvCardTemperatureAlarmMax = GetNcpDataBy8bitPosAndNeg(mode.RvCardTemperatureAlarmMax);
            cabinetInfo.RvCardTemperatureErrorMin = GetNcpDataBy8bitPosAndNeg(mode.RvCardTemperatureErrorMin);
            cabinetInfo.RvCardTemperatureErrorMax = GetNcpDataBy8bitPosAndNeg(mode.RvCardTemperatureErrorMax);

            cabinetInfo.IsRvCardPhyTemperatureMonitor = mode.IsRvCardPhyTemperatureMonitor == 0x05;
            cabinetInfo.RvCardPhyTemperatureAlarmMin = GetNcpDataBy8bitPosAndNeg(mode.RvCardPhyTemperatureAlarmMin);
            cabinetInfo.RvCardPhyTemperatureAlarmMax = GetNcpDataBy8bitPosAndNeg(mode.RvCardPhyTemperatureAlarmMax);
            cabinetInfo.RvCardPhyTemperatureErrorMin = GetNcpDataBy8bitPosAndNeg(mode.RvCardPhyTemperatureErrorMin);
            cabinetInfo.RvCardPhyTemperatureErrorMax = GetNcpDataBy8bitPosAndNeg(mode.RvCardPhyTemperatureErrorMax);

            cabinetInfo.IsModuleCableMonitor = mode.IsModuleCableMonitor == 0x05;
            cabinetInfo.IsSupportModuleThreshold = mode.IsSupportModuleThreshold == 0x05;

            // The module temperature and voltage switches need exactly 0x05.
            cabinetInfo.ModuleTemperatureEnabled = mode.SmartLedTemperatureSupport ==0x5; //模组温度
            cabinetInfo.ModuleVoltageEnabled = mode.SmartLedtVoltageSupport ==0x5; //模组电压

            cabinetInfo.IsCheckDataR = mode.IsCheckDataR;
            cabinetInfo.IsCheckDataG = mode.IsCheckDataG;
            cabinetInfo.IsCheckDataB = mode.IsCheckDataB;
            cabinetInfo.IsCheckDecodeA = mode.IsCheckDecodeA;
            cabinetInfo.IsCheckDecodeB = mode.IsCheckDecodeB;
            cabinetInfo.IsCheckDecodeC = mode.IsCheckDecodeC;
            cabinetInfo.IsCheckDecodeD = mode.IsCheckDecodeD;
            cabinetInfo.IsCheckDecodeE = mode.IsCheckDecodeE;
            cabinetInfo.IsCheckDecodeLAT = mode.IsCheckDecodeLAT;
            cabinetInfo.IsCheckDecodeOE = mode.IsCheckDecodeOE;
            cabinetInfo.IsCheckDecodeDclk = mode.IsCheckDecodeDclk;
            cabinetInfo.IsCheckDecodeCTRL = mode.IsCheckDecodeCTRL;
        }

        /// <summary>
        /// NCP读到的通用信息加载到软件中
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static NcPSoftSpaceMode ConvertDataToNcpSpace(byte[] data)
        {
            // Returns null when data is null or shorter than the software space size. For null
            // data the lifted comparison is false, so the negation returns here too.
            if (!(data?.Length >= ThirdGenerationAddressMappingScanBoard.SoftWareSpaceOccupancy))
            {
                return null;
            }

            var endmode = new NcPSoftSpaceMode();

            //软件空间有效标志（0x5A为有效）
            endmode.NCPValidTag = data[0];
            // NcpValid records whether the block really carried 0x5A before the tag is normalized
            // below.
            endmode.NcpValid = data[0] == 0x5A;

            var dataArray = new byte[32];

            endmode.ColorTmpSpeedEnable = data[387];

            // 16-bit fields are read low byte first, matching ConvertSpacetoData.
            endmode.ColorTemperature = (ushort)((data[449] << 8) | data[448]);

            //配置模式ID
            endmode.ModeID = data[511];

            endmode.PeakBrightness = (ushort)((data[461] << 8) | data[460]);

            endmode.MaxBrightness = (ushort)((data[463] << 8) | data[462]);

            //说明数据无效，给默认参数
            if (endmode.NCPValidTag == 0x00 || endmode.NCPValidTag == 0x5c)
            {
                var time = DateTime.Now.ToString("yyyyMMddHHmmss");
                // A yyyyMMddHHmmss timestamp is 14 characters, so the name gets the _Read suffix.
                if (time.Length > 25)
                {
                    endmode.CabinetName = time;
                }
                else
                {
                    endmode.CabinetName = time + "_Read";
                }

                endmode.NcpValid = true;
                endmode.NCPValidTag = 0x5a;
                endmode.NCPSoftSpaceVerision = 0x10;
                endmode.NcpModifiedVerSion = 0x00;
                return endmode;
            }

            // Any other tag, valid or not, is normalized to 0x5a and fully parsed. NcpValid still
            // shows whether it was 0x5A.
            endmode.NCPValidTag = 0x5a;
            //厂家名称
            Array.Copy(data, 160, dataArray, 0, 32);
            // The name ends at the first NUL, and bytes after it in the 32-byte slot are ignored.
            endmode.ManufactureName = Encoding.UTF8.GetString(dataArray).Split('\0')[0];
            //机箱名称
            Array.Copy(data, 192, dataArray, 0, 32);
            var cabinetName = Encoding.UTF8.GetString(dataArray).Split('\0')[0].Trim() ;

                // Names of 25 characters or fewer get an _Read suffix, so a cabinet read as A4
                // becomes A4_Read. Longer names are kept as they are.
                if (cabinetName.Length > 25)
                {
                    endmode.CabinetName = cabinetName;
                }
                else
                {
                    endmode.CabinetName = cabinetName + "_Read"; 
                }


            //软件空间版本
            endmode.NCPSoftSpaceVerision = data[1];
            //主次修订版
            endmode.NcpMajorVerSion = data[2];
            endmode.NcpMinorVerSion = data[3];
            endmode.NcpReviseVerSion = data[4];
            endmode.NcpModifiedVerSion = data[5];

            //状态信息
            endmode.NCPStatus = data[6];
            endmode.NcpLastVersion = data[7];

            //机箱方案类型ID
            endmode.CabinetSolutionTypeId = data[9];
            //机箱重量
            endmode.CabinetWeight = (ushort)((data[225] << 8) | data[224]);
            //机箱点间距
            endmode.CabinetSpacing = (ushort)((data[227] << 8) | data[226]);
            //机箱宽度
            endmode.CabinetWidth = (ushort)((data[229] << 8) | data[228]);
            //机箱高度
            endmode.CabinetHigh = (ushort)((data[231] << 8) | data[230]);
            //功率
            endmode.CabinetPower = (ushort)((data[233] << 8) | data[232]);
            // The same 16-byte buffer is reused for three names, each copy overwriting all 16
            // bytes. These names are decoded without cutting at NUL, so trailing zero bytes remain
            // as NUL characters in the strings.
            dataArray = new byte[16];
            Array.Copy(data, 234, dataArray, 0, 16);

            //接收卡名称
            endmode.ReceiveCardName = Encoding.UTF8.GetString(dataArray);
            Array.Copy(data, 288, dataArray, 0, 16);

            //驱动IC名称
            endmode.DriverICName = Encoding.UTF8.GetString(dataArray);
            Array.Copy(data, 304, dataArray, 0, 16);
            //解码IC名称
            endmode.DecodeICName = Encoding.UTF8.GetString(dataArray);

            //显示延迟
            endmode.DisplayLatency = data[320];

            endmode.VsFreMax = (ushort)((data[322] << 8) | data[321]);

            //功耗
            endmode.PowerApplyNum = data[323];

            //风扇
            endmode.CabinetFan = data[324];

            //暗亮点检测模式
            endmode.DotDetectMode = data[325];
            endmode.CabinetLCDSupport = data[331];
            endmode.SmartLedTemperatureSupport = data[332];
            endmode.SmartLedtVoltageSupport = data[333];
            endmode.TempCalibrationSupport = data[334];
            endmode.DetectPointSupport = data[335];

            //马赛克类型
            endmode.VirtualMode = data[337];
            endmode.VirtualType = data[338];
            // Byte 339 is read here, but byte 372 replaces it further down.
            endmode.IsSupportVolDetection = data[339];
              
            #region V3.0 新增的NCP标准部分数据

            endmode.IsSupportModuleThreshold = data[342];//安全阈值设置
             // The raw byte becomes the temperature. Bit 7, which ConvertSpacetoData sets for
             // negatives, is not separated here, so such a byte reads as 128 or more.
             endmode.FanStartTemperature =(float)data[352];    //风扇启动温度
             endmode.FanStopTemperature =(float)data[353];    //风扇停止温度

            // Any nonzero value enables fan speed control, not only 0x05.
            endmode.CabinetFanSpeedEnabled = data[388] != 0; //调速支持情况
            //风扇转速阈值
             endmode.CabinetFanAlarm = (data[355] << 8) | data[354];
             endmode.CabinetFanError =(data[357] << 8) | data[356];
            //烟雾传感支持
             endmode.IsSupportSmokeMonitor = data[358];
            //柜体支持情况
             endmode.CabinetDoorMonitor = data[359];

             //电压欠压阈值
             endmode.CabinetVolltageAlarmMin = data[360];
             endmode.CabinetVolltageAlarmMax =data[361];

             //柜子温度阈值
             endmode.CabinetTemperatureAlarmMin = data[362];
             endmode.CabinetTemperatureAlarmMax = data[363];

            endmode.CabinetTemperatureErrorMin = data[364];
            endmode.CabinetTemperatureErrorMax = data[365];

            //柜子湿度
             endmode.CabinetHumidityAlarmMin = data[366];
             endmode.CabinetHumidityAlarmMax = data[367];

             //接收卡温度异常
             endmode.RvCardTemperatureAlarmMin= data[368];
             endmode.RvCardTemperatureAlarmMax= data[369];

            //接收卡温度错误
             endmode.RvCardTemperatureErrorMin= data[370];
             endmode.RvCardTemperatureErrorMax = data[371];

             //欠压监测支持情况
             endmode.IsSupportVolDetection = data[372];
             endmode.IsCabineTemperatureMonitor = data[373];
             endmode.IsCabineHumidityMonitor= data[374];
             endmode.IsRvCardTemperatureMonitor = data[375];
             endmode.IsModuleCableMonitor = data[376];     //模组线监测支持情况

            // Read back as stored, whatever the 22-bit support switch was when the block was
            // packed.
            endmode.Open22bitGrayCoefficient= data[465]; //平滑系数
            endmode.Open22bitGrayNumber= data[466];     //平滑位数

            endmode.GammaLumRatio= data[467];   //亮场gamma值


             //信号回读
             endmode.IsCheckDataR =
                ByteOperation.GetBitsValue(data[383], 0, 0) == 1;
             // Each readback check is one bit of byte 383: R, G, B in bits 0 to 2 and decode A to
             // D in bits 4 to 7.
             endmode.IsCheckDataG =
                 ByteOperation.GetBitsValue(data[383], 1, 1) == 1;
             endmode.IsCheckDataB =
                 ByteOperation.GetBitsValue(data[383], 2, 2) == 1;

             //信号回读
             endmode.IsCheckDecodeA =
                ByteOperation.GetBitsValue(data[383], 4, 4) == 1;
             endmode.IsCheckDecodeB =
                 ByteOperation.GetBitsValue(data[383], 5, 5) == 1;
             endmode.IsCheckDecodeC =
                 ByteOperation.GetBitsValue(data[383], 6, 6) == 1 ;
             endmode.IsCheckDecodeD =
                ByteOperation.GetBitsValue(data[383], 7, 7) == 1;

            //IsCheckDecodeE
             endmode.IsCheckDecodeE =
                 ByteOperation.GetBitsValue(data[384], 0, 0) == 1;
             // Byte 384 holds E in bit 0 and LAT, OE, Dclk and CTRL in bits 1 to 4.
             endmode.IsCheckDecodeLAT =
                 ByteOperation.GetBitsValue(data[384], 1, 1) == 1;
             endmode.IsCheckDecodeOE =
                 ByteOperation.GetBitsValue(data[384], 2, 2) == 1;
             endmode.IsCheckDecodeDclk =
                 ByteOperation.GetBitsValue(data[384], 3, 3) == 1;
             endmode.IsCheckDecodeCTRL =
                 ByteOperation.GetBitsValue(data[384], 4, 4) == 1;


            #endregion


            return endmode;
        }


        /// <summary>
        /// 获取NCP板中的BIN视频把文件中的屏参转为部分软中的屏参
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static NcPSoftSpaceMode ConvertDataToNcpSpaceByBin(byte[] data)
        {
            // Builds a mode from a byte array in which each value is an integer byte followed by a
            // hundredths byte, decoded by RestoreByteArray. Offsets 0, 2, 6 and 8 give weight,
            // power, width and height, and bytes 4 and 5 are not read. All four values are scaled
            // by 100, spacing is fixed at 1000, and every other field keeps its default. data
            // needs at least 10 bytes.
            var endmode = new NcPSoftSpaceMode();

            //机箱重量
            endmode.CabinetWeight = (ushort)(RestoreByteArray(data, 0) * 100);
            //功率
            endmode.CabinetPower =(ushort)(RestoreByteArray(data, 2) * 100);
            //机箱宽度
            endmode.CabinetWidth = (ushort)(RestoreByteArray(data, 6) * 100);
            //机箱高度
            endmode.CabinetHigh = (ushort)(RestoreByteArray(data, 8) * 100);
            //机箱点间距
            endmode.CabinetSpacing = (ushort)(1 * 1000);
            return endmode;
        }

        /// <summary>
        /// 有数据丢失的分拆
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static float RestoreByteArray(byte[] array, int offset)
        {
            // The first byte is the integer part. The second is written as decimal text, padded to
            // two digits, cut to its first two and read as hundredths. So 12 and 5 give 12.05, 12
            // and 50 give 12.50, and 12 and 123 give 12.12.
            float i = float.Parse(array[offset].ToString());
            int j = array[offset + 1]; //小数后部分
            return i + Convert.ToSingle(j.ToString().PadLeft(2, '0').Substring(0, 2)) / 100;
        }


        /// <summary>
        /// Copies str into data at curLenth, writing at most maxLenth bytes. Shorter strings leave
        /// the rest of the slot untouched, which is zero in a fresh block. The UTF-8 branch encodes
        /// without a null check, while the ASCII branch returns early on null or empty.
        /// </summary>
        private static void SetData(byte[] data, string str, int curLenth, int maxLenth, bool isUTF8 = false)
        {
            if (isUTF8)
            {
                var byteData = Encoding.UTF8.GetBytes(str);
                if (byteData.Length > maxLenth)
                {
                    Array.Copy(byteData, 0, data, curLenth, maxLenth);
                }
                else
                {
                    Array.Copy(byteData, 0, data, curLenth, byteData.Length);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(str))
                {
                    return;
                }
                // Encoding.ASCII replaces characters outside ASCII with '?'.
                var byteData = Encoding.ASCII.GetBytes(str);
                if (byteData.Length > maxLenth)
                {
                    Array.Copy(byteData, 0, data, curLenth, maxLenth);
                }
                else
                {
                    Array.Copy(byteData, 0, data, curLenth, byteData.Length);
                }
            }
        }

        /// <summary>
        /// 负数最高位设置1
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static byte GetDataBy8bitPosAndNeg(int val)
        {
            // Builds a sign-magnitude byte: the magnitude goes in bits 0 to 6 and bit 7 marks
            // negative, so -20 gives 20 + 128 = 148 (0x94). Only -127 to 127 round-trip through
            // GetNcpDataBy8bitPosAndNeg. Positive inputs of 128 or more read back as zero or
            // negative.
            return (byte) (val < 0 ? 0 - val + 128 : val);
        }

        private static int GetNcpDataBy8bitPosAndNeg(byte val)
        {
            // Reverses GetDataBy8bitPosAndNeg: bit 7 selects the sign and bits 0 to 6 give the
            // magnitude. So 0x94 gives -20 and 0x80 gives 0.
            return (int) ((val.GetBitsValue(7, 7) > 0) ? 0 - val.GetBitsValue(6, 0) : val.GetBitsValue(6, 0));
        }
    }

}
