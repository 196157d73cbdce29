/*
 * Looks up gray-scale OE tables stored in serialized data files and derives chip register values
 * from them. Most queries call GetGraySacleInfo, which reloads the table for the chip through
 * GetGrayInfo on every call and picks the first entry matching the gray depth and sub-field count.
 * GetHighAndLowPartsList then splits that entry's OE widths into a high and a low part, and the
 * counts, minimums, maximums and weights are read from those parts or from the power-of-two "B
 * zone" test. Other members compute sub-field numbers per reference from fixed tables, spread them
 * over parts, and pack OE bytes for sending. The only state that calls share is the data files, so
 * no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrayScaleInfo;
using Nova.DMLayer.Common;
using Nova.GrayLevelFileInfo;
using Commom.Helper;
using System.Windows;
using System.Windows.Controls;
using Nova.DMLayer.Object.CapabilityParam;
using Nova.Controls;
using Nova.Controls.Attribute;
using Nova.PDLayer.Plugins.ChipCommon;
namespace ChipCommon.Helper
{
    /// <summary>
    /// All members are static; callers use the class only as a group of table queries and byte
    /// packers, with each query loading its own copy of the table.
    /// </summary>
    public class OEFileCreator
    {


        private static List<OETableItem> _itemList = new List<OETableItem>();

        /// <summary>
        /// 存储高低偏移灰度数据信息
        /// </summary>
        private static readonly string COLORTEMP_GRAYLEVEINFO_FILENAME = string.Concat(ConstValue.ChipCommonData, "GrayLevelDataInfo.gl");
        /// <summary>
        /// Table file that GetGrayInfo reads for every chip type other than Chip_MY9868A and
        /// Chip_ICNX.
        /// </summary>
        private static readonly string CONFIG16237DSGRAY_GRAYLEVEINFO_FILENAME = string.Concat(ConstValue.ChipCommonData, "GrayTable16237DS.bin");
        /// <summary>
        /// Table file that GetGrayInfo reads only for Chip_MY9868A.
        /// </summary>
        private static readonly string CONFIGMY9868ASGRAY_GRAYLEVEINFO_FILENAME = string.Concat(ConstValue.ChipCommonData, "GrayTable9868A.bin");

       
        /// <summary>
        /// 根据灰度-子场数侧脉OE表信息，区分OE表高低偏移段的OE值
        /// </summary>
        /// <param name="grayScaleInfo"></param>
        /// <param name="highPartList"></param>
        /// <param name="lowPartList"></param>
        /// <returns></returns>
        private static bool GetHighAndLowPartsList(GrayScaleInfoBase grayScaleInfo, out List<Int32> highPartList, out List<Int32> lowPartList)
        {
            // Both out lists are created before any check, so callers get empty lists rather than
            // null even when false is returned.
            highPartList = new List<Int32>();
            lowPartList = new List<Int32>();
            // A missing or empty table yields false with both lists empty; callers in this class
            // ignore the flag and just find nothing in the lists.
            if (grayScaleInfo == null || grayScaleInfo.GrayBitInfoList.Count == 0)
            {
                return false;
            }
            else
            {
                // The first entry always goes to the high part, and its power-of-two status
                // decides what "high" means for the rest of the list.
                highPartList.Add(grayScaleInfo.GrayBitInfoList[0].OeWidthValue);
                // When the first OE width is a power of two, later powers of two join it in the
                // high part and all other widths go low; e.g. widths 64, 32, 48, 16 give high {64,
                // 32, 16} and low {48}.
                if (Get2Falg(grayScaleInfo.GrayBitInfoList[0].OeWidthValue))
                {
                    for (int i = 1; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                    {
                        if (Get2Falg(grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                        {
                            highPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                        }
                        else
                        {
                            lowPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                        }
                    }
                }
                else
                {
                    // Mirror case: when the first width is not a power of two, non-powers are high
                    // and powers are low; e.g. 48, 24, 32 give high {48, 24} and low {32}.
                    // Duplicate widths are added each time they occur.
                    for (int i = 1; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                    {
                        if (!Get2Falg(grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                        {
                            highPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                        }
                        else
                        {
                            lowPartList.Add(grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// True for zero and for every positive power of two, because clearing the lowest set bit
        /// with num &amp; (num - 1) leaves zero; e.g. 8 &amp; 7 = 0 gives true, 6 &amp; 5 = 4 gives
        /// false, 0 &amp; -1 = 0 gives true.
        /// </summary>
        private static bool Get2Falg(Int32 num)
        {
            // Negative numbers are rejected first, so int.MinValue, whose only set bit is the sign
            // bit, is not counted as a power of two.
            if (num < 0)
            {
                return false;
            }
            else
            {
                return (num & (num - 1)) == 0 ? true : false;
            }
        }        

        /// <summary>
        /// 获取TCDF参数的值
        /// </summary>
        /// <returns></returns>
        public static Int32 GetTcdfSum(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            GrayBitInfo tempHighBit;
            GrayBitInfo tempLowBit;
            // The result comes from the pair that GetMaxWeightSum selects in the matching table
            // entry.
            if (GetMaxWeightSum(grayDepth, subFields, chip, out tempHighBit, out tempLowBit))
            {
                // Sum of the two chosen OE widths plus 2; e.g. widths 64 and 48 give 114.
                return tempHighBit.OeWidthValue + tempLowBit.OeWidthValue + 2;
            }
            else
            {
                // 1 is returned when no table entry matches the gray depth and sub-field count.
                return 1;
            }
        }

        /// <summary>
        /// 获取TCDF参数的MAX1值
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetTcdfMax1(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            GrayBitInfo tempHighBit;
            GrayBitInfo tempLowBit;
            // Returns the high-side width of the pair chosen by GetMaxWeightSum, or 0 when no
            // entry matches.
            if (GetMaxWeightSum(grayDepth, subFields, chip, out tempHighBit, out tempLowBit))
            {
                return tempHighBit.OeWidthValue;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取TCDF参数的MAX2值
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetTcdfMax2(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase grayScaleInfo;
            Int32 returnValue = 0;
            // Starts from 0, so the result is 0 when no entry matches or when the low part is
            // empty.
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<Int32> highPartList;
                List<Int32> lowPartList;
                // The return flag is not needed here: the entry has already been found, and an
                // empty list only leaves the low part empty.
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Membership is tested by value, so this keeps the largest width that appears
                    // in the low part; e.g. low part {48, 40} gives 48.
                    if (lowPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].OeWidthValue > returnValue)
                    {
                        returnValue = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }

            return returnValue;
        }

       /// <summary>
       /// 获取单子场灰度权重最大比值的两个OE值
       /// </summary>
       /// <param name="hignBitInfo">比值中高灰度</param>
       /// <param name="lowBitInfo">比值中低灰度</param>
       /// <returns></returns>
        private static bool GetMaxWeightSum(Int32 grayDepth, Int32 subFields, ModuleChipType chip, out GrayBitInfo hignBitInfo, out GrayBitInfo lowBitInfo)
        {
            // Default GrayBitInfo objects are assigned first so the out parameters are set on the
            // not-found path too.
            hignBitInfo = new GrayBitInfo();
            lowBitInfo = new GrayBitInfo();
            GrayScaleInfoBase grayScaleInfo = null;
            // The search starts from entries 0 and 1 as the chosen pair.
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                hignBitInfo = grayScaleInfo.GrayBitInfoList[0];
                lowBitInfo = grayScaleInfo.GrayBitInfoList[1];
                // Combined with the i++ at the end of the body, i steps by two, so entries are
                // examined as pairs (2,3), (4,5), and so on, and a trailing odd entry is never
                // read.
                for (int i = 2; i + 1 < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // A later pair replaces the current one only when its first width equals the
                    // current high width and its second is larger; e.g. pairs (64,8) then (64,16)
                    // then (32,40) end with (64,16).
                    if (grayScaleInfo.GrayBitInfoList[i].OeWidthValue == hignBitInfo.OeWidthValue
                        && grayScaleInfo.GrayBitInfoList[i + 1].OeWidthValue > lowBitInfo.OeWidthValue)
                    {
                        hignBitInfo = grayScaleInfo.GrayBitInfoList[i];
                        lowBitInfo = grayScaleInfo.GrayBitInfoList[i + 1];
                    }
                    // Second increment of the pair step; removing it would compare overlapping
                    // pairs instead of pairs that start on even indexes.
                    i++;
                }
                return true;
            }
            else
            {
                return false;
            }
        }        


       /// <summary>
        /// 获取对应参数下的灰度信息
       /// </summary>
       /// <param name="grayDepth"></param>
       /// <param name="subFields"></param>
       /// <param name="chip"></param>
       /// <param name="temp"></param>
       /// <returns></returns>
        private static bool GetGraySacleInfo(Int32 grayDepth, Int32 subFields, ModuleChipType chip, out GrayScaleInfoBase temp)
        {
            // The whole table is deserialized again on every call, so each public query that
            // reaches this method rereads the chip's file.
            List<GrayScaleInfoBase> grayInfoList = GetGrayInfo(chip);
            // grayTemp only carries the two search keys.
            GrayScaleInfoBase grayTemp = new GrayScaleInfoBase();
            grayTemp.SeleteGrayBit = grayDepth;
            grayTemp.PartNumPerRef = subFields;
            // On a miss, temp is an empty new GrayScaleInfoBase rather than null, and the method
            // returns false.
            temp = new GrayScaleInfoBase();
            bool flag = false;
            // The first entry matching both the gray depth (SeleteGrayBit) and the sub-field count
            // (PartNumPerRef) wins; any later duplicates are ignored.
            foreach (GrayScaleInfoBase item in grayInfoList)
            {
                if (item.SeleteGrayBit == grayTemp.SeleteGrayBit && item.PartNumPerRef == grayTemp.PartNumPerRef)
                {
                    temp = item;
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// 获取OE表中相应的信息List
        /// </summary>
        /// <returns></returns>
        public static List<GrayScaleInfoBase> GetGrayInfo(ModuleChipType chipType)
        {
            List<GrayScaleInfoBase> grayInfoList = new List<GrayScaleInfoBase>();
            BinarySerialize<List<GrayScaleInfoBase>> binaryObj = new BinarySerialize<List<GrayScaleInfoBase>>();
            // Starts from the 16237DS table and changes it only for Chip_MY9868A, so every other
            // chip type except ICNX reads the 16237DS file.
            string graySettingFilePath = CONFIG16237DSGRAY_GRAYLEVEINFO_FILENAME;
            if (chipType == ModuleChipType.Chip_MY9868A)
            {
                graySettingFilePath = CONFIGMY9868ASGRAY_GRAYLEVEINFO_FILENAME;
            }
            else if (chipType == ModuleChipType.Chip_ICNX)
            {
                // Chip_ICNX returns an empty list without reading any file, which makes every
                // lookup for that chip report "not found".
                return new List<GrayScaleInfoBase>(); //理论上不会进入该步骤。灰度表都存了。此代码为了容错。
            }

            // A failed deserialization also yields an empty list, so callers cannot tell a missing
            // file from an empty table.
            if (!binaryObj.DeSerialize(graySettingFilePath, ref grayInfoList))
            {
                return new List<GrayScaleInfoBase>();
            }
            else
                return grayInfoList;
        }

        /// <summary>
        /// 获取灰度最小值-次小值灰度
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <returns></returns>
        public static Int32 GetGrayDepth1(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase grayScaleInfo;
            List<Int32> partList = new List<Int32>();
            // Returns 0 when no entry matches.
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Counts distinct GrayBit values among entries whose width is in the high
                    // part; e.g. high-part entries with GrayBit 13, 13, 12 give 2.
                    if (highPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && !partList.Contains(grayScaleInfo.GrayBitInfoList[i].GrayBit))
                    {
                        partList.Add(grayScaleInfo.GrayBitInfoList[i].GrayBit);
                    }
                }
            }
            // The list is used only to remove duplicates, so its size is the answer.
            return partList.Count;
        }

        /// <summary>
        /// 获取灰度最大值-次大值灰度
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <returns></returns>
        public static Int32 GetGrayDepth2(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            GrayScaleInfoBase grayScaleInfo;
            List<Int32> partList = new List<Int32>();
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Same distinct-GrayBit count as GetGrayDepth1, but over entries whose width
                    // is in the low part.
                    if (lowPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && !partList.Contains(grayScaleInfo.GrayBitInfoList[i].GrayBit))
                    {
                        partList.Add(grayScaleInfo.GrayBitInfoList[i].GrayBit);
                    }
                }
            }
            return partList.Count;
        }

        /// <summary>
        /// 获取高偏移段小的OE
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMinOEFromHighPartZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {

            // Returns 0 when no entry matches.
            Int32 min = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // The first entry is always in the high part, so seeding with its width makes the
                // result the smallest width in the high part.
                min = grayScaleInfo.GrayBitInfoList[0].OeWidthValue;
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Because seeding uses a high-part member, this scan can only lower the value;
                    // e.g. high part {64, 32, 16} gives 16.
                    if (highPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].OeWidthValue < min)
                    {
                        min = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// 获取低偏移段小的OE
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMinOEFromLowPartZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            // Returns 0 when no entry matches.
            Int32 min = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // Seeded with the first entry's width, which belongs to the high part, so the
                // result never exceeds that width; e.g. first width 64 and low part {48} give 48,
                // but first width 32 and low part {48} give 32.
                min = grayScaleInfo.GrayBitInfoList[0].OeWidthValue;
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (lowPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].OeWidthValue < min)
                    {
                        min = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// 获取高偏移段个数
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetPartNumOfHighPartZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            // The count of distinct GrayBit values in the low part is used below as the GrayBit
            // value to match; this triggers its own table load before the one that follows.
            Int32 highGrayBit = GetGrayDepth2(grayDepth, subFields, chip);
            Int32 num = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Counts high-part entries whose GrayBit equals that number; e.g. if the low
                    // part spans 3 distinct GrayBits, high-part entries with GrayBit 3 are
                    // counted.
                    if (highPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].GrayBit == highGrayBit)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// 获取低偏移段个数
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetPartNumOfLowPartZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            // highGrayBit stays 0, so only low-part entries whose GrayBit is 0 are counted.
            Int32 highGrayBit = 0;
            Int32 num = 0;
            GrayScaleInfoBase grayScaleInfo;
            List<Int32> partList = new List<Int32>();
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (lowPartList.Contains(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].GrayBit == highGrayBit)
                    {
                        num++;
                    }
                }
            }
            return num;
        }


        /// <summary>
        /// 获取单参考每种灰度子场数
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <param name="realizeMode"></param>
        /// <param name="queryMode"></param>
        /// <returns></returns>
        public static Int32 GetSubFieldNumPerRef(Int32 grayScale, GrayModeType grayMode, GrayRealizeType realizeMode, LowGrayQueryMode queryMode)
        {
            Int32 number = 0;
            // ZDF uses the HGHR table and DSGray uses the gray-first table, but only when
            // IsSupportHGHRMode accepts the depth and mode; every other case, including ZDF or
            // DSGray with an unsupported combination, falls back to the traditional sum.
            if (realizeMode == GrayRealizeType.ZDF && IsSupportHGHRMode(grayScale, grayMode))
            {
                number = GetHGHRSubFieldNumPerRef(grayScale, grayMode);
            }
            else if (realizeMode == GrayRealizeType.DSGray && IsSupportHGHRMode(grayScale, grayMode))
            {
                number = GetGrayFirstSubFieldNumPerRef(grayScale, grayMode);
            }
            else
            {
                // E.g. grayScale 14 with Low_High gives 134 here, while ZDF would give 144 and
                // DSGray 192.
                number = GetTraditionalSubFieldNumPerRef(grayScale, grayMode);
            }
            //如果在16bit基础上增加了低灰度，需要更新单子场宽度
            if (realizeMode == GrayRealizeType.Traditional)
            {
                // The extra low-gray sub-fields are added only for the Traditional realize type:
                // Low_1 adds 3 and Low_2 adds 7, so 134 becomes 137 or 141.
                if (queryMode == LowGrayQueryMode.Low_1)
                {
                    number = number + 3;
                }
                else if (queryMode == LowGrayQueryMode.Low_2)
                {
                    number = number+7;
                }
            }
            return number;
        }

        /// <summary>
        /// 获取传统灰度模式的子场数
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>
        private static Int32 GetTraditionalSubFieldNumPerRef(Int32 grayScale, GrayModeType grayMode)
        {
            // The starting term is the bit-15 sub-field count; for depths outside 8 to 16 it is 0.
            Int32 number = GetSubFieldNumForBit15(grayScale, grayMode);
            Int32 returnValue = 0;
            Int32 divingNumber = number;
            // Adds one term per gray bit, halving after each and flooring at 1; e.g. depth 14 with
            // base 64 gives 64+32+16+8+4+2+1 and then seven 1s, 134 in total.
            for (int i = grayScale - 1; i >= 0; i--)
            {
                returnValue = returnValue + divingNumber;
                divingNumber = divingNumber / 2;
                // Without the floor, the lower bits would add 0 once halving reaches zero. With
                // base 0 the first term is 0 and each remaining term is 1, so depth 7 gives 6;
                // depth 0 or less gives 0.
                if (divingNumber < 1)
                {
                    divingNumber = 1;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 获取高低同传模式的子场数
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>
        private static Int32 GetHGHRSubFieldNumPerRef(Int32 grayScale, GrayModeType grayMode)
        {
            // Fixed table by gray depth and mode; combinations not listed return 0, e.g. depth 9
            // with Low_Middle, or any depth outside 8 to 16.
            Int32 number = 0;
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 144;
                            break;
                        case GrayModeType.Low_Middle:
                            number = 80;
                            break;
                        case GrayModeType.Low_Low:
                            number = 48;
                            break;
                        // For depths 13 to 16, any mode other than the three named ones gets the
                        // Low_Middle value of 80.
                        default:
                            number = 80;
                            break;
                    }
                    break;
                case 10:
                case 11:
                case 12:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 80;
                            break;
                        case GrayModeType.Low_Middle:
                            number = 48;
                            break;
                        default:
                            break;
                    }
                    break;
                case 8:
                case 9:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 48;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return number;
        }

        /// <summary>
        /// 获取高位灰度优先模式的子场数
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>
        private static Int32 GetGrayFirstSubFieldNumPerRef(Int32 grayScale, GrayModeType grayMode)
        {
            // Same layout as the HGHR table, with each listed value 48 higher (144 becomes 192, 80
            // becomes 128, 48 becomes 96); unlisted combinations again return 0.
            Int32 number = 0;
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 192;
                            break;
                        case GrayModeType.Low_Middle:
                            number = 128;
                            break;
                        case GrayModeType.Low_Low:
                            number = 96;
                            break;
                        default:
                            number = 128;
                            break;
                    }
                    break;
                case 10:
                case 11:
                case 12:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 128;
                            break;
                        case GrayModeType.Low_Middle:
                            number = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                case 8:
                case 9:
                    switch (grayMode)
                    {
                        case GrayModeType.Low_High:
                            number = 96;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return number;
        }

        /// <summary>
        /// 获取灰度的15bit对应子场数
        /// </summary>
        /// <param name="grayScale"></param>
        public static Int32 GetSubFieldNumForBit15(Int32 grayScale, GrayModeType grayMode)
        {
            // Three tiers by depth, each doubling from Low_Low to Low_Middle to any other mode:
            // 16/32/64 for 13 to 16, 8/16/32 for 10 to 12, and 4/8/16 for 8 and 9.
            switch (grayScale)
            {
                case 13:
                case 14:
                case 15:
                case 16:
                    if (grayMode == GrayModeType.Low_Low)
                        return 16;
                    else if (grayMode == GrayModeType.Low_Middle)
                        return 32;
                    else
                        return 64;
                case 10:
                case 11:
                case 12:
                    if (grayMode == GrayModeType.Low_Low)
                        return 8;
                    else if (grayMode == GrayModeType.Low_Middle)
                        return 16;
                    else
                        return 32;
                case 8:
                case 9:
                    if (grayMode == GrayModeType.Low_Low)
                        return 4;
                    else if (grayMode == GrayModeType.Low_Middle)
                        return 8;
                    else
                        return 16;
                // Depths outside 8 to 16 fall through to 0.
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// 判断是否支持高低同传模式
        /// </summary>
        /// <param name="grayScale"></param>
        /// <param name="grayMode"></param>
        /// <returns></returns>
        public static Boolean IsSupportHGHRMode(Int32 grayScale, GrayModeType grayMode)
        {
            // Depths 8 and 9 accept only Low_High, and 10 to 12 accept Low_High or Low_Middle.
            if (grayScale == 9 || grayScale == 8)
            {
                if (grayMode == GrayModeType.Low_High)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (grayScale == 10 || grayScale == 11 || grayScale == 12)
            {
                if (grayMode == GrayModeType.Low_High || grayMode == GrayModeType.Low_Middle)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Every other depth, including values outside 8 to 16, is accepted; for those
                // depths the HGHR and gray-first tables then give 0.
                return true;
            }
        }


        /// <summary>
        /// 判断是否有满足灰度条件的描述项
        /// </summary>
        /// <param name="itemList"></param>
        /// <param name="parameters"></param>
        /// <param name="findItem"></param>
        /// <returns></returns>
        public static bool GetSpecifyDiscriptionItem(List<OEDiscriptionItem> itemList, FindOEDiscriptionItemParams parameters, out OEDiscriptionItem findItem)
        {
            // List.Find returns the first item matching the realize type, mode and bit mode, or
            // null when none match.
            findItem = itemList.Find(item =>
            {
                if (item.GrayRealize == parameters.GrayRealize && item.GrayMode == parameters.GrayMode && item.GrayBitMode == parameters.GrayBit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
            // A match with an empty BitSubFieldsInfoList is treated as not found, but findItem
            // still holds that item when false is returned.
            if (findItem == null || findItem.BitSubFieldsInfoList.Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 分配各参考电流驱动程度
        /// </summary>
        /// <param name="subFieldNumPerRef"></param>
        /// <param name="partNum"></param>
        /// <param name="subFieldList"></param>
        public static void DivideSubFieldNumPerRef(Int32 subFieldNumPerRef, Int32 partNum, out List<Byte> subFieldList)
        {
            // Splits subFieldNumPerRef into partNum byte counts, with the first remainder slots
            // getting one extra; e.g. 134 over 32 gives average 4 and remainder 6, so six 5s then
            // twenty-six 4s, summing to 134.
            subFieldList = new List<byte>();
            // partNum of 0 makes this integer division throw DivideByZeroException.
            Int32 average = subFieldNumPerRef / partNum;
            Int32 notDiviNum = subFieldNumPerRef % partNum;
            // Special case: for 32 parts with a remainder of 16, only 4 slots get the extra one,
            // so 144 over 32 gives four 5s and twenty-eight 4s, totalling 132 rather than 144.
            if (partNum == 32 && notDiviNum == 16)
            {
                notDiviNum = 4;
            }
            for (int i = 0; i < partNum; i++)
            {
                // Convert.ToByte throws OverflowException when a share exceeds 255.
                subFieldList.Add(Convert.ToByte(notDiviNum > 0 ? (average + 1) : average));
                notDiviNum--;
            }
        }

        /// <summary>
        /// 保存OE文件绘制数据和名
        /// </summary>
        /// <param name="chipType"></param>
        /// <param name="grayBit"></param>
        /// <param name="partNumPerRef"></param>
        /// <param name="grayRealizeType"></param>
        /// <param name="OEData"></param>
        /// <returns></returns>
        public static Boolean SaveLookFileOE(ModuleChipType chipType, Int32 grayBit, Int32 partNumPerRef, GrayRealizeType grayRealizeType, ref Byte[] OEData)
        {
            IList<GrayLevelList> _grayLevelList = new List<GrayLevelList>();
            BinarySerialize<IList<GrayLevelList>> binaryObj = new BinarySerialize<IList<GrayLevelList>>();
            // Failing to read the gray-level file returns false before OEData is touched, so the
            // caller's array is left as it was.
            if (!binaryObj.DeSerialize(COLORTEMP_GRAYLEVEINFO_FILENAME, ref _grayLevelList))
            {
                return false;
            }
            List<GrayLevelData> grayLevelDataList = null;
            // For DSGray the sub-field count is doubled before matching RefreshRate, and the
            // doubled value is also the split point used in packing below.
            if (grayRealizeType == GrayRealizeType.DSGray)
                partNumPerRef = partNumPerRef * 2;
            for (int i = 0; i < _grayLevelList.Count; i++)
            {
                XmlFileData xmlData = _grayLevelList[i].XmlFileDataValue;
                // Int32.Parse throws FormatException if a stored GrayLevel is not numeric; the
                // first entry matching both depth and refresh value is used.
                if (Int32.Parse(xmlData.GrayLevel) == grayBit && xmlData.RefreshRate == partNumPerRef)
                {
                    grayLevelDataList = _grayLevelList[i].GrayLevelDataList;
                    break;
                }
            }
            // With no matching entry, false is returned and OEData is not changed.
            if (grayLevelDataList == null)
            {
                return false;
            }
            //1、判断选择芯片类型
            OEData = null;
            // These six chip types use a 512-byte layout with 4 bytes per slot; all other chips
            // use the 1024-byte layout below.
            if (chipType == ModuleChipType.Chip_MY9868
                || chipType == ModuleChipType.Chip_ICN2038
                || chipType == ModuleChipType.Chip_MY9862
                || chipType == ModuleChipType.Chip_SM16237
                || chipType == ModuleChipType.Chip_SM16227
                || chipType == ModuleChipType.Chip_SM16207S)
            {
                OEData = new byte[512];
                Int32 commonIndex = 0;
                for (int i = 0; i < grayLevelDataList.Count; i++)
                {
                    // Entries from partNumPerRef on fill the odd bytes 1 and 3 of slots counted
                    // again from 0, so they interleave with the earlier entries; e.g. with a split
                    // of 48, entry 48 goes to slot 0 and entry 49 to slot 1.
                    if (i >= partNumPerRef)
                    {
                        // Only the low nibble of DataA or DataB is kept and moved to the high
                        // nibble; e.g. DataA 0x1A becomes 0xA0. The low nibble of each byte stays
                        // 0.
                        OEData[commonIndex * 4 + 1] = (byte)((grayLevelDataList[i].DataA & 0x0F) << 4);
                        OEData[commonIndex * 4 + 3] = (byte)((grayLevelDataList[i].DataB & 0x0F) << 4);
                        commonIndex++;
                    }
                    else
                    {
                        // Entries before the split use the even bytes 0 and 2 of their own slot.
                        OEData[i * 4] = (byte)((grayLevelDataList[i].DataA & 0x0F) << 4);
                        OEData[i * 4 + 2] = (byte)((grayLevelDataList[i].DataB & 0x0F) << 4);
                    }
                }
            }
            else
            {
                // Here each entry has its own 4-byte slot at 4*i for both halves; nothing restarts
                // indexing after the split.
                OEData = new byte[1024];
                // The first entry's DataC is the reference; the other nibbles store log2 of
                // maxGray divided by DataC or DataD, using integer division and truncation; e.g.
                // 1024/256 = 4 gives 2, and a ratio of 6 also gives 2.
                Int32 maxGray = grayLevelDataList[0].DataC;
                for (int i = 0; i < grayLevelDataList.Count; i++)
                {
                    if (i < partNumPerRef)
                    {
                        // A nonzero DataD gets its own log nibble; when DataD is 0, 0x0F fills
                        // those nibbles and no division by DataD takes place.
                        if (grayLevelDataList[i].DataD != 0)
                        {
                            // Before the split the slot is: A with C-log, C-log with D-log, B with
                            // D-log, C-log with D-log, where each pair forms the high and low
                            // nibble of one byte.
                            OEData[4 * i] = (byte)(((grayLevelDataList[i].DataA & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F));
                            OEData[4 * i + 1] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataD), 2) & 0x0F));
                            OEData[4 * i + 2] = (byte)(((grayLevelDataList[i].DataB & 0x0F) << 4) + ((int)Math.Log(maxGray / grayLevelDataList[i].DataD, 2) & 0x0F));
                            OEData[4 * i + 3] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataD), 2) & 0x0F));
                        }
                        else
                        {
                            // Same layout, with 0x0F in every D-log position.
                            OEData[4 * i] = (byte)(((grayLevelDataList[i].DataA & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F));
                            OEData[4 * i + 1] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + 0x0F);
                            OEData[4 * i + 2] = (byte)(((grayLevelDataList[i].DataB & 0x0F) << 4) + 0x0F);
                            OEData[4 * i + 3] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + 0x0F);
                        }
                    }
                    else
                    {
                        // After the split the positions rotate: C-log with D-log, A with C-log,
                        // C-log with D-log, B with D-log; the zero-DataD branch again uses 0x0F
                        // for D.
                        if (grayLevelDataList[i].DataD != 0)
                        {
                            OEData[4 * i] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataD), 2) & 0x0F));
                            OEData[4 * i + 1] = (byte)(((grayLevelDataList[i].DataA & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F));
                            OEData[4 * i + 2] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataD), 2) & 0x0F));
                            OEData[4 * i + 3] = (byte)(((grayLevelDataList[i].DataB & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataD), 2) & 0x0F));
                        }
                        else
                        {
                            OEData[4 * i] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + 0x0F);
                            OEData[4 * i + 1] = (byte)(((grayLevelDataList[i].DataA & 0x0F) << 4) + ((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F));
                            OEData[4 * i + 2] = (byte)((((int)Math.Log((maxGray / grayLevelDataList[i].DataC), 2) & 0x0F) << 4) + 0x0F);
                            OEData[4 * i + 3] = (byte)(((grayLevelDataList[i].DataB & 0x0F) << 4) + 0x0F);
                        }
                    }
                }

                // 高低同传模式  调换第4字节和第8字节
                if (grayRealizeType == GrayRealizeType.DSGray)
                {
                    // DSGray swaps byte 3 with byte 7 in every 8-byte group over the whole
                    // 1024-byte buffer, i.e. the last byte of each pair of adjacent slots,
                    // including slots never written.
                    for (int i = 0; i < OEData.Length / 8; i++)
                    {
                        byte temp = OEData[i * 8 + 3];
                        OEData[i * 8 + 3] = OEData[i * 8 + 7];
                        OEData[i * 8 + 7] = temp;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Packs the matching table entry into 2 bytes per OE entry, taking entries in pairs (left,
        /// right) with 4 bytes per pair. Returns null when no entry matches. Gray-bit position,
        /// part membership and part weight go into nibbles and two-bit flags. Widths are weighted
        /// against the largest width of the part that each entry belongs to.
        /// </summary>
        public static Byte[] Get16237DSOEData(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {

            GrayScaleInfoBase grayScaleInfo;
            Int32 topSixGrayBit = 16 - grayDepth;
            Byte[] sendData = null;
            Byte highPartWeight = 0;
            Byte lowPartWeight = 0;
            Byte highBctrl = 0x00;
            Byte lowBctrl = 0x03;
            // The buffer is sized only after a match; on a miss the method returns null.
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                sendData = new Byte[grayScaleInfo.GrayBitInfoList.Count * 2];

                List<Int32> highPartList;
                List<Int32> lowPartList;
                GetHighAndLowPartsList(grayScaleInfo, out highPartList, out lowPartList);
                // The maximum of each part is the reference that GetPartWeight measures each width
                // against.
                Int32 highPartMaxValue = GetMaxValueOfParts(highPartList);
                Int32 lowPartMaxValue = GetMaxValueOfParts(lowPartList);
                // Count / 2 pairs are packed, so with an odd count the last entry is skipped and
                // the final two bytes stay 0.
                for (int j = 0; j < grayScaleInfo.GrayBitInfoList.Count / 2; j++)
                {
                    GrayBitInfo tempL = grayScaleInfo.GrayBitInfoList[j * 2];
                    GrayBitInfo tempR = grayScaleInfo.GrayBitInfoList[j * 2 + 1];

                    // High-part entries get flag 0x03 and are weighted against the high-part
                    // maximum; low-part entries get 0x00 and are weighted against the low-part
                    // maximum. The initial values set above are overwritten on every pass.
                    if (highPartList.Contains(tempL.OeWidthValue))
                    {
                        highPartWeight = GetPartWeight(highPartMaxValue, tempL.OeWidthValue);
                        highBctrl = 0x03;
                    }
                    else
                    {
                        highPartWeight = GetPartWeight(lowPartMaxValue, tempL.OeWidthValue);
                        highBctrl = 0x00;
                    }

                    if (highPartList.Contains(tempR.OeWidthValue))
                    {
                        lowPartWeight = GetPartWeight(highPartMaxValue, tempR.OeWidthValue);
                        lowBctrl = 0x03;
                    }
                    else
                    {
                        lowPartWeight = GetPartWeight(lowPartMaxValue, tempR.OeWidthValue);
                        lowBctrl = 0x00;
                    }

                    // High nibble is 15 minus the bit's distance from the top bit; e.g. depth 14
                    // and GrayBit 10 give 15-(13-10) = 12, so 0xC0. The low nibble holds the left
                    // flag in bits 3-2 and the right flag in bits 1-0.
                    sendData[j * 4] = (Byte)((Byte)((15 - ((grayDepth - 1) - tempL.GrayBit)) << 4) & 0xF0 | (((highBctrl & 0x03) << 2) | (lowBctrl & 0x03)));
                    // Left weight in the high nibble and right weight ORed into the low nibble;
                    // e.g. weights 2 and 1 give 0x21.
                    sendData[j * 4 + 1] = (Byte)(((highPartWeight << 4) & 0xF0) | (lowPartWeight));

                    // The right entry's byte uses its own GrayBit but repeats the same pair of
                    // flags as the left byte.
                    sendData[j * 4 + 2] = (Byte)((Byte)((15 - ((grayDepth - 1) - tempR.GrayBit)) << 4) & 0xF0 | (((highBctrl & 0x03) << 2) | (lowBctrl & 0x03)));
                    // The weight byte is repeated, so both entries of a pair carry identical
                    // weight bytes.
                    sendData[j * 4 + 3] = sendData[j * 4 + 1];
                }


            }

            return sendData;
        }
        /// <summary>
        /// Largest value in the list, starting from 0, so an empty or null list, or a list of
        /// negative values only, gives 0.
        /// </summary>
        private static Int32 GetMaxValueOfParts(List<Int32> partsList)
        {
            Int32 maxValue = 0;
            if (partsList == null || partsList.Count == 0)
            {
                return 0;
            }
            else
            {
                for (int i = 0; i < partsList.Count; i++)
                {
                    if (partsList[i] > maxValue)
                    {
                        maxValue = partsList[i];
                    }
                }
                return maxValue;
            }
        }

        /// <summary>
        /// 获取A段权重
        /// </summary>
        /// <param name="maxOEWidth"></param>
        /// <param name="curOEWidth"></param>
        /// <returns></returns>
        public static Byte GetWeightFromAZone(Int32 maxOEWidth, Int32 curOEWidth)
        {
            // Weight counts halvings of the maximum until the current width falls within [max/2,
            // max/2 + 1]; equal widths give 0. E.g. max 96 and cur 48 give 1; cur 24 gives 2 (96
            // to 48 matches 24..25).
            Byte partWeight = 1;
            if (curOEWidth == maxOEWidth)
            {
                return 0;
            }
            // If no halving matches, the loop stops once max/2 reaches 0 and returns the count so
            // far; e.g. max 96 and cur 30 give 7.
            while (maxOEWidth / 2 > 0)
            {
                // The +1 tolerance lets odd widths match; e.g. max 96 and cur 49 also give weight
                // 1.
                if (curOEWidth >= maxOEWidth / 2 && curOEWidth <= (maxOEWidth / 2) + 1)
                {
                    break;
                }
                else
                {
                    partWeight++;
                    maxOEWidth = maxOEWidth / 2;
                }
            }
            return partWeight;
        }

        /// <summary>
        /// 获取B段权重
        /// </summary>
        /// <param name="maxOEWidth"></param>
        /// <param name="curOEWidth"></param>
        /// <returns></returns>
        public static Byte GetWeightFromBZone(Int32 maxOEWidth, Int32 curOEWidth)
        {

            // Weight is the number of halvings needed for max/2 to equal the current width; e.g.
            // max 64 and cur 16: 32 is not 16, so weight 2 and max 32, whose half is 16.
            Byte partWeight = 1;
            if (maxOEWidth == curOEWidth)
            {
                return 0;
            }
            // The loop ends only when a halved maximum equals curOEWidth, so the current width is
            // expected to lie on the maximum's halving chain.
            while (maxOEWidth / 2 != curOEWidth)
            {
                partWeight++;
                maxOEWidth = maxOEWidth / 2;
            }
            return partWeight;
        }

        /// <summary>
        /// 获取段权重
        /// </summary>
        /// <param name="maxOEWidth"></param>
        /// <param name="curOEWidth"></param>
        /// <returns></returns>
        private static Byte GetPartWeight(Int32 maxOEWidth, Int32 curOEWidth)
        {
            // Equal widths weigh 0; otherwise a power-of-two maximum from 1 to 1024 uses the exact
            // B-zone halving rule, and any other maximum uses the tolerant A-zone rule.
            if (curOEWidth == maxOEWidth)
            {
                return 0;
            }
            else if (IsBelongToBZone(maxOEWidth))
            {
                return GetWeightFromBZone(maxOEWidth, curOEWidth);
            }
            else
            {
                return GetWeightFromAZone(maxOEWidth, curOEWidth);
            }
        }
        /// <summary>
        /// True only for powers of two from 1 to 1024; unlike Get2Falg, 0 and 2048 are rejected.
        /// </summary>
        private static Boolean IsBelongToBZone(Int32 oeWidthValue)
        {
            if (oeWidthValue == 1 || oeWidthValue == 2 || oeWidthValue == 4 || oeWidthValue == 8 || oeWidthValue == 16 || oeWidthValue == 32 ||
                oeWidthValue == 64 || oeWidthValue == 128 || oeWidthValue == 256 || oeWidthValue == 512 || oeWidthValue == 1024)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region A段和B段权重、个数、OE的获取

        /// <summary>
        /// 获取A段个数
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetPartNumOfZoneA(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            // Uses the distinct-GrayBit count of the low part as the GrayBit to match, as
            // GetPartNumOfHighPartZone does.
            Int32 highGrayBit = GetGrayDepth2(grayDepth, subFields, chip);
            Int32 num = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Counts entries whose width is not a power of two in 1..1024 and whose
                    // GrayBit equals that count.
                    if (!IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].GrayBit == highGrayBit)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// 获取B段个数
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetPartNumOfZoneB(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            // The result of this call is not used in the count below; it only adds another table
            // load.
            Int32 highGrayBit = GetMinOEFromBZone(grayDepth, subFields, chip);
            Int32 num = 0;
            Int32 n = 0;
            GrayScaleInfoBase grayScaleInfo = new GrayScaleInfoBase();
            List<Int32> partList = new List<Int32>();
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // num stays 0, so this counts B-zone widths whose GrayBit is 0.
                    if (IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].GrayBit == num)
                    {
                        n++;
                    }
                }
            }
            return n;
        }

        /// <summary>
        /// 获取高段中A段最大权重
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMaxWeightOfHighPartFromAZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {

            Int32 returnValue = 0;
            GrayScaleInfoBase grayScaleInfo = new GrayScaleInfoBase();
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // The reference is the first entry's width, whether or not it is in the B zone.
                Int32 maxOE = grayScaleInfo.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    // Largest A-zone weight among non-B-zone widths; e.g. reference 96 with widths
                    // 48 and 24 gives 2. Returns 0 when nothing matches.
                    if (!IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && returnValue < GetWeightFromAZone(maxOE, grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                    {
                        returnValue = GetWeightFromAZone(maxOE, grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 获取高段中B段最大权重
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMaxWeightOfHighPartFromBZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            Int32 returnValue = 0;
            GrayScaleInfoBase grayScaleInfo = new GrayScaleInfoBase();
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // The reference is the largest B-zone width, at least 1; e.g. widths 64, 32, 16
                // give weights 0, 1, 2 and a result of 2.
                Int32 maxOE = GetMaxOEOfBZone(grayScaleInfo);
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && returnValue < GetWeightFromBZone(maxOE, grayScaleInfo.GrayBitInfoList[i].OeWidthValue))
                    {
                        returnValue = GetWeightFromBZone(maxOE, grayScaleInfo.GrayBitInfoList[i].OeWidthValue);
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// 获取B段最小的OE
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMinOEFromBZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            Int32 returnValue = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // Seeded with the first entry's width, so the result is the smaller of that width
                // and the smallest B-zone width; returns 0 when no entry matches.
                returnValue = grayScaleInfo.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].OeWidthValue < returnValue)
                    {
                        returnValue = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 获取A段最小的OE
        /// </summary>
        /// <param name="grayDepth"></param>
        /// <param name="subFields"></param>
        /// <param name="chip"></param>
        /// <returns></returns>
        public static Int32 GetMinOEFromAZone(Int32 grayDepth, Int32 subFields, ModuleChipType chip)
        {
            Int32 returnValue = 0;
            GrayScaleInfoBase grayScaleInfo;
            if (GetGraySacleInfo(grayDepth, subFields, chip, out grayScaleInfo))
            {
                // Same seeding as the B-zone minimum: the result never exceeds the first entry's
                // width.
                returnValue = grayScaleInfo.GrayBitInfoList[0].OeWidthValue;
                for (int i = 0; i < grayScaleInfo.GrayBitInfoList.Count; i++)
                {
                    if (!IsBelongToBZone(grayScaleInfo.GrayBitInfoList[i].OeWidthValue) && grayScaleInfo.GrayBitInfoList[i].OeWidthValue < returnValue)
                    {
                        returnValue = grayScaleInfo.GrayBitInfoList[i].OeWidthValue;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 获取B段中最大的OE值
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private static Int32 GetMaxOEOfBZone(GrayScaleInfoBase temp)
        {
            // Starts at 1, so a table with no B-zone widths yields 1, which keeps the later
            // halving in GetWeightFromBZone starting from a positive value.
            Int32 returnValue = 1;
            for (int i = 0; i < temp.GrayBitInfoList.Count; i++)
            {
                if (IsBelongToBZone(temp.GrayBitInfoList[i].OeWidthValue) && temp.GrayBitInfoList[i].OeWidthValue > returnValue)
                {
                    returnValue = temp.GrayBitInfoList[i].OeWidthValue;
                }
            }
            return returnValue;
        }
        #endregion
    }
}
