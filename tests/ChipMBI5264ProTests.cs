using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The MBI5264_ND plug-in as ChipCommon's loader finds it in bin/Resource/ChipLib/Chip_MBI5264_Dic/
    /// (Chip_FM6864 is mapped to it). Its chip class derives from ChipAbstract and its capability and
    /// register panel's view model hold WPF members (pages, controls, Visibility) that Mono cannot
    /// load; so the chip's 02 and bad-point patches and the panel's failed-LED and bad-point sends run
    /// on Windows only, and the tests follow the jobs through the classes that load: the calculator
    /// and CommonFunc, which builds the cbb block and the bad-point rows.
    /// </summary>
    [Collection("Device")]
    public class ChipMBI5264ProTests
    {
        private static readonly Assembly Plugin = LoadPlugin();

        private static Assembly LoadPlugin()
        {
            Assembly plugin = ChipPlugins.Load("MBI5264_ND", "Chip_MBI5264");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_MBI5264_Pro.SupportFrequency2_1.Chip_MBI5264_ND");
            Assert.Equal((FreVerionEnum.V2, "MBI5264_ND", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        /// <summary>
        /// 32 scan lines of 128 shift units; gray depth 14 in 2 parts (register 1 bit 14), GCLK
        /// clocks 14 + 16 + 2 (registers 10, 11, 7), PLL M 64, N 4, divider 1 (register 12), DCLK
        /// unit 10, blanking 200.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            groups[1].Red = 1 << 14;
            groups[7].Red = 2;
            groups[10].Red = 14;
            groups[11].Red = 16;
            groups[12].Red = 64 << 7 | 4 << 2 | 3;
            card.ConstData.ChipRegisterGroups = groups;
            card.ConstData.CapabilityParam.SubFields = 2;
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 200;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)32, ScanPointInGroup = 128 } };
            return card;
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)Activator.CreateInstance(Plugin.GetType("Chip_MBI5264_Pro.SupportFrequency2_1.Chip_MBI5264_ND_Caculator", true));
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 50f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            // Gray 14 in 2 parts: 64 refreshes of 256 GCLKs.
            Assert.Equal(64u, cap.RefNumPerVs);
            Assert.Equal(128u, cap.ShiftUnitCount);
            // (14 + 16 + 2 + 256) GCLKs at N * DIV / M = 1/16 DCLK unit each.
            Assert.Equal(18u, cap.GclkCountPerScan);
            // ((125 * 19.9 ms - (32 + 128 + 2) * 5) / 32 lines - 10) / 80.
            Assert.Equal(971u, cap.TotalUnitCount);
            // ((125 * 19.9 ms - 108 * 10) / 64 - 20) / 32 / 10, less 19 line operations (20 - 16 / 16).
            Assert.Equal((ushort)102, cap.TotalGclkUintCountPerScan);
            // 16 units of PWM a line, 32 lines, 64 refreshes of 80 ns in 20 ms.
            Assert.Equal(0.131072f, cap.BrightEfficiency, 5);
            Assert.Equal(10u, cap.GclkUnitCycle);

            Assert.Null(calculator.UpdateCapability<bool>(card));
        }

        [Fact]
        public void ASubFieldCountOutsideTheTableCountsAsOneHundredAndTwentyEightRefreshes()
        {
            ReceiverCard card = Card();
            card.ConstData.CapabilityParam.SubFields = 3;
            var calculator = (IUpdateCapability)Activator.CreateInstance(Plugin.GetType("Chip_MBI5264_Pro.SupportFrequency2_1.Chip_MBI5264_ND_Caculator", true));
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 50f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            // ((125 * 19.9 ms - 108 * 10) / 128 - 20) / 32 / 10, less 19 line operations; 128 refreshes
            // of 256 GCLKs (18 units of 80 ns) in 20 ms.
            Assert.Equal((128u, (ushort)41), (cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
            Assert.Equal(0.262144f, cap.BrightEfficiency, 5);
        }

        [Fact]
        public void SmartSettingComputesTheCardAtSixtyHertzAndWritesItsRegisters()
        {
            ReceiverCard card = Card();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            Assert.Equal(true, ChipPlugins.CallStatic(Plugin, "Chip_MBI5264_Pro.SmartSettings.ChipMbi5264NdAutoSetProperty", "UpdateScanBoardParamAfterScanSetting", new object[] { null }));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            // The step's gray 15 in 1 part: 32 refreshes of 1024 GCLKs, (14 + 16 + 2 + 1024) / 16.
            Assert.Equal((32u, 66u), (cap.RefNumPerVs, cap.GclkCountPerScan));
            // Then gray 15 and 1 part go to the registers: 16 - 15 into register 0 bit 7 and
            // register 1 bit 14, 0 into register 1 bit 10; 32 scans less one into register 0 bits 12..8.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((0x1F80u, 0x1F80u, 0u), (groups[0].Red, groups[0].Blue, groups[1].Red));
        }

        [Fact]
        public void BuildsTheCbbBlockAndTheBadPointRows()
        {
            ReceiverCard card = Card();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            cap.ShiftUnitCount = 0x0180;
            cap.TotalGclkUintCountPerScan = 0x0123;
            const string commonFunc = "Chip_MBI5264_Pro.CommonClass.CommonFunc";

            var data = new byte[1024];
            ChipPlugins.CallStatic(Plugin, commonFunc, "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 0x80, 0x01 }, data.Skip(62).Take(2));           // HFP: shift units
            Assert.Equal(new byte[] { 0x80, 0x01 }, data.Skip(76).Take(2));           // HBP
            // VFP, VBP (line operations: 20 blanking units less 16 GCLKs of 1/16), OE2 (ceil(7500 / 80)).
            Assert.Equal(new byte[] { 0x23, 0x01, 19, 0, 94, 0 }, data.Skip(91).Take(6));
            Assert.Equal(new byte[] { 19, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 0x23, 0x01 }, data.Skip(111).Take(2));
            Assert.Equal((0x10, 3, 7, 10, 1, 0x55), (data[123], data[134], data[140], data[159], data[164], data[170]));

            var shortBlock = new byte[1000];
            ChipPlugins.CallStatic(Plugin, commonFunc, "IReplacecbbData", shortBlock, card);
            Assert.All(shortBlock, b => Assert.Equal(0, b));

            // Bad-point rows from the shared card: register 0 with bit 13 on, registers 2 and 3 with
            // bit 15 off, register 4, then registers 2 and 3 with bit 15 on.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            groups[0].Red = 0x0001; groups[0].Green = 0x0002; groups[0].Blue = 0x0003;
            groups[2].Red = 0x8123; groups[3].Green = 0x0456; groups[4].Blue = 0x789A;
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            ChipPlugins.CallStatic(Plugin, commonFunc, "SetBadPointRegiser", card);
            var rows = card.ConstData.ChipRegisterBadPoint.Take(7).Select(g => (g.Red, g.Green, g.Blue, g.VRed)).ToArray();
            Assert.Equal(new[]
            {
                (0x2001u, 0x2002u, 0x2003u, 0u),
                (0x0123u, 0u, 0u, 0u),
                (0u, 0x0456u, 0u, 0u),
                (0u, 0u, 0x789Au, 0u),
                (0x8123u, 0x8000u, 0x8000u, 0u),
                (0x8000u, 0x8456u, 0x8000u, 0u),
                (0u, 0u, 0u, 0u),
            }, rows);
        }
    }
}
