using System;
using System.Collections.Generic;
using System.Linq;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using ScanBoardAccessor.Opration;

namespace ScanBoardAccessor
{
    /// <summary>
    /// A receiving card's parameter images: the 512-byte 02 block made from the card and read
    /// back into it (the byte offsets the read path parses), the cbb display block, the data-group
    /// lists and the chip RAM and register tables.
    /// </summary>
    public class ReceiverCardOperate : AbstractService<ReceiverCardOperate>
    {
        private const int BlockLength = 512;
        private const int LowBrightnessByte = 0x1E6;

        /// <summary>The card's 02 block (0x0200_0000, 512 bytes).</summary>
        public byte[] Scanboard02Data(ReceiverCard card, bool isSmartMode = false)
        {
            byte[] data = new byte[BlockLength];
            CabinetConstructionInfo cabinet = card.ConstData.CabinetConstructionInfo;
            ModuleInfo module = cabinet.ModuleInfos.FirstOrDefault() ?? new ModuleInfo();
            int brightness = (int)(card.VarData.DisplayParam.BrightPercent * 4095f / 100f);
            data[1] = (byte)(brightness >> 4);
            data[LowBrightnessByte] = (byte)(brightness << 4);
            data[7] = (byte)cabinet.ModuleScreenDriverType;
            if (module.DriverChipType < 0xFF)
            {
                data[12] = (byte)module.DriverChipType;
            }
            else
            {
                data[12] = 0xFF;
                data[503] = (byte)(module.DriverChipType - 0xFF);
                data[504] = (byte)((module.DriverChipType - 0xFF) >> 8);
            }
            data[13] = (byte)module.ScanType;
            data[15] = (byte)module.DecodeChipType;
            data[16] = (byte)module.ModuleGroupInfoArr.Length;
            data[21] = (byte)cabinet.ModuleInfos.Select(m => m.OffsetX).Distinct().Count();
            data[22] = (byte)cabinet.ModuleInfos.Select(m => m.OffsetY).Distinct().Count();
            PutWord(data, 23, cabinet.Width);
            PutWord(data, 25, cabinet.Height);
            data[27] = (byte)cabinet.PhysicalDataGroupCount;
            PutWord(data, 29, module.TotalPointInTable);
            PutWord(data, 31, cabinet.GetMaxSumOfScanPointInGroup());
            data[33] = (byte)(card.Scanboard02Info.IsIrRegular ? 0x01 : 0x00);
            data[34] = (byte)cabinet.LogicalDataGroupCount;
            data[103] = (byte)(cabinet.ModuleDriverTypePro & 0x0F);
            data[130] = AutoFrequencyVersion(card.FreqVersion);
            data[251] = (byte)(cabinet.IsLargePayLoad ? 0x01 : 0x00);
            data[260] = (byte)(isSmartMode ? 2 : 0);
            data[0x1F9] = card.TempCalibrationInfo?.ThermaCalEn ?? 0;
            data[0x1FA] = card.TempCalibrationInfo?.ThermaCalBlendPara ?? 0;
            // The magnitudes of the preset's gray-scale coefficients, where the read path takes
            // them back (474-482).
            byte[] magnitude = card.ConstData.CapabilityParam.Magnitude;
            if (magnitude != null)
            {
                Array.Copy(magnitude, 0, data, 474, Math.Min(magnitude.Length, 9));
            }
            return data;
        }

