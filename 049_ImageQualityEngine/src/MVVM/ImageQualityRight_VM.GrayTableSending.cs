/*
 * Sends display-tuning settings to the selected equipment through ImageQualityCommon's command
 * object: gamma tables for the 22-bit and 18-bit modes, dynamic backlight switches and gain, and
 * colour temperature as either an ICC matrix or RGB brightness. The gamma paths read a capability
 * block from the first selected equipment into the shared _backUpData field. They take brightness
 * gain, gamma, max gray and gray depth from fixed byte positions, build a table, split each entry
 * into little-endian bytes and send it together with a gray depth. The send paths check
 * ConstValue.Instance.IsEditing and do not write to the device while it is set. ClearParams and
 * InitHisCollect put the bound state back to its defaults.
 */
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.Params;
using Common.Public.Models;
using Nova.SampleFrameWork.Utilities;
using Nova.Base.SplashToWPF;
using SI.ControllerMode.Equipment;
using LangStrResource;
using ScanBoardAccessor;
using ScanBoardAccessor.Opration;
using SI.ControllerNetworkLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common.Log;
using Commom.Helper;
using ImageQuality;
using InteractiveDataDisplay.WPF;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.DisplayParam;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using ImageQualityEngine.Collection;
using LangStrResource;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : GalaSoft.MvvmLight.ViewModelBase, IDisposable
    {
        #region 发灰度表
        //设置22B+GAMMA
        private void Send22BBitStatus(bool isXbitEnable)
        {
            // Returns without sending anything when no equipment is selected or editing is on; the
            // reads below use only the first selected equipment.
            if (!(Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null && Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0) || ConstValue.Instance.IsEditing)
            {
                return;
            }

            // Item1 of the returned tuple is the success flag and Item2 the bytes; this path
            // passes 1280 as the size argument, where the 18-bit path passes 512.
            var tupleScanboardCapability =
                ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(
                    Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0],
                    1280);
            if (tupleScanboardCapability == null || !tupleScanboardCapability.Item1)
            {
                return;
            }

            // _backUpData is shared with Send18Bit, so each call overwrites whatever the other one
            // last read.
            _backUpData = tupleScanboardCapability.Item2;
            
            // Bytes 458, 465, 466 and 467 are taken from Item2 below. The ?? fallbacks apply only
            // when Item2 is null; an index past the end yields 0 from ElementAtOrDefault.
            var _correctedChips = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(
                Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
            
            // The width stays at 6 unless the new 22-bit feature is supported, in which case
            // SelectBitWide is used.
            var bit = 6;
            if (ConstFunctionList.Instance.IsSupportNew22bit)
            {
                bit = SelectBitWide;
            }
            // The enable flag fills the low nibble (5 on, 4 off) and the width the high nibble:
            // width 6 with enable on gives 5 | 0x60 = 0x65.
            ImageQualityCommon.Instance.ImageQualityCommand.SetScannerXBitEN(
                (byte)((isXbitEnable ? 5 : 4) | (bit << 4)));

            if (isXbitEnable)
            {
                // These defaults are kept when the capability block is missing or shorter than 512
                // bytes.
                var brightgain = 107;
                var gamma = 2.8f;
                if (_backUpData != null && _backUpData.Length >= 512)
                {
                    // A byte 12 below 255 is the gain itself; at 255 a little-endian 16-bit value
                    // from bytes 503 and 504 is added, e.g. 503 = 0x10 and 504 = 0x01 give 255 +
                    // 0x0110 = 527.
                    if (_backUpData[12] < 255)
                    {
                        brightgain = _backUpData[12];
                    }
                    else
                    {
                        brightgain = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                    }

                    gamma = Collection.GrayCollect.CardGamma(_backUpData[0]);
                }

                // gammalum is ten times the luminance ratio later passed as gammalum / 10.0, so 10
                // means a ratio of 1.0.
                var gammalum = 10;
                //pixel on情况下适用gamma亮度系数参数
                var isPixelGammaOn = _correctedChips?.Item1 == true && (_correctedChips.Item2?.ElementAtOrDefault(467) ?? 0) >> 7 == 1;
                // The data path depth is SelectBitDepth with the new 22-bit feature, otherwise 18.
                var bit22 = ConstFunctionList.Instance.IsSupportNew22bit ? SelectBitDepth : 18;
                // When new 22-bit support is on, byte 466 is read from the software space, with 0
                // used when it cannot be read.
                var comp1 = ConstFunctionList.Instance.IsSupportNew22bit ? (int)(_correctedChips?.Item2?.ElementAtOrDefault(466) ?? 0) : 0;
                // Lowgray comes from byte 465 and falls back to 2 only when the byte array is
                // null.
                var lowgraySet1 = _correctedChips?.Item2?.ElementAtOrDefault(465) ?? 2;
                // Pixel gamma counts as on when the read succeeded and bit 7 of byte 467 is set;
                // its low 7 bits then replace gammalum, e.g. 0x8C gives 12, a ratio of 1.2.
                if (isPixelGammaOn)
                {
                    gammalum = (_correctedChips.Item2?.ElementAtOrDefault(467) ?? 10) & 0x7F;
                }

                // In the cabinet tool the receiver card's display parameters override the hardware
                // values: a GammaLumRatio of 1.25 becomes gammalum 12 after truncation.
                if (ConstValue.Instance.IsCabinetTool)
                {
                    gammalum = (int)(CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.GammaLumRatio * 10.0);
                    // Each model common parameter is round-tripped through JSON into a
                    // Tuple<string, ModelCommonParam>, and only the first is used. Without the new
                    // 22-bit feature it forces comp to 0 and lowgray to 2.
                    var modelCommonParam = CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams?.Select(
                            s => JsonConvert.DeserializeObject<Tuple<string, ModelCommonParam>>(JsonHelper.ToJson(s)))
                        ?.FirstOrDefault();
                    if (modelCommonParam != null)
                    {
                        var comp = ConstFunctionList.Instance.IsSupportNew22bit==false ? 0 : modelCommonParam?.Item2?.GrayNumber??0;
                        var lowgraySet =ConstFunctionList.Instance.IsSupportNew22bit==false ?2 : modelCommonParam?.Item2?.GrayCoefficient??2; 
                        comp1 = comp;
                        lowgraySet1 = (byte)lowgraySet;
                    }
                    
                }

                // NewGammaParam is filled before Get22BitGammaTable is called.
                NewGammaParam.data_path_bit_depth = bit22;
                NewGammaParam.gamma_comp = comp1;
                NewGammaParam.lowgray_set = lowgraySet1;
                // The first argument is the inverse of bit 7 of byte 473, and its low 7 bits are
                // the gray depth. Bytes 93 and 94 form a little-endian max gray: 93 = 0xFF and 94
                // = 0x0F give 4095.
                var arrGamma = Collection.Helper.Instance.Get22BitGammaTable((_backUpData[473] & 0x80) == 0x80 ? false : true,
                    (uint)(_backUpData[94] << 8) | _backUpData[93],
                    _backUpData[473] & 0x7F, gamma, brightgain, gammalum / 10.0);
                if (arrGamma != null && arrGamma.Length != 0)
                {
                    // Each 32-bit entry is split into two streams: conver8 gets the low 16 bits
                    // and mathlow8 the high 16 bits, each low byte first, e.g. 0x00012345 becomes
                    // 45 23 and 01 00.
                    var conver8 = new byte[arrGamma.Length * 2];
                    var mathlow8 = new byte[arrGamma.Length * 2];
                    for (var i = 0; i < arrGamma.Length; i++)
                    {
                        conver8[i * 2] = (byte)arrGamma[i];
                        conver8[(i * 2) + 1] = (byte)(arrGamma[i] >> 8);
                        mathlow8[i * 2] = (byte)(arrGamma[i] >> 16);
                        mathlow8[(i * 2) + 1] = (byte)(arrGamma[i] >> 24);
                    }

                    // Gray depth 18 is set before the table goes out; conver8 fills the first
                    // three tuple slots and mathlow8 the last three.
                    ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth(18);
                    ImageQualityCommon.Instance.ImageQualityCommand.Set18BitGammaTable(
                        new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(conver8, conver8, conver8,
                            mathlow8, mathlow8, mathlow8));
                }
                else
                {
                    // When no table comes back, only a warning is logged; neither the gray depth
                    // nor a table is sent.
                    LogHelper.WriteLog(new MsgInfo { Content = "Send22BBitStatus >> 开启22Bit+的时候，获取的18Bit的Gamma表为null", FileNamePath = PathEnum.log, ErrLevel = ErrLevel.warning });
                }
            }
            else
            {
                var brightgain = 107;
                var gamma = 2.8f;
                if (_backUpData != null && _backUpData.Length >= 512)
                {
                    if (_backUpData[12] < 255)
                    {
                        brightgain = _backUpData[12];
                    }
                    else
                    {
                        brightgain = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                    }

                    gamma = Collection.GrayCollect.CardGamma(_backUpData[0]);
                }

                // Bit 7 of byte 473 is kept as enableLow and later inverted into LowEffect.
                var enableLow = (_backUpData[473] & 0x80) == 0x80 ? true : false;
                var max_gray = (uint)(_backUpData[94] << 8) | _backUpData[93];
                var curgray = _backUpData[473] & 0x7F;
                var gammalum = 10;

                // In this path lowgray comes from byte 458 instead of 465.
                var lowgraySet = _correctedChips.Item2?.ElementAtOrDefault(458) ?? 2;
                //pixel on情况下适用gamma亮度系数参数
                var isPixelGammaOn = _correctedChips?.Item1 == true && (_correctedChips.Item2?.ElementAtOrDefault(467) ?? 0) >> 7 == 1;
                if (isPixelGammaOn)
                {
                    gammalum = (_correctedChips.Item2?.ElementAtOrDefault(467) ?? 10) & 0x7F;
                }
                if (ConstValue.Instance.IsCabinetTool)
                {
                    gammalum = (int)(CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.GammaLumRatio * 10.0);
                }

                
                // With the 18-bit switch on and V2 supported, gray depth grows by up to 2 bits,
                // capped at 16, and max gray is shifted left by the same count. Depth 15 gives a
                // shift of 1 and depth 16; depth 12 gives depth 14 and max gray times 4.
                if (ON_OFF_State.Instance.Bit18Switch &&
                    ConstFunctionList.Instance.IsSupport18BitV2)
                {
                    int min2 = 16 - curgray > 2 ? 2 : 16 - curgray;
                    curgray = curgray + 2 > 16 ? 16 : curgray + 2;
                    max_gray = (uint)(max_gray << min2);
                }

                //引用驱动算法
                GammaParameter info = new GammaParameter();
                // default(SourceBitDepth) is the enum's zero value; CellScale is fixed at 16.
                info.Bit = default(SourceBitDepth);
                info.IsXBit = false;
                info.LowEffect = !enableLow;
                info.MaxGammaValue = max_gray;
                info.GrayScale = curgray;
                info.lumRatio = gammalum / 10.0;
                info.CellScale = 16;
                info.Gamma = gamma;
                NewGammaParam.lowgray_set = lowgraySet;
                // Sixteen zeroed register groups are passed as the chip register set.
                List<RegValueGroup> list = new List<RegValueGroup>();
                for (int i = 0; i < 16; i++)
                {
                    list.Add(new RegValueGroup { Blue = 0, Red = 0, Green = 0, VRed = 0 });
                }

                info.ChipRegisterGroups = list.ToArray();
                // brightgain is cast to ModuleChipType and passed as GammaOperate's first
                // argument.
                var gamma1 = GammaOperate.GetGammaTable((ModuleChipType) brightgain, info);
                // The buffer is sized before the null check. A null table gives an empty buffer
                // and no table is sent.
                var convert16 = new byte[(gamma1?.Length ?? 0) * 2];
                if (gamma1 != null)
                {
                    for (var i = 0; i < gamma1.Length; i++)
                    {
                        // Two bytes per entry, low byte first.
                        convert16[i * 2] = (byte)gamma1[i];
                        convert16[(i * 2) + 1] = (byte)(gamma1[i] >> 8);
                    }
                }

                // The table is sent only when it was built and byte 0 of the capability data is
                // neither 255 nor 254.
                if (gamma1 != null && _backUpData[0] != 255 && _backUpData[0] != 254)
                {
                    ImageQualityCommon.Instance.ImageQualityCommand.Set16BitGammaTable(
                    new Tuple<byte[], byte[], byte[]>(convert16, convert16, convert16), LEDColorType.NOVA_NULL);
                }

                // The gray depth is set from the low 7 bits of byte 473 as read, whether or not a
                // table was sent.
                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth((byte)(_backUpData[473] & 0x7F));
            }
        }
        #endregion

        #region 动态背光
        //下发算法
        private void SendDyEngine(bool data)
        {
            // Sends only when SendCommand is set and editing is off. UServer setups go through
            // UServerService with StrengLevel; others toggle the ABL, Itmo and Ede switches
            // directly.
            if (SendCommand && !ConstValue.Instance.IsEditing)
            {
                if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsUServer)
                {
                    Singleton.NormalSingleton<UServerService>.Instance.DynamicBoosterUserver(data,StrengLevel);
                }
                else
                {
                    if (data)
                    {
                        // The ABL coefficient is Max_Brightness / PeakBrightness scaled by 255 and
                        // is sent before the switches. Turning the feature off clears only the
                        // three switches and leaves the coefficient as it was.
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLCoef((int)((Max_Brightness / PeakBrightness) * 255), 255);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLSwitch(true);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetItmoSwitch(true);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetEdeSwitch(true);
                    }
                    else
                    {
                        ImageQualityCommon.Instance.ImageQualityCommand.SetABLSwitch(false);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetItmoSwitch(false);
                        ImageQualityCommon.Instance.ImageQualityCommand.SetEdeSwitch(false);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same gating as SendDyEngine. On UServer the gain goes through
        /// DynamicBoosterUserver with the switch passed as true; otherwise it is sent with
        /// SetEdeGain.
        /// </summary>
        public  void SendGain(int data)
        {
            if (SendCommand && !ConstValue.Instance.IsEditing)
            {
                if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsUServer)
                {
                    Singleton.NormalSingleton<UServerService>.Instance.DynamicBoosterUserver(true, data);
                }
                else
                {
                    ImageQualityCommon.Instance.ImageQualityCommand.SetEdeGain(data);
                }
            }
        }

        #endregion

        #region 发亮度和色温

        public void SendColorTempture(int colorTemptureValue)
        {
            // Nothing happens without a gamut list and a selected entry.
            if (ColourGamut_ItemSource == null || ColourGamut_ItemSource.Count == 0 || SelectColourGamut == null)
            {
                return;
            }

            var curObj = ColourGamut_ItemSource.FirstOrDefault(x => x == SelectColourGamut);
            LEDColorGamutInfo ledColorGamut = null;
            if (LedColorGamutInfo != null && LedColorGamutInfo.TargetColorGamnut != null &&
                SelectColourGamut != null)
            {
                // For a selected entry with Key below 10, the user is asked whether to save as a
                // custom gamut. Yes edits a deep copy; No restores ColorTemptureValue from the
                // current white point and returns without sending.
                if (curObj != null && curObj.Key < 10)
                {
                    if (Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("修改色温，是否保存为自定义色域？", "updateColorIsSave"),
                        System.Windows.MessageBoxButton.YesNo))
                    {
                        ledColorGamut = LedColorGamutInfo.DeepCopy();
                    }
                    else
                    {
                        var oldX_y = ColorManagerCoefConvert.GetTemperatureFromXY(
                            LedColorGamutInfo.TargetColorGamnut.WhitePoint.X,
                            LedColorGamutInfo.TargetColorGamnut.WhitePoint.Y);
                        if (oldX_y != null && oldX_y.Item1 >= 0)
                        {
                            ColorTemptureValue = (int)oldX_y.Item2;
                        }

                        return;
                    }
                }
                else
                {
                    // Any other entry edits LedColorGamutInfo in place.
                    ledColorGamut = LedColorGamutInfo;
                }

                // The temperature's xy replaces the white point only when the conversion reports
                // Item1 >= 0.
                var tempTureXY = ColorManagerCoefConvert.GetXYFromTemperature(colorTemptureValue);
                if (tempTureXY != null && tempTureXY.Item1 >= 0)
                {
                    ledColorGamut.TargetColorGamnut.WhitePoint.X = tempTureXY.Item2;
                    ledColorGamut.TargetColorGamnut.WhitePoint.Y = tempTureXY.Item3;
                }

                // The ICC matrix is uploaded only when equipment is selected and editing is off.
                var icCColorV = ColorManagerCoefConvert.GetICCMatrixCoef(ledColorGamut);
                if (icCColorV != null && icCColorV.Item1 != null)
                {
                    if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null &&
                        Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0 &&
                        !ConstValue.Instance.IsEditing)
                    {
                        ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(
                            true, icCColorV.Item1);
                    }
                }
            }
            else
            {
                // Without gamut info, the temperature is converted to RGB brightness against
                // _defaultColorGamut, and each value is cast to uint before sending.
                var result = ColorManagerCoefConvert.GetRGBLumFromColorTempture(colorTemptureValue, _defaultColorGamut);
                if (result != null && result.Item1 >= 0)
                {
                    if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null &&
                        Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0 &&
                        !ConstValue.Instance.IsEditing)
                    {
                        ImageQualityCommon.Instance.ImageQualityCommand.SetRGBBrightness(
                            new Tuple<uint, uint, uint>((uint)result.Item2, (uint)result.Item3, (uint)result.Item4));
                    }
                }
            }

            // An entry with Key below 10 is then passed to OpColorCustom with its new target
            // gamut. In the branch without gamut info ledColorGamut stays null, so the method
            // returns here.
            if (curObj != null && curObj.Key < 10)
            {
                if (ledColorGamut == null || ledColorGamut.TargetColorGamnut == null)
                    return;

                OpColorCustom(new KeyAndValue
                {
                    Key = curObj.Key,
                    Value = ledColorGamut.TargetColorGamnut
                });
            }
        }

        #endregion
        #region 清空图片
        /// <summary>
        /// Rebuilds the gamut list, selects Key 0, sets 6500 as the temperature, clears points,
        /// gamut info, history and brightness values, and returns true.
        /// </summary>
        public bool ClearParams()
        {
            ColourGamut_ItemSource = InitGolorGamutItemSource();
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            ColorTemptureValue = 6500;
            ColorGamutGridSource = null;


            R_OriginalGamut = new System.Windows.Point();
            G_OriginalGamut = new System.Windows.Point();
            B_OriginalGamut = new System.Windows.Point();
            LedColorGamutInfo = null;
            InitHisCollect();
            BrightnessBefore = 0;
            BrightnessAfter = 0;
            PeakBrightness = 0;

            return true;

        }


        /// <summary>
        /// "---" is the placeholder text for each empty history field; the method returns true.
        /// </summary>
        public bool InitHisCollect()
        {
            IsShowWhitePoint = false;//是否显示白点
            IsBrightTime = "---";//亮度添加时间
            IsColorTempreture2 = false;//色温曲线一代或二代
            GrayAddDate = "---";//灰度添加日期
            ColorGamutAddDate = "---";//色域添加时间
            WhiteDotCoordinate = "---";//白点坐标
            return true;
        }
        #endregion

        #region 18Bit
        /// <summary>
        /// The setter stores the value first and sends only when SendCommand is set, editing is off
        /// and IsSelect is true. The splash window stays open for the whole send and is closed in
        /// finally.
        /// </summary>
        public bool Send18Bit
        {
            get { return send18Bit; }
            set
            {
                send18Bit = value;

                if (SendCommand && !ConstValue.Instance.IsEditing && IsSelect)
                {

                    try
                    {
                        Splasher.Show(typeof(WaitWindow), true);
                        Splasher.Status = ModeBase.GetLangStrEx("正在下发...","Sending");
                        if (!(Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null && Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0) || ConstValue.Instance.IsEditing)
                        {
                            // Returning here still runs the finally block but skips the
                            // RaisePropertyChanged at the end.
                            return;
                        }

                        var tupleScanboardCapability =
                            ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(
                                Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0],
                                512);
                        if (tupleScanboardCapability == null || !tupleScanboardCapability.Item1)
                        {
                            return;
                        }

                        _backUpData = tupleScanboardCapability.Item2;
                        
                        // The switch byte is 5 for on and 0 for off. A result other than Success
                        // resets the backing field to false, and the gamma steps below still use
                        // value.
                        if (ImageQualityCommon.Instance.ImageQualityCommand.Set18bitSwitc(new byte[] { (byte)(value ? 5 : 0) }) != ProtocalLibComomon.PackageResult.Success)
                        {
                            //发送失败，在下发过程中出现异常导致参数没发送成功，需要将本地18bit参数复位
                            send18Bit = false;
                            LogHelper.WriteLog(new MsgInfo { FileNamePath = PathEnum.log, Content = "18bit开关下发失败." });
                        }


                        // The table is rebuilt only when 18-bit V2 is supported.
                        if (ConstFunctionList.Instance.IsSupport18BitV2)
                        {
                            var brightgain = 107;
                            var gamma = 2.8f;
                            if (_backUpData != null && _backUpData.Length >= 512)
                            {
                                if (_backUpData[12] < 255)
                                {
                                    brightgain = _backUpData[12];
                                }
                                else
                                {
                                    brightgain = _backUpData[12] + ((_backUpData[504] << 8) | _backUpData[503]);
                                }

                                gamma = Collection.GrayCollect.CardGamma(_backUpData[0]);
                            }

                            // In this path the low-gray flag is byte 412 being 5, not bit 7 of
                            // byte 473.
                            var enableLow = _backUpData[412] == 5 ? true : false;
                            var max_gray = (uint)(_backUpData[94] << 8) | _backUpData[93];
                            var curgray = _backUpData[473] & 0x7F;

                            // Turning on shifts max gray left by up to 2 bits. With the flag off,
                            // gray depth also grows by that count, capped at 16: depth 14 becomes
                            // 16 with max gray times 4. Turning off keeps both values as read.
                            if (enableLow&&value)
                            {
                                int min2 = 16 - curgray > 2 ? 2 : 16 - curgray;
                                max_gray = ((((uint)(_backUpData[94] << 8) | _backUpData[93]) << min2));
                            }

                            if (!enableLow && value)
                            {
                                int min2 = 16 - curgray > 2 ? 2 : 16 - curgray;
                                curgray = curgray + 2 > 16 ? 16 : curgray + 2;
                                max_gray = ((((uint)(_backUpData[94] << 8) | _backUpData[93]) << min2));
                            }
                            // The first argument is the inverse of bit 7 of byte 473.
                            var arrGamma = Collection.Helper.Instance.Get16BitGammaTable((_backUpData[473] & 0x80) == 0x80 ? false : true,
                                max_gray,
                                curgray, gamma, brightgain);
                            if (arrGamma != null && arrGamma.Length != 0)
                            {
                                var conver16 = new byte[arrGamma.Length * 2];
                                for (var i = 0; i < arrGamma.Length; i++)
                                {
                                    conver16[i * 2] = (byte)arrGamma[i];
                                    conver16[(i * 2) + 1] = (byte)(arrGamma[i] >> 8);
                                }

                                // The possibly raised gray depth is set before the table, which is
                                // sent the same for all three colours.
                                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayDepth((byte)curgray);
                                ImageQualityCommon.Instance.ImageQualityCommand.Set16BitGammaTable(
                                    new Tuple<byte[], byte[], byte[]>(conver16, conver16, conver16), LEDColorType.NOVA_NULL);
                                
                                //34版本Gamma值也应同步修改
                                var m_gammaInfo = new GammaInfo()
                                {
                                    Value = (float)gamma,
                                    GammaTable = arrGamma
                                };
                                
                                // One GammaInfo instance is assigned to all three channels, so the
                                // Value writes that follow all set that one object. This happens
                                // only when RGammaInfo already exists.
                                if (m_gammaInfo != null&&CommonConstValue.Instance.ReceiverCardInstance?.VarData?.DisplayParam?.Gamma?.RGammaInfo!=null)
                                {
                                    //GammaInfo
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo = m_gammaInfo;
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.GGammaInfo= m_gammaInfo;
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.BGammaInfo = m_gammaInfo;
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value = m_gammaInfo.Value;
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.GGammaInfo.Value = m_gammaInfo.Value;
                                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.BGammaInfo.Value = m_gammaInfo.Value;
                                }
                            }
                            else
                            {
                                // Only a warning is logged; neither the gray depth nor a table is
                                // sent.
                                LogHelper.WriteLog(new MsgInfo { Content = "Send18Bit >> 开启18Bit+的时候，获取的Gamma表为null",FileNamePath = PathEnum.log,ErrLevel = ErrLevel.warning});
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        //其他异常也会将数据置为初始化状态、
                        send18Bit = false;
                        // Any exception also resets the backing field to false and logs the
                        // message.
                        LogHelper.WriteLog(new MsgInfo { FileNamePath = PathEnum.log, Content = "18bit开关下发异常: " + e.Message });
                    }
                    finally
                    {
                        Splasher.Close();
                    }

                    // Raised after the splash window closes, so the bound control reads send18Bit
                    // again, which may now be false after a failure.
                    RaisePropertyChanged("Send18Bit");
                }
            }
        }
        #endregion

        #region 色温加速
        /// <summary>
        /// Stores the flag and raises the change notification; nothing is sent to the device here.
        /// </summary>
        public bool IsColourTemperatureSpeedUp
        {
            get
            {
                return _isColourTemperatureSpeedUp;
            }
            set
            {
                _isColourTemperatureSpeedUp = value;
                RaisePropertyChanged("IsColourTemperatureSpeedUp");
            }
        }
        #endregion
    }
}
