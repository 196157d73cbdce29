using ChipCommon.Attributes;
using ChipCommon.Factory;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in CFD977B_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_CFD977B_Dic/ (the folder of Chip_Zeus999A too). Its chip and
    /// capability classes hold WPF members that Mono cannot load, so the tests run its
    /// smart-setting step, its calculator (through it) and its cbb helper, which hold none.
    /// </summary>
    [Collection("Device")]
    public class ChipCFD977BNDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("CFD977B_ND", "Chip_CFD977B");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_CFD977B_ND_Pro.SupportFrequency.Chip_CDF977B_ND");
            Assert.Equal((FreVerionEnum.V2, "CFD977B_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// A 1/32-scan card of 64 scan points a group, DCLK 125/10 MHz, GCLK unit 2, 14-bit gray
        /// (register 0 red bits 15..14 = 1), 2 lines a refresh (bits 7..6 = 1), PLL M/N = 1/4
        /// (green), and the GCLK extras 3 + 4 and 5 (registers 2, 3, 4, VRed), made a 1/32 module
        /// by the smart setting.
        /// </summary>
        private static ReceiverCard SmartSetCard(Assembly plugin)
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 6).Select(i => new RegValueGroup()).ToArray();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[0].Red, groups[0].Green, groups[2].VRed, groups[3].VRed, groups[4].VRed) = (0x4040, 0x03, 3, 4, 5);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.CapabilityParam.GclkUnitCycle = 2;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            SmartSettingConstValue.Instance.NextStepParamInstance.ScanType = 32;
            Assert.True((bool)plugin.GetType("Chip_CFD977B_ND_Pro.SmartSettings.Chip_CDF977B_ND_AutoSetProperty", true)
                .GetMethod("FilledModuleInfoToScanBoardProperty").Invoke(null, new object[] { card }));
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheScanRegisters()
        {
            ReceiverCard card = SmartSetCard(Plugin());

            // 50 ms a frame: 1217 sub-field units of 16 DCLKs, 256 + 4 + 3 GCLK units a scan,
            // 256 GCLKs of 20 ns lit 32 x 128 times (41.9 %).
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 1217u, 263u), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan));
            Assert.Equal(0.4194, capability.BrightEfficiency, 4);
            // Then 16-bit gray (65535) with its refreshes, 2 x 128, and address extension 5.
            Assert.Equal((65535u, 256u, 5u, 16), (capability.MaxGamma, capability.RefNumPerVs, capability.AddrExtend, card.VarData.LogicalDataGroupCount));

            // Register 0 red: gray bits cleared, the scan less one (31) in bits 5..0; register 4
            // VRed: the 17..32-scan code.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((0x5Fu, 0x4400u), (groups[0].Red, groups[4].VRed));
            Assert.Equal((ModuleScanType.ScanType1_32, 32), (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType, card.ConstData.CabinetConstructionInfo.ModuleScanType));
        }

        [Fact]
        public void PatchesTheCbbBlockAndBuildsTheBadPointRows()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = SmartSetCard(plugin);
            MethodInfo replace = plugin.GetType("Chip_CFD977B_ND_Pro.ChipHelper", true).GetMethod("IReplacecbbData");

            // Shift units at 62 and 76, the scan code of the last smart-set scan (32) at 8, the
            // refreshes a frame (256) at 141, low byte first.
            var data = Enumerable.Repeat((byte)0xFF, 1024).ToArray();
            replace.Invoke(null, new object[] { data, card });
            Assert.Equal(new byte[] { 0x00, 0x44 }, data.Skip(8).Take(2));
            Assert.Equal(new byte[] { 64, 0, 64, 0 }, data.Skip(62).Take(2).Concat(data.Skip(76).Take(2)));
            Assert.Equal((5, 1, 0, 0, 1, 0), (data[123], data[134], data[140], data[141], data[142], data[165]));

            // A short block is left as it is.
            var shortData = new byte[1000];
            replace.Invoke(null, new object[] { shortData, card });
            Assert.All(shortData, b => Assert.Equal(0, b));

            // The bad-point rows of the card in use: register 0 with bit 5 of each high byte set,
            // then register 4 as it is (R, G, B low byte first, then two zeros).
            CommonConstValue.Instance.ReceiverCardInstance = card;
            card.ConstData.ChipRegisterGroups[4].Green = 0x0102;
            var rows = (List<byte[]>)plugin.GetType("Chip_CFD977B_ND_Pro.ChipHelper", true).GetMethod("GetBadPoint").Invoke(null, null);
            Assert.Equal(new byte[] { 0x5F, 0x20, 0x03, 0x20, 0x00, 0x20, 0, 0 }, rows[0]);
            Assert.Equal(new byte[] { 0, 0, 2, 1, 0, 0, 0, 0 }, rows[1]);
        }
    }
}