        /// <summary>
        /// Takes the card's 02 block into the card: brightness, cabinet size, chips, scan count,
        /// data groups (and, with toModules, the first module's chip and scan count).
        /// </summary>
        public void Address200DataToScanBoard(byte[] data, ref ReceiverCard card, bool toModules)
        {
            if (data == null || data.Length < BlockLength || card == null)
            {
                return;
            }
            CabinetConstructionInfo cabinet = card.ConstData.CabinetConstructionInfo;
            int brightness = data[1] << 4 | data[LowBrightnessByte] >> 4;
            card.VarData.DisplayParam.BrightPercent = (float)Math.Round(brightness * 100f / 4095f, 1);
            cabinet.ModuleScreenDriverType = data[7];
            cabinet.ModuleDriverChipType = data[12] < 0xFF ? data[12] : (data[504] << 8 | data[503]) + 0xFF;
            cabinet.ModuleScanType = data[13];
            cabinet.ModuleDecodeChipType = data[15];
            cabinet.Width = data[24] << 8 | data[23];
            cabinet.Height = data[26] << 8 | data[25];
            cabinet.PhysicalDataGroupCount = data[27];
            cabinet.LogicalDataGroupCount = data[34];
            cabinet.ModuleDriverTypePro = (byte)(data[103] & 0x0F);
            cabinet.IsLargePayLoad = (data[251] & 0x11) != 0;
            card.Scanboard02Info.IsIrRegular = (data[33] & 0x01) > 0;
            card.VarData.Width = cabinet.Width;
            card.VarData.Height = cabinet.Height;
            ModuleInfo module = cabinet.ModuleInfos.FirstOrDefault();
            if (toModules && module != null)
            {
                module.DriverChipType = cabinet.ModuleDriverChipType;
                module.ScanType = (ModuleScanType)cabinet.ModuleScanType;
                module.DecodeChipType = (ModuleDecodeType)cabinet.ModuleDecodeChipType;
            }
        }

        /// <summary>
        /// The cbb display block (1024 bytes; 0x0200_0800) a cbb chip patches: the 02 block from
        /// byte 8 on, bytes 0-7 kept for the chip's header.
        /// </summary>
        public byte[] ScanboardCbbData(ReceiverCard card, bool isSmartMode = false)
        {
            byte[] data = new byte[1024];
            Array.Copy(Scanboard02Data(card, isSmartMode), 0, data, 8, BlockLength);
            return data;
        }

        /// <summary>The cabinet's data groups as wired (each once, in order).</summary>
        public void GetRealPhysicalGroup(out List<byte> groups, CabinetConstructionInfo cabinet)
        {
            groups = cabinet.ModuleInfos.SelectMany(m => m.ModuleGroupInfoArr).Select(g => (byte)g.DataGroupInCabinet)
                .Distinct().OrderBy(g => g).ToList();
        }

        public byte[] GetIrCabinetGroupDataOutputOnfo(CabinetConstructionInfo cabinet)
        {
            return CabinetHelper.GetIrCabinetGroupDataOutputOnfo(cabinet);
        }

        /// <summary>The chip's register groups as bytes.</summary>
        public byte[] GetICData(ReceiverCard card)
        {
            return ScanBoardOperate.ChipRegValuesToBytes(card.ConstData.ChipRegisterGroups);
        }

        public byte[] GetLightPlankFlashDataFourth(ReceiverCard card)
        {
            return NormalSingleton<ScanBoardOperate>.Instance.GetLightPlankFlashData(card);
        }

        /// <summary>The 12-bit brightness of red, green, blue and virtual red, 16 bits each.</summary>
        public byte[] RGBBrightnessData(ReceiverCard card)
        {
            ushort brightness = (ushort)(card.VarData.DisplayParam.BrightPercent * 4095f / 100f);
            return Enumerable.Repeat(BitConverter.GetBytes(brightness), 4).SelectMany(b => b).ToArray();
        }

        /// <summary>The chip's DCLK, latch and GCLK RAM tables from its script (zeros without one).</summary>
        public byte[] GetDclkRam(ReceiverCard card)
        {
            return ChipRam(card, "getDclkRam");
        }

        public byte[] GetLatchRAM(ReceiverCard card)
        {
            return ChipRam(card, "getLatchRAM");
        }

        public byte[] GetGclkRAM(ReceiverCard card)
        {
            return ChipRam(card, "getGclkRAM");
        }

        private static byte[] ChipRam(ReceiverCard card, string function)
        {
            var chip = (ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            return Helper.GetBytesFromStringLen100(ChipManager.Instance.CallToJs(chip, function)?.ToString() ?? string.Empty);
        }

        /// <summary>The frame-rate version as the card stores it (byte 130).</summary>
        private static byte AutoFrequencyVersion(FreVerionEnum? version)
        {
            switch (version)
            {
                case FreVerionEnum.V2:
                    return 1;
                case FreVerionEnum.Frequent_7680:
                    return 3;
                case FreVerionEnum.Frequent_3580:
                    return 5;
                case FreVerionEnum.JumpLine:
                    return 6;
                default:
                    return 0;
            }
        }

        private static void PutWord(byte[] data, int at, int value)
        {
            data[at] = (byte)value;
            data[at + 1] = (byte)(value >> 8);
        }
    }
}
