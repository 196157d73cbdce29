using ChipCommon.Factory;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver chip DP3370S as the program meets it: installed in
    /// bin/Resource/ChipLib/Chip_DP3370S_Dic/ and loaded by ChipCommon's loader. Its chip classes
    /// derive from the WPF-bound ChipAbstract and its register page holds WPF fields, neither of
    /// which Mono can load, so the tests reach the calculator and the cbb helper.
    /// </summary>
    [Collection("Device")]
    public class ChipDP3370SProTests
    {
        private static Assembly Plugin()
        {
            return ChipPlugins.Load("DP3370S", "Chip_DP3370S");
        }

        private static ReceiverCard Card(int scan)
        {
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)scan } };
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 30).Select(i => new RegValueGroup()).ToArray();
            return card;
        }

        [Fact]
        public void ComputesTheCapabilityForAFieldRate()
        {
            var caculator = (Chip_DP_CaculatorBase)Activator.CreateInstance(Plugin().GetType("Chip_DP3370S_Pro.SupportFrequency2_1.Chip_DP3370S_Caculator"), true);
            var card = Card(32);
            var capability = card.ConstData.CapabilityParam;
            // DCLK 25 MHz (40 ns), PLL 5/2: GCLK 16 ns; blanking 40 / 5 = 8 DCLKs; max gray level
            // 100 + 128 (register 18 bit 3) = 228 GCLKs a line.
            capability.DclkUnitCycle = 5;
            capability.GclkFreqM = 5;
            capability.GclkFreqN = 2;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;

            // A refresh takes 32 * (228 * 16 + 8 * 40) ns = 126.976 us: 131 of them in 1/60 s.
            Assert.Equal(true, caculator.UpdateCapability<ModuleChipType>(card, 60f, false, new DPChipsSetting()));
            Assert.Equal(131u, capability.RefNumPerVs);
            Assert.Equal(228, capability.TotalGclkUintCountPerScan);
            Assert.Equal(29868u, capability.MaxGamma);
            Assert.Equal(15u, capability.GrayDepth);
            Assert.Equal(0.9175, capability.BrightEfficiency, 4);
            Assert.Equal(2u, capability.GclkUnitCycle);

            // Without a DCLK the card is left as it was.
            capability.DclkUnitCycle = 0;
            Assert.Equal(false, caculator.UpdateCapability<ModuleChipType>(card, 120f, false, null));
            Assert.Equal(131u, capability.RefNumPerVs);
        }

        /// <summary>
        /// Smart-setting step 1 sets the card to the largest scan the board takes: a chip without a
        /// script sets no limit of its own, so driver type 1's cap of 32 decides (register 0 bits
        /// 6..0 the scan less one).
        /// </summary>
        [Fact]
        public void SmartSettingStepOneSetsTheLargestScanTheDriverTypeTakes()
        {
            var card = Card(16);
            card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro = 1;

            Assert.True((bool)ChipPlugins.CallStatic(Plugin(), "Chip_DP3370S_Pro.SmartSettings.Chip_DP3370S_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card, new DPChipsSetting()));
            RegValueGroup group = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal((ModuleScanType)32, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            Assert.Equal(new uint[] { 31, 31, 31, 31 }, new[] { group.Red, group.Green, group.Blue, group.VRed });
        }

        [Fact]
        public void ScanSettingStepComputesAtSixtyHertzAndWritesTheScanAndRefreshRegisters()
        {
            var card = Card(32);
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            card.ConstData.CapabilityParam.GclkFreqM = 5;
            card.ConstData.CapabilityParam.GclkFreqN = 2;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;

            Assert.True((bool)ChipPlugins.CallStatic(Plugin(), "Chip_DP3370S_Pro.SmartSettings.Chip_DP3370S_AutoSetProperty", "UpdateScanBoardParamAfterScanSetting", card, new DPChipsSetting()));
            // 131 refreshes at 60 Hz: 130 splits into register 13 bit 7 (1) and register 1 bits 6..0
            // (2); register 0 bits 6..0 the scan less one, on every channel.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((131u, 2u), (card.ConstData.CapabilityParam.RefNumPerVs, card.ConstData.CapabilityParam.GclkUnitCycle));
            Assert.Equal(new uint[] { 31, 31, 31, 31 }, new[] { groups[0].Red, groups[0].Green, groups[0].Blue, groups[0].VRed });
            Assert.Equal((2u, 2u, 0x80u, 0x80u), (groups[1].Red, groups[1].VRed, groups[13].Red, groups[13].Blue));
        }

        [Fact]
        public void PatchesItsTimingIntoTheCbbBlock()
        {
            var plugin = Plugin();
            var card = Card(32);
            card.ConstData.CapabilityParam.ShiftUnitCount = 320;
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            card.ConstData.CapabilityParam.DclkPhase = 2;
            card.ConstData.CapabilityParam.TotalGclkUintCountPerScan = 0x1234;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            card.ConstData.ChipRegisterGroups[1].Red = 71;
            card.ConstData.ChipRegisterGroups[13].Red = 0x80;
            card.ConstData.ChipRegisterGroups[11].VRed = 0x8000;

            var data = new byte[1024];
            plugin.GetType("Chip_DP3370S_Pro.ChipHelper").GetMethod("IReplacecbbData").Invoke(null, new object[] { data, card, 1 });
            Assert.Equal(new byte[] { 0x40, 0x01, 8, 0 }, data.Skip(62).Take(4));
            Assert.Equal(4, data[84]);
            Assert.Equal(new byte[] { 0x34, 0x12, 8, 0 }, data.Skip(91).Take(4));
            Assert.Equal(3, data[138]);
            // 200 refreshes (register 13 bit 7 and register 1), line blank, latch width 2, bit 3.
            Assert.Equal(new byte[] { 200, 0, 0x4A }, data.Skip(181).Take(3));
        }
    }
}
