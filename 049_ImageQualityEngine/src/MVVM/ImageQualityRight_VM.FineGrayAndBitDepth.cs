/*
 * Sends fine-gray correction data and bit-depth settings to the scan board, and holds the bindings
 * for bit width, bit depth and skip-gray levels. CroppingGrayGammaTableToFineGrayCoefficient has
 * two paths. With the switch off, or the new 22-bit scheme unsupported, it writes the low-gray and
 * gamma bytes and clears two switch bytes. Otherwise it builds coefficient, magnitude and
 * skip-gray tables from stored fine-gray measurements and the device's gamma table, then uploads
 * them. It then writes the bit width, the gamma bit depth and the two switch bytes. The bound
 * selections are read at send time, and ImportFineGrayInfo and SetSwitches change the shared
 * imageEngineCollectInfo that the send can fall back to.
 */
using Common.Public.Models;
using Controls.MessageBox;
using GalaSoft.MvvmLight.CommandWpf;
using LangStrResource;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using System;
using System.Collections.Generic;
using System.Windows;
using Common.ImageQuality.CommonData;
using ImageQuality;
using ImageQualityEngine.MVVM;
using Microsoft.Win32;
using Singleton;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using WinForms = System.Windows.Forms;
using Orientation = System.Windows.Controls.Orientation;
using Common.Log;
using ScanBoardAccessor.Opration;
using Common.Params;
using ImageQualityEngine.Collection;
using Newtonsoft.Json;
using ScanBoardAccessor;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using LiveCharts;
using File = System.IO.File;
using Common.ImageQuality;
using InteractiveDataDisplay.WPF;
using System.Windows.Shapes;
using System.Collections.Concurrent;
using LineSeries = InteractiveDataDisplay.WPF.LineGraph;
using Path = System.IO.Path;
using FrameWork.GlobalCommon;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using ChipManager = Nova.DMLayer.Object.ChipManager;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : GalaSoft.MvvmLight.ViewModelBase, IDisposable
    {
        #region Properties

        /// <summary>B22新老协议切换，方便调试生成参数
        /// 当前需求：老方案需要下发灰阶，生成二次&色坐标;新方案需要下发系数校正表
        /// </summary>
        public void CroppingGrayGammaTableToFineGrayCoefficient(bool coeficentSwitch)
        {
            CollectModel currentKey;
            // Item2 of this read-back supplies bytes 465 and 466, which seed the low-gray and
            // gamma-compensation values when the device supports the new 22-bit scheme.
            var tuple = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
            // This branch also runs when the switch is on but IsSupportNew22bit is false, so the
            // coefficient path needs both to be true.
            if (!(coeficentSwitch && ConstFunctionList.Instance.IsSupportNew22bit))
            {
                // The two bytes start at 060003d1: the read-back bytes 465 and 466 when 22-bit is
                // supported, otherwise the fixed pair 2 and 0.
                ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(new byte[2]
                 {
                    ConstFunctionList.Instance.IsSupportNew22bit ? tuple.Item2?.ElementAtOrDefault(465) ?? (byte)2 : (byte)2,
                    ConstFunctionList.Instance.IsSupportNew22bit ? tuple.Item2?.ElementAtOrDefault(466) ?? (byte)0 : (byte)0,
                 }, null, false, "060003d1"); //写入两个字节数据
                // Two zero bytes at 0x020004C3 turn off both switches that the coefficient path
                // later sets from sd5 and sd6.
                ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x020004C3,
                    DataThree = new byte[2],
                });
            }
            else
            {
                //发送FineGrayCoefficient集合相关数据
                bool _needWriteDefaultFromCommin = false;
                // If no stored config exists, a one-entry dictionary wraps the current collect
                // model and imageEngineCollectInfo. The flag then sends every later write to the
                // default or CBB addresses instead of the per-frame-rate blocks.
                var dic = ImageQuiltyHelper.GetConfigByJson(CommonConstValue.Instance.ReceiverCardInstance);
                if (dic == null)
                {
                    _needWriteDefaultFromCommin = true;
                    dic = new Dictionary<CollectModelParent, ImageEngineCollectInfo>
                   {
                          {ImageQualityLeft_VM?.SelectCollectModel,imageEngineCollectInfo }
                   };
                }
                currentKey = ImageQualityLeft_VM.SelectCollectModel;
                // An entry matches only when both the mode name and the collect frequency equal
                // the current selection; otherwise the method logs and returns before writing
                // anything.
                var item = dic.FirstOrDefault(w => w.Key.ModeName == currentKey?.ModeName && w.Key.CollectHz == currentKey?.CollectHz).Value;
                if (item == null)
                {
                    LogHelper.WriteLog("ImageQualityEngine.RightVM.CroppingGrayGammaTableToFineGrayCoefficient", "no match imageEngineCollectinfo", ErrLevel.Error);
                    return;
                }
                var fineGrayInfo = item?.FineGrayInfo;
                // All three colour measurement lists must be present and non-empty before any
                // coefficients are built.
                if (fineGrayInfo == null || !(fineGrayInfo.RMeasure?.Any() == true) || !(fineGrayInfo.GMeasure?.Any() == true) || !(fineGrayInfo.BMeasure?.Any() == true))
                {
                    NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("精细灰度系数为空，无法开启", "Cabinet_ImageEngineCoeffineTip"));
                }
                else
                {
                    // A 1280-byte capability block is read. The fields used below come from
                    // offsets 93–94, 472, 473, 0x4C3 and 0x4C4.
                    var data = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 1280);
                    if (!data.Item1)
                    {
                        NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink"));
                        return;
                    }
                    var LUTCapacityData = data.Item2;
                    // Bit 7 of byte 473 clear sets lkhs; the low seven bits choose which gamma
                    // table the file lookup returns.
                    bool lkhs = (LUTCapacityData[473] & 0x80) == 0;
                    byte sd3 = (byte)(LUTCapacityData[473] & 0x7f);
                    var gamma = ImageQualityEngine.Collection.Helper.Instance.GetGammaArrayFromFile(sd3, lkhs);
                    var list = new List<int>();
                    // The maximum gray is little-endian across bytes 93 and 94, e.g. 0x00 and 0x10
                    // give 4096.
                    int grayMax = LUTCapacityData[93] | (LUTCapacityData[94] << 8);
                    // If no gamma table is found, the list stays empty and is still passed to
                    // GetFineGrayCoef.
                    if (gamma != null && gamma.Length > 0)
                    {
                        list = gamma.ToList();
                        // When lkhs is set, only entries up to grayMax - 1 are kept, and the list
                        // then ends with grayMax - 1; with grayMax 4096, entries of 4096 or more
                        // are dropped and 4095 is appended.
                        if (lkhs)
                        {
                            list.Clear();
                            for (int i = 0; i < gamma.Length; i++)
                            {
                                if (gamma[i] <= grayMax - 1)
                                {
                                    list.Add(gamma[i]);
                                }
                            }
                            if (!list.Contains(grayMax))
                            {
                                list.Add(grayMax - 1);
                            }
                        }
                    }
                    int sw = 0;
                    bool sd5 = false;
                    bool sd6 = false;
                    // With a stored config, sw is the position of the frequency default whose
                    // fixed value or range maximum equals the collect rate. The per-rate addresses
                    // below use it, e.g. sw = 1 gives 0x37010800 for the coefficients.
                    if (!_needWriteDefaultFromCommin)
                    {
                        var chiplist = CommonConstValue.Instance.ReceiverCardInstance.ChipList.FirstOrDefault(x => (x as ChipCommon.Interfaces.IChipCommon).ModeName == currentKey.ModeName) as ChipCommon.Interfaces.IChipCommon;
                        var frequencyIndex = chiplist.FrequencyDefaults.IndexOf(chiplist.FrequencyDefaults.FirstOrDefault(x => x.FixedValue == currentKey.CollectHz || x.RangeValueMax == currentKey.CollectHz));
                        // A rate that matches no frequency default has no address block to send to.
                        if (frequencyIndex < 0)
                        {
                            NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink"));
                            return;
                        }
                        sw = frequencyIndex;
                    }
                    else
                    {
                        // On the fallback path, each switch is on only when its capability byte
                        // equals 0x55. The gamma parameters take the selected bit depth and the
                        // read-back bytes 466 and 465, defaulting to 0 and 2. On the other path
                        // these parameters keep whatever values they already hold.
                        sd5 = data.Item2[0x4C3] == (byte)0x55;
                        sd6 = data.Item2[0x4C4] == (byte)0x55;
                        ChipManager.NewGammaParam.data_path_bit_depth = SelectBitDepth;
                        ChipManager.NewGammaParam.gamma_comp = ConstFunctionList.Instance.IsSupportNew22bit ? tuple.Item2?.ElementAtOrDefault(466) ?? 0 : 0;
                        ChipManager.NewGammaParam.lowgray_set = ConstFunctionList.Instance.IsSupportNew22bit ? tuple.Item2?.ElementAtOrDefault(465) ?? 2 : 2;
                    }
                    //系数校正表完整性（灰阶二次曲线、灰阶线、远离能量点）
                    if (!FineGrayCoefManger.GetFineGrayCoef(ref fineGrayInfo, list.ToArray(), IsCheckStartGrayLevel, SelectGrayLevelR, SelectGrayLevelG, SelectGrayLevelB, grayMax))
                    {
                        NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("缺少必要参数，跳过灰阶错误，请联系开发人员。", "img_22bit1"));
                        return;
                    }
                    // Coefficients go to 370{sw}0800 for a stored config, or to address 0x00 on
                    // the fallback path unless the CBB scan layout supplies its own default
                    // address.
                    var baseAddr = _needWriteDefaultFromCommin ? 0x00 : Convert.ToUInt32($"370{sw}0800", 16);
                    //RGB系数校正表
                    if (Common.Params.ConstFunctionList.Instance.IsSupportScanCbb && _needWriteDefaultFromCommin)
                        baseAddr = Common.Params.ConstValue.Instance.GrayCoefficientCBBAddr;
                    // Each upload must return 0x00 to continue. A failure returns at once and
                    // leaves earlier writes on the board.
                    if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[], byte[], byte[]>(fineGrayInfo.RGrayCoeffs, fineGrayInfo.GGrayCoeffs, fineGrayInfo.BGrayCoeffs), null, false, baseAddr) != 0x00)
                        return;
                    //数量级
                    if (Common.Params.ConstFunctionList.Instance.IsSupportScanCbb)
                    {
                        // Each frame rate's magnitudes lie 0x2000 apart from 0x37000201: sw = 0 gives
                        // 0x37000201, and sw = 1 gives 0x37002201.
                        baseAddr = _needWriteDefaultFromCommin ? Common.Params.ConstValue.Instance.GrayMagnitudeCBBAddr : (uint)(0x37000201 + sw * 0x2000);
                        if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(fineGrayInfo.Magnitudes, null, false, baseAddr) != 0x00)
                            return;
                    }
                    else
                    {
                        // Without the CBB layout, magnitudes go to 370{sw}2000, e.g. 0x37002000
                        // for sw = 0.
                        baseAddr = _needWriteDefaultFromCommin ? 0x00 : Convert.ToUInt32($"370{sw}2000", 16);
                        if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(fineGrayInfo.Magnitudes, null, false, baseAddr) != 0x00)
                            return;
                    }
                    //跳过灰阶开关
                    baseAddr = _needWriteDefaultFromCommin ? 0x00 : Convert.ToUInt32($"370{sw}2012", 16);
                    // Three skip-gray bytes are written: 0x55 to enable, then R in the low nibble
                    // and G in the high nibble, then B. For example R = 3 and G = 5 pack to 0x53.
                    if (ImageQualityCommon.Instance.ImageQualityCommand.UploadSkipGray(new byte[] { (byte)(IsCheckStartGrayLevel ? 0x55 : 0x00), (byte)(SelectGrayLevelR + (SelectGrayLevelG << 4)), (byte)SelectGrayLevelB }, baseAddr) != 0x00)
                        return;
                    // The first named model parameter set, when present, overrides both switches
                    // and both gamma values chosen above.
                    var strConfig = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance?.ModelCommonParams?.OfType<Tuple<string, ModelCommonParam>>()?.ToList()?.FirstOrDefault();
                    if (!string.IsNullOrEmpty(strConfig?.Item1))
                    {
                        sd5 = strConfig.Item2.IsCheckAirspace;
                        sd6 = strConfig.Item2.PhaseJitter;
                        ChipManager.NewGammaParam.gamma_comp = strConfig.Item2.GrayNumber;
                        ChipManager.NewGammaParam.lowgray_set = strConfig.Item2.GrayCoefficient;
                    }
                    // gamma_comp goes to 060003d2 and lowgray_set to 060003d1, the same two
                    // addresses the two-byte write in the other path covers.
                    ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(new byte[1] { (byte)ChipManager.NewGammaParam.gamma_comp }, null, false, "060003d2");
                    ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(new byte[1] { (byte)ChipManager.NewGammaParam.lowgray_set }, null, false, "060003d1");
                    // Register 0x0200019C is read first so that its low three bits survive the
                    // bit-width write below.
                    var dataByte = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.ReadData(new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200019C,
                        Length = 1,
                    });
                    // Bits 0–2 are kept and the bit width is shifted to bit 4 upward; bit 3 ends
                    // up cleared. Reading 0x2F with width 2 gives 0x07 | 0x20 = 0x27.
                    var setRegvalue = (dataByte.Data[0] & 0x07) | (byte)(SelectBitWide << 4);
                    //发送位宽
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200019C,
                        DataThree = new byte[1] { (byte)(setRegvalue) },
                    });
                    // & binds tighter than |, so bit 7 of byte 472 is kept and the selected depth
                    // is ORed into the low bits: 0x80 with depth 12 gives 0x8C.
                    var val = (byte)(LUTCapacityData[472] & 0x80 | SelectBitDepth);
                    //发送GAMMA位深
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001D8,
                        DataThree = new byte[1] { (byte)val },
                    });
                    // Only a stored config also copies the bit width and depth into the frame
                    // rate's block at 370{sw}2010 and 370{sw}2011.
                    if (!_needWriteDefaultFromCommin)
                    {
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                        {
                            ScanboardAddr = Convert.ToUInt32($"370{sw}2010", 16),
                            DataThree = new byte[] { (byte)SelectBitWide },
                        });
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                        {
                            ScanboardAddr = Convert.ToUInt32($"370{sw}2011", 16),
                            DataThree = new byte[] { (byte)(val) },
                        });
                    }
                    //先写空间时序函数,再写相位噪点启动开关
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                    {
                        ScanboardAddr = 0x020004C3,
                        DataThree = new byte[2] { (byte)(sd5 ? 0x55 : 0x00), (byte)(sd6 ? 0x55 : 0x00) },
                    });
                }
            }
        }

        #endregion

        #region Lifetime

        /// <summary>
        /// disposedValue makes the language-switch unsubscription happen once, whether it comes
        /// from Dispose or the finalizer; the disposing branch does nothing extra.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer passes false, which still unsubscribes from SwitchLanguage.
        /// </summary>
        ~ImageQualityRight_VM()
        {
            // disposing = false 销毁非托管资源 
            Dispose(false);
        }
        #endregion

        #region Bindings

        public ObservableCollection<int> BitWideItemSource
        {
            get { return bitWideItemSource; }
            set
            {
                bitWideItemSource = value;
                RaisePropertyChanged("BitWideItemSource");
            }
        }

        public int SelectBitWide
        {
            get { return selectBitWide; }
            set
            {
                selectBitWide = value;
                RaisePropertyChanged("SelectBitWide");
            }
        }

        /// <summary>
        /// The setter raises no change notification, unlike the bit-width source.
        /// </summary>
        public ObservableCollection<string> BitDepthItemSource
        {
            get { return bitDepthItemSource; }
            set { bitDepthItemSource = value; }
        }

        /// <summary>
        /// The number is parsed after removing "bit", so "12bit" gives 12. int.Parse throws
        /// FormatException for any other text left over, and a null value throws before parsing.
        /// Both property names are raised because the two fields stay paired.
        /// </summary>
        public string SelectBitDepthItem
        {
            get { return selectBitDepthItem; }
            set
            {
                selectBitDepthItem = value;
                selectBitDepth = int.Parse(selectBitDepthItem.Replace("bit", ""));
                RaisePropertyChanged("SelectBitDepthItem");
                RaisePropertyChanged("SelectBitDepth");
            }
        }

        /// <summary>
        /// Assigning a number selects the first list entry that starts with its digits, e.g. 14
        /// gives "14bit", or null when none does.
        /// </summary>
        public int SelectBitDepth
        {
            get { return selectBitDepth; }
            set
            {
                selectBitDepth = value;
                selectBitDepthItem = BitDepthItemSource.FirstOrDefault(f => f.StartsWith(value.ToString()));
                RaisePropertyChanged("SelectBitDepth");
                RaisePropertyChanged("SelectBitDepthItem");
            }
        }

        /// <summary>
        /// This flag enables skip-gray in the coefficient build and becomes the 0x55 or 0x00 first
        /// byte of the skip-gray upload.
        /// </summary>
        public bool IsCheckStartGrayLevel
        {
            get { return isCheckStartGrayLevel; }
            set { isCheckStartGrayLevel = value; }
        }

        public ObservableCollection<int> GrayLevelItemSource
        {
            get { return grayLevelItemSource; }
            set { grayLevelItemSource = value; }
        }

        /// <summary>
        /// R, G and B levels are packed into the skip-gray bytes, with R and G sharing one byte as
        /// two nibbles.
        /// </summary>
        public int SelectGrayLevelR
        {
            get { return selectGrayLevelR; }
            set
            {
                selectGrayLevelR = value;
                RaisePropertyChanged("SelectGrayLevelR");
            }
        }

        public int SelectGrayLevelG
        {
            get { return selectGrayLevelG; }
            set
            {
                selectGrayLevelG = value;
                RaisePropertyChanged("SelectGrayLevelG");
            }
        }

        public int SelectGrayLevelB
        {
            get { return selectGrayLevelB; }
            set
            {
                selectGrayLevelB = value;
                RaisePropertyChanged("SelectGrayLevelB");
            }
        }

        /// <summary>
        /// Visible whenever the new 22-bit scheme is supported. Otherwise it is visible only if the
        /// receiver card's INI function list has an enabled entry for byte 0x0200022d
        /// (case-insensitive) bit 7.
        /// </summary>
        public bool EffectiveDebugVisible
        {
            get
            {
                if (ConstFunctionList.Instance.IsSupportNew22bit)
                    return true;
                var function = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance?.Program?.IniInfo?.functions?
                    .FirstOrDefault(f => f.Byte?.ToLower() == "0x0200022d" && f.Bit == 7 && f.Enable);
                return function != null;
            }
        }

        /// <summary>
        /// Does nothing when the collect info or its quality config is null; otherwise it records
        /// the 22-bit and fine-gray switches.
        /// </summary>
        public void SetSwitches(bool switch22bit, bool switchFineGray)
        {
            if (imageEngineCollectInfo?.ImageQualityConfig == null)
                return;
            imageEngineCollectInfo.ImageQualityConfig.IsO22bit = switch22bit;
            imageEngineCollectInfo.ImageQualityConfig.IsOGrayscale = switchFineGray;
        }

        /// <summary>
        /// The imported data becomes the fine-gray source when no stored config exists, because the
        /// fallback dictionary wraps this same imageEngineCollectInfo.
        /// </summary>
        public void ImportFineGrayInfo(LEDFineGrayInfo lEDFineGray)
        {
            if (imageEngineCollectInfo == null)
                return;
            imageEngineCollectInfo.FineGrayInfo = lEDFineGray;
        }

        #endregion
    }

    /// <summary>
    /// A variant whose Init calls InitParams with the collect model and returns true, without using
    /// extendItemSource.
    /// </summary>
    public class ImageQualityRight_VM_exe : ImageQualityRight_VM
    {
        #region 线程
        public override bool Init(CollectModel temp, ObservableCollection<KeyAndValue> extendItemSource)
        {
            InitParams(temp);
            return true;
        }
        #endregion

        #region Method
        public ImageQualityRight_VM_exe()
        {
            IsCollectionSpeedUpVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Resets charts and colour-gamut state to fixed defaults: automatic selection, gamut key
        /// 0, brightness limits 750 and 1500, strength level 8, and every engine switch off.
        /// </summary>
        public override void InitParams(CollectModel temp, ObservableCollection<KeyAndValue> keyAndValues = null)
        {
            PhaseChartValues?.Clear();
            PhaseChartValuesBlue?.Clear();
            PhaseChartValuesGreen?.Clear();
            ColourGamut_ItemSource = InitGolorGamutItemSource();
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            BrightnessBur = false;
            BrightnessBefore = 0;
            BrightnessAfter = 0;
            IsEnbleEdit = false;
            IsManualSelect = false;
            IsAdvanceSelect = false;
            IsAutoSelect = true;
            LedColorGamutInfo = null;
            ColorGamutGridSource = null;
            ColorCoverage = string.Empty;
            ColorUtilizationRate = string.Empty;
            WhiteDotCoordinate = string.Empty;
            WhiteDotCoordinatePoint = new Point(0, 0);
            WhiteLum = 0;
            WhiteLumStr = "0 nit";
            ColorGamutAddDate = string.Empty;
            IsOpenMagicGray = false;
            IsOpen22bit = false;
            IsOpenGrayscale = false;
            Max_Brightness = 750;
            PeakBrightness = 1500;
            IsOpenDyEngine = false;
            StrengLevel = 8;
            IsCollectionSpeedUpVisibility = Visibility.Collapsed;
        }
        #endregion
    }
}
