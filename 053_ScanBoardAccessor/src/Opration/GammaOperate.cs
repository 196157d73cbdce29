/*
 * Builds gamma lookup tables for LED receiver cards. Each path fills a GammaParameter and passes
 * it to the driver chip's script with ChipManager.Instance.CallToJs("getNewGammaTable"), then
 * reads the returned JSON as a uint array. GetGammaTable is the shared call that the 22-bit,
 * 18-bit and 22-bit-plus helpers go through. GettGammaTable makes its own call, and before that it
 * asks the chip for "getXBitData" to set LowEffect. GettGammaTable and Get18BitV2GammaTable can
 * write the result into the card's R, G and B GammaInfo. Exceptions inside each try block become a
 * null return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commom.Helper;
using Common.Log;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DisplayParam;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Params;

namespace ScanBoardAccessor.Opration
{
    /// <summary>
    /// Static helpers with no fields of their own; the state they read and write lives on
    /// ReceiverCard, SendScanBoardParameters.Instance, NewGammaParam and CommonConstValue.Instance.
    /// </summary>
    public class GammaOperate
    {
        /// <summary>
        /// 计算Gamma值
        /// </summary>
        /// <param name="gamma">Gamma值</param>
        /// <param name="depth">数据位深</param>
        /// <param name="isXBit">扩展位</param>
        /// <param name="gammaLumRatio">Gamma亮度系数</param>
        /// <returns>Gamma值</returns>
        public static GammaInfo GettGammaTable(ReceiverCard ReceiverCard, double gamma = 2.8, SourceBitDepth depth = SourceBitDepth.Bit8, bool isXBit = false, double gammaLumRatio = 1)
        {
            // A custom gamma short-circuits only at 8-bit depth: the stored RGammaInfo is returned
            // as is, and the gamma and gammaLumRatio arguments are ignored.
            if (ReceiverCard.VarData.DisplayParam.Gamma.IsCustomGamma && depth == SourceBitDepth.Bit8)//增加自定义gamma
            {
                return ReceiverCard.VarData.DisplayParam.Gamma.RGammaInfo;
            }

            GammaParameter param = new GammaParameter();
            param.Gamma = gamma;
            param.RefNumPerVs = ReceiverCard.ConstData.CapabilityParam.RefNumPerVs;
            param.SubFields = ReceiverCard.ConstData.CapabilityParam.SubFields;
            param.Bit = depth;
            param.IsXBit = isXBit;
            param.lumRatio = gammaLumRatio;

            param.GrayScale = (int)ReceiverCard.ConstData.CapabilityParam.GrayDepth;
            // CellScale 16 and LowGraySet 0.0625 are the same fixed values the other builders
            // start from.
            param.CellScale = 16;
            param.LowGraySet = 0.0625;
            // ChipRegisterGroups is copied only when the card has them; otherwise the parameter
            // keeps what GammaParameter's constructor gave it.
            if (ReceiverCard.ConstData.ChipRegisterGroups != null)
            {
                param.ChipRegisterGroups = ReceiverCard.ConstData.ChipRegisterGroups;
            }
            // Clamps the card's capability in place, so the change persists for later calls.
            // Example: 70000 becomes 65535 when not XBit, while XBit mode lets 70000 through.
            if (!param.IsXBit && ReceiverCard.ConstData.CapabilityParam.MaxGamma > 65535)
            {
                ReceiverCard.ConstData.CapabilityParam.MaxGamma = 65535;
            }

            // This call sits outside the try, so a failure here or in the JSON parse below is
            // thrown to the caller rather than turned into null. Only the first module's driver
            // chip type is used.
            object dataObject = ChipManager.Instance.CallToJs((ModuleChipType)ReceiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, "getXBitData", null);
            //字符串转对象类型：将字符串dataObject转化成JObject类型对象
            JObject data = JsonConvert.DeserializeObject(dataObject.ToString()) as JObject;
            // LowEffect is true only when xBitHighValidEn parses to 0. Example: "1" maps to 0 and
            // gives false, "0" maps to 1 and gives true. byte.Parse throws on values above 255 or
            // non-numeric text.
            param.LowEffect = (byte.Parse(data["xBitHighValidEn"].ToString()) > 0 ? 0 : 1) > 0;
            // Read after the clamp above, so a non-XBit table is built with a maximum of at most
            // 65535.
            param.MaxGammaValue = ReceiverCard.ConstData.CapabilityParam.MaxGamma;
            param.MaxGammaValue = ReceiverCard.ConstData.CapabilityParam.MaxGamma;
            // Any positive firmware version selects the new protocol flag passed as the first
            // script argument; GetGammaTable always passes true instead.
            bool newProtocol = (ReceiverCard.Version > 0);
            try
            {
                // Unlike GetGammaTable, this call also passes the current global brightness to the
                // script.
                object obj1 = ChipManager.Instance.CallToJs((ModuleChipType)ReceiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, "getNewGammaTable", newProtocol, true, param, SendScanBoardParameters.Instance.Brightness);
                // A null script result returns null without logging anything.
                if (obj1 == null)
                {
                    return null;
                }
                uint[] tab = JsonConvert.DeserializeObject<uint[]>(obj1.ToString());
                // Like GetGammaTable, only non-XBit tables are multiplied by 4 under the V4
                // command. Example: 16383 becomes 65532.
                if ((SendScanBoardParameters.Instance.Param as ProtocolLibV4Command) != null && !isXBit)  //新协议LedSender6引擎Gamma表要求及值乘以4
                {
                    tab = tab.ToList().Select(r => r * 4).ToArray();
                }

                GammaInfo gammaInfo = new GammaInfo { Value = (float)gamma, GammaTable = tab };//8bit 

                // The table is stored only at 8-bit depth and only when the card already has an
                // RGammaInfo. The same object goes into all three channels, so R, G and B share
                // one table, and the three Value writes set one field. If IsCustomGamma is set, a
                // later 8-bit call returns this stored object from the early exit.
                if (gammaInfo != null && depth == SourceBitDepth.Bit8 && ReceiverCard?.VarData?.DisplayParam?.Gamma?.RGammaInfo != null)
                {
                    ReceiverCard.VarData.DisplayParam.Gamma.RGammaInfo = gammaInfo;
                    ReceiverCard.VarData.DisplayParam.Gamma.GGammaInfo = gammaInfo;
                    ReceiverCard.VarData.DisplayParam.Gamma.BGammaInfo = gammaInfo;
                    ReceiverCard.VarData.DisplayParam.Gamma.RGammaInfo.Value = (float)gamma;
                    ReceiverCard.VarData.DisplayParam.Gamma.GGammaInfo.Value = (float)gamma;
                    ReceiverCard.VarData.DisplayParam.Gamma.BGammaInfo.Value = (float)gamma;
                }
                LogHelper.WriteLog(new MsgInfo() { Content = "Gamma入参：" + JsonHelper.ToJson(param, false) + "\r\n Gamma表：" + JsonHelper.ToJson(gammaInfo, false) });
                return gammaInfo;

            }
            catch
            {
                // Covers failures in the script call, deserialization and storing; exceptions from
                // the code before the try are not caught here.
                return null;
            }
        }


        /// <summary>
        /// Shared builder: always passes true for the protocol flag and no brightness. It returns
        /// null on a null script result or any exception, and it never touches card state.
        /// </summary>
        public static uint[] GetGammaTable(ModuleChipType moduleChipType, GammaParameter param)
        {
            try
            {
                object obj1 = ChipManager.Instance.CallToJs(moduleChipType, "getNewGammaTable", true, true, param);

                if (obj1 == null)
                {
                    return null;
                }
                uint[] tab = JsonConvert.DeserializeObject<uint[]>(obj1.ToString());
                if ((SendScanBoardParameters.Instance.Param as ProtocolLibV4Command) != null && !param.IsXBit)  //新协议LedSender6引擎Gamma表要求及值乘以4
                {
                    tab = tab.ToList().Select(r => r * 4).ToArray();
                }
                return tab;

            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 22Bit全灰阶
        /// </summary>
        /// <param name="isLowEffective"></param>
        /// <param name="maxGammaValue"></param>
        /// <param name="grayDepth"></param>
        /// <param name="lumRatio"></param>
        /// <returns></returns>
        public static uint[] Get22BitGammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, double lumRatio = 1)
        {
            // Gamma comes from the global GammaValue, not an argument. Because IsXBit is true, the
            // V4 multiply-by-4 in GetGammaTable does not apply.
            try
            {
                GammaParameter param = new GammaParameter();
                param.Bit = SourceBitDepth.Bit8;
                param.IsXBit = true;
                param.LowEffect = isLowEffective;
                param.MaxGammaValue = maxGammaValue;
                param.GrayScale = grayDepth;
                param.lumRatio = lumRatio;
                param.CellScale = 16;
                param.LowGraySet = 0.0625;
                param.Gamma = SendScanBoardParameters.Instance.GammaValue;

                // Sixteen zeroed register groups stand in for chip registers, which this path does
                // not read from a card.
                List<RegValueGroup> paramGroups = new List<RegValueGroup>();
                for (int i = 0; i < 16; i++)
                {
                    paramGroups.Add(new RegValueGroup { Blue = 0, Red = 0, Green = 0, VRed = 0 });
                }
                param.ChipRegisterGroups = paramGroups.ToArray();
                // IsXBit was just set to true, so this branch always runs. The grayDepth argument
                // is replaced by the low 7 bits of data_path_bit_depth: for example 0x96 (150)
                // becomes 0x16 (22).
                if (param.IsXBit)
                {
                    param.gamma_comp = Nova.DMLayer.Object.ChipManager.NewGammaParam.gamma_comp;
                    param.GrayScale = NewGammaParam.data_path_bit_depth & 0X7F;
                }
                // Because IsXBit is true, LowGraySet ends up as the converted lowgray_set, and the
                // 0.0625 set earlier does not survive.
                param.LowGraySet = param.IsXBit ? ImageEngineConverter.ConvertLowGraySetToValue(NewGammaParam.lowgray_set) : 0.0625;

                // The chip type comes from the global receiver card's first module. The table is
                // only logged and returned, never stored on the card.
                uint[] tab = GetGammaTable((ModuleChipType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, param);
                LogHelper.WriteLog(new MsgInfo() { Content = "Gamma入参：" + JsonHelper.ToJson(param, false) + "\r\n Gamma表：" + JsonHelper.ToJson(tab, false) });
                return tab;

            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 18Bit全灰阶
        /// </summary>
        /// <param name="isLowEffective"></param>
        /// <param name="maxGammaValue"></param>
        /// <param name="grayDepth"></param>
        /// <param name="lumRatio"></param>
        /// <returns></returns>
        public static GammaInfo Get18BitV2GammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, double lumRatio = 1)
        {
            // IsXBit is false here, so GrayScale keeps grayDepth, LowGraySet stays 0.0625, and a
            // V4 protocol multiplies the table by 4.
            try
            {
                GammaParameter param = new GammaParameter();
                param.Bit = SourceBitDepth.Bit8;
                param.IsXBit = false;
                param.LowEffect = isLowEffective;
                param.MaxGammaValue = maxGammaValue;
                param.GrayScale = grayDepth;
                param.lumRatio = lumRatio;
                param.CellScale = 16;
                param.LowGraySet = 0.0625;
                param.Gamma = SendScanBoardParameters.Instance.GammaValue;

                List<RegValueGroup> paramGroups = new List<RegValueGroup>();
                for (int i = 0; i < 16; i++)
                {
                    paramGroups.Add(new RegValueGroup { Blue = 0, Red = 0, Green = 0, VRed = 0 });
                }
                param.ChipRegisterGroups = paramGroups.ToArray();

                uint[] tab = GetGammaTable((ModuleChipType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType, param);
                // Value comes from the global gamma setting, not from a caller argument. A null
                // table still produces a GammaInfo and is logged, but it is not stored.
                GammaInfo gammaInfo = new GammaInfo { Value = (float)param.Gamma, GammaTable = tab };//8bit 
                // Unlike GettGammaTable, this also requires a non-null table before overwriting
                // the global card's three channels with one shared GammaInfo.
                if (gammaInfo != null && tab != null && param.Bit == SourceBitDepth.Bit8 && CommonConstValue.Instance.ReceiverCardInstance?.VarData?.DisplayParam?.Gamma?.RGammaInfo != null)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo = gammaInfo;
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.GGammaInfo = gammaInfo;
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.BGammaInfo = gammaInfo;
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value = gammaInfo.Value;
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.GGammaInfo.Value = gammaInfo.Value;
                    CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.BGammaInfo.Value = gammaInfo.Value;
                }
                LogHelper.WriteLog(new MsgInfo() { Content = "Gamma入参：" + JsonHelper.ToJson(param, false) + "\r\n Gamma表：" + JsonHelper.ToJson(gammaInfo, false) });
                return gammaInfo;

            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 22Bit增强功能下获取Gamma
        /// </summary>
        /// <param name="isLowEffective"></param>
        /// <param name="maxGammaValue"></param>
        /// <param name="grayDepth"></param>
        /// <param name="gammaValue"></param>
        /// <param name="driverChipType"></param>
        /// <param name="lumRatio"></param>
        /// <returns></returns>
        public static uint[] Get22BitPlusGammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, double gammaValue = 2.8f, int driverChipType = 107
            , double lumRatio = 1)
        {
            try
            {
                // Gamma is kept only when ten times its value truncates to 10..40. Example: 4.05
                // gives 40 and is kept, 4.1 gives 41 and 0.95 gives 9, so both fall back to the
                // float literal 2.8.
                if ((int)(gammaValue * 10) < 10 || (int)(gammaValue * 10) > 40)
                {
                    gammaValue = 2.8f;
                }
                GammaParameter param = new GammaParameter();
                param.Bit = SourceBitDepth.Bit8;
                param.IsXBit = true;
                param.LowEffect = isLowEffective;
                param.MaxGammaValue = maxGammaValue;
                param.lumRatio = lumRatio;
                param.GrayScale = grayDepth;
                param.CellScale = 16;
                param.LowGraySet = 0.0625;
                param.Gamma = gammaValue;
                List<RegValueGroup> paramGroups = new List<RegValueGroup>();
                for (int i = 0; i < 16; i++)
                {
                    paramGroups.Add(new RegValueGroup { Blue = 0, Red = 0, Green = 0, VRed = 0 });
                }
                param.ChipRegisterGroups = paramGroups.ToArray();
                // Logged before the register groups are replaced and before the XBit overrides, so
                // the log shows the zeroed groups and the caller's grayDepth rather than the
                // values actually sent.
                Console.WriteLine("获取Gamma表，Gamma入参：" + JsonHelper.ToJson(param, false));
                LogHelper.WriteLog(new MsgInfo() { Content = "获取Gamma表，Gamma入参：" + JsonHelper.ToJson(param, false), ErrLevel = ErrLevel.DEBUG });
                // Discards the zeroed list built above and sends a fresh array of 16 default
                // elements.
                param.ChipRegisterGroups = new RegValueGroup[16];
                if (param.IsXBit)
                {
                    param.gamma_comp = Nova.DMLayer.Object.ChipManager.NewGammaParam.gamma_comp;
                    // Unlike Get22BitGammaTable, no 0x7F mask is applied, so the full
                    // data_path_bit_depth becomes GrayScale.
                    param.GrayScale = NewGammaParam.data_path_bit_depth;
                }
                param.LowGraySet = param.IsXBit ? ImageEngineConverter.ConvertLowGraySetToValue(NewGammaParam.lowgray_set) : 0.0625;
                // The chip type comes from the argument, which defaults to 107, not from any card.
                uint[] tab = GetGammaTable((ModuleChipType)driverChipType, param);
                // If the table is null, string.Join throws ArgumentNullException, and the catch
                // turns that into a null return.
                Console.WriteLine("获取Gamma表，Gamma值" + string.Join(" ", tab));
                LogHelper.WriteLog(new MsgInfo() { Content = "获取Gamma表，Gamma值" + string.Join(" ", tab), ErrLevel = ErrLevel.DEBUG });
                return tab;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
