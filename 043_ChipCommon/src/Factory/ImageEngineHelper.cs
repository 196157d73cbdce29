/*
 * Turns a receiver card's stored fine-grayscale calibration into packages ready to send, either
 * PackageRequest items or PDLayer.Bin.Block items, chosen by the generic type argument.
 * GetImageEnginePackage picks the coefficient set for the card's selected mode and requested
 * frequency. It emits R, G, B and magnitude packages, then appends a colour-gamut package when
 * that set has gamut data, stamping in a colour temperature from GetOrignalTempture.
 * GetColorGamutPackageList builds only the gamut package from a list of sets.
 * CroppingGrayCoefficient instead recomputes the coefficients from the card's image-quality
 * configuration, which GetConfigByJson converts into a typed dictionary.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Model;
using Common.ImageQuality.CommonData;
using Common.Log;
using Common.Public;
using Common.Public.Enums;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.UI.Wpf;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.Utilities.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ChipCommon.Factory
{
    /// <summary>
    /// 列表画质
    /// </summary>
    public class ImageEngineHelper
    {
        /// <summary>
        /// Returns null when the card has no calibration list, when the mode or frequency has no
        /// matching entry, or when any step throws. For a TSource other than the two package types,
        /// the list comes back empty. The mode name is Modes[SelectChipModelIndex], and only
        /// frequency.FixedValue is used to match.
        /// </summary>
        public static List<TSource> GetImageEnginePackage<TSource>(ReceiverCard receiver, AddFrequencyModel frequency)
        {
            List<TSource> listPackage = new List<TSource>();
            if (receiver == null
                || receiver.MutiModeCalibrationInfo == null
                || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList == null
                || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList.Count == 0)
            {
                return null;
            }

            try
            {
                OneMutiModePreciseGrayscaleCoef oneMutiModePre = null;
                if (receiver.MutiModeCalibrationInfo == null || receiver.MutiModeCalibrationInfo.PreciseGrayscaleCoefsList == null)
                {
                    return null;
                }
                // An out-of-range SelectChipModelIndex throws here, and the catch below turns it
                // into null.
                oneMutiModePre = receiver.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(item => item.ModeName == receiver.Modes[receiver.SelectChipModelIndex]);
                // The first entry whose FixedValue equals the request is chosen; for example, with
                // entries for 60 and 120 and a request of 120, the second entry is used.
                var oneFrequencyPreGrayScale = oneMutiModePre?.PreciseGrayscaleCoefsList?.Find(item => item.FixedValue == frequency.FixedValue);
                byte[] rCoeffs = oneFrequencyPreGrayScale?.RGrayCoefData;
                byte[] gCoeffs = oneFrequencyPreGrayScale?.GGrayCoefData;
                byte[] bCoeffs = oneFrequencyPreGrayScale?.BGrayCoefData;
                byte[] magnitudes = oneFrequencyPreGrayScale?.Magnitude;

                var isGammaCorrectCurrent = receiver.Program?.IniInfo?.functions?.FirstOrDefault(f => f.Byte == "0x0200022d" && f.Bit == 7);
                if (oneMutiModePre?.PreciseGrayscaleCoefsList == null)
                {
                    return null;
                }

                if (oneFrequencyPreGrayScale == null)
                {
                    return null;
                }

                rCoeffs = oneFrequencyPreGrayScale.RGrayCoefData;
                gCoeffs = oneFrequencyPreGrayScale.GGrayCoefData;
                bCoeffs = oneFrequencyPreGrayScale.BGrayCoefData;
                magnitudes = oneFrequencyPreGrayScale.Magnitude;

                // PackageRequest output always gets all four packages, even when a coefficient
                // array is null. Only the magnitude package uses a non-zero offset, 474.
                if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
                {
                    // 细灰系数
                    listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = rCoeffs, TagAddr = 0x4c, Offset = 0 }));
                    listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = gCoeffs, TagAddr = 0x4d, Offset = 0 }));
                    listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = bCoeffs, TagAddr = 0x4e, Offset = 0 }));
                    listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { DataFour = magnitudes, TagAddr = 0xa0, Offset = 474 }));
                }
                else if (typeof(TSource) == typeof(PDLayer.Bin.Block))
                {
                    // Block output skips any null or empty array, so it can hold zero to four
                    // coefficient blocks before any gamut blocks.
                    if (rCoeffs != null && rCoeffs.Any())
                    {
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(rCoeffs, 0x21000000u, 0, 0, 0)));
                    }

                    if (gCoeffs != null && gCoeffs.Any())
                    {
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(gCoeffs, 0x22000000u, 0, 0, 0)));
                    }

                    if (bCoeffs != null && bCoeffs.Any())
                    {
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(bCoeffs, 0x23000000u, 0, 0, 0)));
                    }

                    if (magnitudes != null && magnitudes.Any())
                    {
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(magnitudes, 0x020001DAu, 0, 0, 0)));
                    }
                }

                // Default gamut buffer: 100 bytes of 0xFF with byte 1 set to 0x05. It is only sent
                // when the entry has gamut data.
                byte[] colorData = new byte[100];
                for (int i = 0; i < colorData.Length; i++)
                {
                    colorData[i] = 0xFF;
                }
                colorData[1] = 0x05;

                //db工程需要最后开启色域配置
                if (oneFrequencyPreGrayScale != null && oneFrequencyPreGrayScale.IsHaveColorGamut == true
                    && oneFrequencyPreGrayScale?.ColorManageData != null
                    && oneFrequencyPreGrayScale?.ColorManageData?.Length > 0)
                {
                    // Data longer than 100 bytes is cut to the first 100 bytes. Shorter data
                    // is copied into the start of the default buffer.
                    if (oneFrequencyPreGrayScale.ColorManageData.Length > colorData.Length)
                    {
                        Array.Copy(oneFrequencyPreGrayScale.ColorManageData, 0, colorData, 0, colorData.Length);
                    }
                    else
                    {
                        Array.Copy(oneFrequencyPreGrayScale.ColorManageData, 0, colorData, 0, oneFrequencyPreGrayScale.ColorManageData.Length);
                    }

                    // Colour temperature is stored little-endian at 0x62 and 0x63; for example,
                    // 6500 (0x1964) writes 0x64 then 0x19.
                    int orignaltemp = GetOrignalTempture(oneFrequencyPreGrayScale);
                    // Offsets 0x62 and 0x63 are bytes 98 and 99, the last two of the buffer. They
                    // are written after the copy, so they replace whatever the copied data held
                    // there.
                    colorData[0x62] = (byte)orignaltemp;
                    colorData[0x63] = (byte)(orignaltemp >> 8);
                    //为色域配置 
                    colorData[0] = 0x05;
                    // Bytes 0 and 1 are set after the copy as well, so the header is the same
                    // whatever the stored data begins with.
                    colorData[1] = 0x05;

                    // The gamut package is added last, after the coefficient packages. The
                    // PackageRequest form uses a sleep time of 1000. The Block form adds the gamut
                    // block and then a one-byte 0x0D block whose third GetBlock argument is 500.
                    if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
                    {
                        listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest() { TagAddr = 0x37, DataFour = colorData, Offset = 0x300, SleepTime = 1000 }));
                    }
                    else if (typeof(TSource) == typeof(PDLayer.Bin.Block))
                    {
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(colorData, 0x12000000u, 0, 0, 0)));
                        listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(new byte[] { 0x0D }, 0x01000011u, 500, 0, 0)));
                    }
                }

                return listPackage;
            }
            catch (Exception ex)
            {
                // Errors go only to debug output, not to LogHelper, and the caller gets null just
                // as it does for missing data.
                System.Diagnostics.Debug.WriteLine("获取画质引擎数据异常：" + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// 裁切灰度系数
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public static Tuple<byte[], byte[], byte[], byte[]> CroppingGrayCoefficient(ReceiverCard receiver, AddFrequencyModel frequency)
        {
            // Returned when nothing matches or when coefficient generation fails: a tuple holding
            // four nulls, not a null tuple.
            Tuple<byte[], byte[], byte[], byte[]> empty = Tuple.Create<byte[], byte[], byte[], byte[]>(null, null, null, null);
            bool isHighValid = !receiver.ConstData.CapabilityParam.IsHighValid;
            uint dataDepth = receiver.ConstData.CapabilityParam.GrayDepth;
            // The gamma table is built from the card's gray depth, the negation of
            // CapabilityParam.IsHighValid and the maximum gamma, and is passed to GetFineGrayCoef
            // below.
            int[] grayGammaTable = FineGrayCoefManger.CroppingGrayGammaTable(dataDepth, isHighValid, (int)receiver.ConstData.CapabilityParam.MaxGamma);
            Dictionary<CollectModelParent, ImageEngineCollectInfo> config = GetConfigByJson(receiver);
            // An out-of-range SelectChipModelIndex throws here, and this method has no try block
            // to catch it.
            string currentModeName = receiver.Modes[receiver.SelectChipModelIndex];
            // A fixed frequency is matched on FixedValue and any other type on RangeValueMax; for
            // example, a range of 50 to 120 looks up CollectHz 120.
            float currentFrequency = frequency.FrequencyType == FrequencyTypeEnum.Fixed ? frequency.FixedValue : frequency.RangeValueMax;
            // Keys are compared through reflection on their runtime type. ModeName must equal the
            // selected mode name first; then CollectHz is converted to text, parsed as a float and
            // compared exactly with currentFrequency. The parse runs only for keys whose mode
            // matched, and a parse failure propagates to the caller.
            KeyValuePair<CollectModelParent, ImageEngineCollectInfo> item = (from x in config
                                                                             where x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == currentModeName && float.Parse(x.Key.GetType().GetProperty("CollectHz")?.GetValue(x.Key, null).ToString()) == currentFrequency
                                                                             select x).FirstOrDefault<KeyValuePair<CollectModelParent, ImageEngineCollectInfo>>();
            // FirstOrDefault on a sequence of KeyValuePair returns a default pair, so a missing
            // match shows up as a null Value.
            if (item.Value == null)
            {
                return empty;
            }

            LEDFineGrayInfo fgrayInfo = item.Value.FineGrayInfo;
            if (item.Value.ImageQualityConfig != null)
            {

                // GetFineGrayCoef may replace fgrayInfo through ref. Its four arrays are returned
                // only when it reports success; a null ImageQualityConfig or a false result gives
                // the empty tuple.
                if (FineGrayCoefManger.GetFineGrayCoef(ref fgrayInfo, grayGammaTable, item.Value.ImageQualityConfig.IsCheckStartGrayLevel, item.Value.ImageQualityConfig.SelectGrayLevelR, item.Value.ImageQualityConfig.SelectGrayLevelG, item.Value.ImageQualityConfig.SelectGrayLevelB, (int)receiver.ConstData.CapabilityParam.MaxGamma))
                {
                    return Tuple.Create<byte[], byte[], byte[], byte[]>(fgrayInfo.RGrayCoeffs, fgrayInfo.GGrayCoeffs, fgrayInfo.BGrayCoeffs, fgrayInfo.Magnitudes);
                }
            }
            return empty;
        }

        /// <summary>
        /// Builds a typed copy of card.ChipListImageQuality. That property must hold a
        /// Dictionary&lt;object, object&gt;, or the cast throws.
        /// </summary>
        public static Dictionary<CollectModelParent, ImageEngineCollectInfo> GetConfigByJson(ReceiverCard card)
        {
            Dictionary<CollectModelParent, ImageEngineCollectInfo> dictionary = new Dictionary<CollectModelParent, ImageEngineCollectInfo>();
            foreach (KeyValuePair<object, object> keyValuePair in (Dictionary<object, object>)card.ChipListImageQuality)
            {
                CollectModelParent collectModelParent = null;
                ImageEngineCollectInfo imageEngineCollectInfo = null;
                // Keys and values already of the target type are reused as they are. Any other
                // entry is deserialized from the JSON text its ToString returns.
                if (!(keyValuePair.Key is CollectModelParent))
                {
                    collectModelParent = Commom.Helper.JsonHelper.FromJson<CollectModelParent>(keyValuePair.Key.ToString());
                }
                else
                {
                    collectModelParent = (CollectModelParent)keyValuePair.Key;
                }
                if (!(keyValuePair.Value is ImageEngineCollectInfo))
                {
                    imageEngineCollectInfo = Commom.Helper.JsonHelper.FromJson<ImageEngineCollectInfo>(keyValuePair.Value.ToString());
                }
                else
                {
                    imageEngineCollectInfo = (ImageEngineCollectInfo)keyValuePair.Value;
                }
                // Assigning through the indexer lets a later entry with an equal key replace an
                // earlier one instead of throwing.
                dictionary[collectModelParent] = imageEngineCollectInfo;
            }
            return dictionary;
        }


        /// <summary>
        /// 获取色域配置包
        /// </summary>
        /// <param name="grayscaleCoefsList"></param>
        /// <returns></returns>
        public static List<TSource> GetColorGamutPackageList<TSource>(List<PreciseGrayscaleCoef> grayscaleCoefsList)
        {
            List<TSource> listPackage = new List<TSource>();
            // The default buffer is 256 bytes of 0xFF with byte 1 set to 0x05. It is sent when no
            // entry has gamut data, which includes a null or empty list.
            byte[] colorData = new byte[256];
            for (int i = 0; i < colorData.Length; i++)
            {
                colorData[i] = 0xFF;
            }
            colorData[1] = 0x05;

            if (grayscaleCoefsList != null && grayscaleCoefsList.Count > 0)
            {
                foreach (var item in grayscaleCoefsList)
                {
                    if (item.IsHaveColorGamut && item.ColorManageData != null && item.ColorManageData.Length > 0)
                    {
                        // The first entry with gamut data is used as is, not copied. The two
                        // header bytes are written into that entry's own array, and the package
                        // length is that array's length rather than 256.
                        colorData = item.ColorManageData;
                        colorData[0] = 0x05;
                        colorData[1] = 0x05;
                        break;
                    }
                }
            }

            // PackageRequest form: no sleep, Timeout 2000 and AfterTimeout 100. Block form: the
            // gamut block, then a one-byte 0x0D block whose last three GetBlock arguments are 0,
            // 2000 and 100.
            if (typeof(TSource) == typeof(Nova.DMLayer.Common.Data.PackageRequest))
            {
                listPackage.Add((TSource)GetPackage(new Nova.DMLayer.Common.Data.PackageRequest()
                {
                    TagAddr = 0x37,
                    DataFour = colorData,
                    Offset = 0x300,
                    SleepTime = 0,
                    Timeout = 2000,
                    AfterTimeout = 100
                }));
            }
            else if (typeof(TSource) == typeof(PDLayer.Bin.Block))
            {
                listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(colorData, 0x12000000u, 0, 0, 0)));
                listPackage.Add((TSource)GetPackage(Nova.DMLayer.Common.Data.SendPackage.GetBlock(new byte[] { 0x0D }, 0x01000011u, 0, 2000, 100)));
            }

            return listPackage;
        }

        #region 私有方法

        /// <summary>
        /// Returns its argument as object so callers can cast it to TSource. A direct cast from
        /// PackageRequest or Block to a generic TSource does not compile, and the callers' typeof
        /// checks make the cast succeed at run time.
        /// </summary>
        public static object GetPackage<TSource>(TSource packageRequest)
        {
            return packageRequest;
        }


        /// <summary>
        /// 获取色温值
        /// </summary>
        /// <param name="oneFrequencyPreGrayScale"></param>
        /// <returns></returns>
        private static int GetOrignalTempture(PreciseGrayscaleCoef oneFrequencyPreGrayScale)
        {
            // Returns 0 when there is no gamut data, when no General LED entry exists, or when the
            // conversion result is null or has a negative first value.
            int temp = 0;
            if (oneFrequencyPreGrayScale != null
                && oneFrequencyPreGrayScale.LEDColorGamnut != null && oneFrequencyPreGrayScale.LEDColorGamnut.ColorItemList != null)
            {
                // Only the first entry whose LED type is General is used.
                var item = oneFrequencyPreGrayScale.LEDColorGamnut.ColorItemList.Find(x => x.ColLedType == Nova.DMLayer.Object.LedType.General);
                if (item == null)
                {
                    return 0;
                }

                // The temperature comes from that LED's Cx and Cy values. Item2 is truncated when
                // cast to int, so 6499.8 becomes 6499.
                Tuple<double, double> retvalue = Common.ImageQuality.CommonData.ColorManagerCoefConvert.GetTemperatureFromXY((double)item.LedCx, (double)item.LedCy);
                if (retvalue != null && retvalue.Item1 >= 0)
                {
                    temp = (int)retvalue.Item2;
                }
            }
            return temp;
        }
        #endregion

    }
}
