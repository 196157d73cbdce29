using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in CFD455C_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_CFD455C_ND_Dic/. Its chip and capability hold WPF members (pages,
    /// controls), and its register page's sends take the selected chip, so under Mono the tests run
    /// its smart-setting steps, its calculator (through them) and its cbb helper. In the Device
    /// collection with the other chip tests: the loader's assembly cache is the process's.
    /// </summary>
    [Collection("Device")]
    public class ChipCFD455CNDProTests
    {
        private const string Ns = "Chip_CFD455C_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("CFD455C_ND", "Chip_CFD455C_ND");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_CFD455C_ND");
            Assert.Equal((FreVerionEnum.V2, "CFD455C_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// 1/32 scan, 64 scan points a group, DCLK 125/10 MHz, GCLK unit 8, blanking 200 (20 DCLKs),
        /// 100 us field pre-blank; register 0: 2 parts a refresh (bits 13..12 = 1) and low-gray
        /// uniformity 2 (bits 15..14), register 4 bits 14..12 = 3 (M = 3), register 1 V bit 0: low-gray
        /// optimisation on.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 6).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 0x9000;
            card.ConstData.ChipRegisterGroups[1].VRed = 1;
            card.ConstData.ChipRegisterGroups[4].Red = 0x3000;
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.CapabilityParam.GclkUnitCycle = 8;
            card.ConstData.CapabilityParam.BlankOptPreSet = 100;
            card.ConstData.DecodeParamCBB.BlankTime = 200;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[]
            {
                new ModuleInfo { ScanType = ModuleScanType.ScanType1_32, ScanPointInGroup = 64, RgbCode = new byte[] { 2, 1, 0, 3 } }
            };
            return card;
        }

        private static ReceiverCard SmartSetCard(Assembly plugin)
        {
            ReceiverCard card = Card();
            Assert.True((bool)ChipPlugins.CallStatic(plugin, Ns + "SmartSettings.Chip_CFD455C_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheScanRows()
        {
            ReceiverCard card = SmartSetCard(Plugin());

            // 50 ms a frame: F = 9 (2 parts), 512 + 3 + 17 + 3 = 535 GCLK units a line, 45 refreshes,
            // 537 units a line with the blanking, 1217 sub-field units; 512 * 45 = 23040 gray steps
            // give 15 bits, one less with low-gray optimisation.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((1217u, 535u, 45u, (ushort)537), (capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((14u, 23040u), (capability.GrayDepth, capability.MaxGamma));
            Assert.Equal(0.9437, capability.BrightEfficiency, 4);
            // The step's own settings after the calculation: 320 shift units, 16 logical groups.
            Assert.Equal((320u, 320u, 5u, 16), (capability.ShiftUnitCount, capability.PointCountPerDriver, capability.AddrExtend, card.VarData.LogicalDataGroupCount));

            // The scan count less one (31) at register 0 bits 11..6 on every channel.
            RegValueGroup first = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal(new uint[] { 0x97C0, 0x7C0, 0x7C0, 0x7C0 }, new[] { first.Red, first.Green, first.Blue, first.VRed });
        }

        /// <summary>
        /// Registers read back from the card decode into the register page: register 1's low-gray
        /// uniformity (bits 15..14) and gain code (bits 5..0), register 2's pre-drive (bit 4).
        /// </summary>
        [Fact]
        public void DecodesTheRegistersReadBackIntoThePage()
        {
            object viewModel = ChipPlugins.Create(Plugin(), Ns + "ExtendProperties.UC_CFD455C_ND_ExtendViewModel");
            var page = (ChipCommon.Interfaces.IUCPropertyNotify)viewModel;
            page.UCPropertyNotify = models => { };
            object Get(string name) => viewModel.GetType().GetProperty(name).GetValue(viewModel);

            page.SetUCPropertyValue(new ChipCommon.Model.Register { Index = 1, R = 2u << 14 | 37, G = 5, B = 0 });
            page.SetUCPropertyValue(new ChipCommon.Model.Register { Index = 2, R = 1 << 4, G = 0, B = 0 });
            Assert.Equal(((byte)2, (ushort)37, (ushort)5), ((byte)Get("RLowAshEnhanceUniformity"), (ushort)Get("RCurrentGain"), (ushort)Get("GCurrentGain")));
            Assert.Equal((true, false), ((bool)Get("RPredriveEnable"), (bool)Get("GPredriveEnable")));
        }

        /// <summary>
        /// The timing page without preset registers (as Init leaves it given none): switching low-gray
        /// optimisation on still sets the card's register 1 V bit 0. Init and the recalculation after
        /// the switch reach the page's WPF controls, which Mono cannot load.
        /// </summary>
        [Fact]
        public void LowGrayOptimisationReachesTheCardWithoutPresetRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            card.ConstData.ChipRegisterGroups[1].VRed = 0;
            CommonConstValue.Instance.ReceiverCardInstance = card;
            object page = ChipPlugins.Create(plugin, Ns + "SupportFrequency.Chip_CFD455C_ND_Capability");

            Assert.ThrowsAny<System.Exception>(() => page.GetType().GetProperty("LowGrayOptimize").SetValue(page, true));
            Assert.Equal(1u, card.ConstData.ChipRegisterGroups[1].VRed);
        }

        [Fact]
        public void PatchesTheCbbBlockFromTheCapability()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = SmartSetCard(plugin);
            MethodInfo patch = plugin.GetType(Ns + "ChipHelper", true).GetMethod("IReplacecbbData");

            var data = new byte[1024];
            patch.Invoke(null, new object[] { data, card });
            // Shift units 320, then GCLK units a line with blanking (537) and the blanking in DCLKs (20).
            Assert.Equal(new byte[] { 0x40, 1 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 0x40, 1 }, data.Skip(76).Take(2));
            Assert.Equal(new byte[] { 0x19, 2, 20, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 20, 0, 0, 0, 0, 0, 0x19, 2, 0, 0, 0, 0, 0x17, 2 }, data.Skip(105).Take(14));
            // The colour order 2, 1, 0, 3 packed two bits each, first lowest: 0xC6; 45 refreshes.
            Assert.Equal((5, 0xC6, 7, 45, 0, 0xC6, 255, 3), (data[123], data[126], data[140], data[141], data[142], data[174], data[184], data[185]));

            // A block shorter than 1016 bytes is left as it is.
            var shortData = new byte[1000];
            patch.Invoke(null, new object[] { shortData, card });
            Assert.All(shortData, b => Assert.Equal(0, b));
        }

        [Fact]
        public void TheRegisterPageShowsTheCurrentGainAsAPercentage()
        {
            object page = System.Activator.CreateInstance(Plugin().GetType(Ns + "ExtendProperties.UC_CFD455C_ND_ExtendViewModel", true));
            // Full gain (63) drives the full current: 40 / 40.
            page.GetType().GetProperty("RCurrentGain").SetValue(page, (ushort)63);
            Assert.Equal("100.00%", page.GetType().GetProperty("RCurrentGainPercent").GetValue(page));
        }
    }
}
