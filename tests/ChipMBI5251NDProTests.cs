using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using Common.Public.Enums;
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
    /// The driver-chip plug-in MBI5251_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_MBI5251_ND_Dic/. Its chip and register panel's sends hold WPF members that
    /// Mono cannot load, so the tests run its smart-setting steps (and through them its
    /// calculator), its timing page while its controls are left alone, and its cbb and bad-point
    /// helper.
    /// </summary>
    [Collection("Device")]
    public class ChipMBI5251NDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("MBI5251_ND", "Chip_MBI5251_ND");
            ChipPluginAttribute attribute = ChipPlugins.Attribute(plugin, "Chip_MBI5251_ND_Pro.SupportFrequency.Chip_MBI5251_ND");
            Assert.Equal((FreVerionEnum.V2, "MBI5251_ND", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        /// <summary>
        /// A 1/8 module of 16 scan points a group, DCLK 125/8 MHz, GCLK 125/4 MHz, blanking 10; the
        /// refresh mode 1 (register 0 bits 7..6) with the gray refresh bit 9 of register 1 set, and
        /// the GCLK extensions 3, 5 and 4 the timing page keeps in registers 2..4 V.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 5).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[0].Red, groups[1].Red) = (0x40, 0x200);
            (groups[2].VRed, groups[3].VRed, groups[4].VRed) = (3, 5, 4);
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            (capability.DclkUnitCycle, capability.GclkUnitCycle, capability.GclkHigh, capability.GclkPhase) = (8, 4, 2, 1);
            card.ConstData.DecodeParamCBB.BlankTime = 10;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 16, ScanType = (ModuleScanType)8 } };
            card.ConstData.CabinetConstructionInfo.ModuleScanType = 8;
            return card;
        }

        private static void SmartSetting(Assembly plugin, ReceiverCard card)
        {
            Assert.True((bool)ChipPlugins.CallStatic(plugin, "Chip_MBI5251_ND_Pro.SmartSettings.Chip_MBI5251_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));
        }

        [Fact]
        public void SmartSettingAndTheTimingPageComputeTheCapability()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            SmartSetting(plugin, card);

            // 50 ms a frame: 6090 sub-field units; 512 GCLKs a line + 2 + 1 for the extensions; 32
            // refreshes (mode 1, bit 10 clear), 6087 GCLK units a line with them.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((16u, 6090u, 515u, 32u, (ushort)6087), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal(0.083886, capability.BrightEfficiency, 5);

            // The scan count less one at register 0 bits 10..8, beside the refresh mode.
            RegValueGroup scan = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal(new uint[] { 0x740, 0x700, 0x700, 0x700 }, new[] { scan.Red, scan.Green, scan.Blue, scan.VRed });

            // A 60 Hz preset of the card's registers on its timing page (which leaves its WPF
            // controls alone while a send is under way, as it must here).
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            List<ChipCommon.Model.Register> registers = groups.Select((g, i) => new ChipCommon.Model.Register { Index = i + 1, R = g.Red, G = g.Green, B = g.Blue, V = g.VRed }).ToList();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            CommonConstValue.Instance.IsSending = true;
            try
            {
                dynamic page = ChipPlugins.Create(plugin, "Chip_MBI5251_ND_Pro.SupportFrequency.Chip_MBI5251_ND_Capability");
                page.Init(new object(), registers, new ChipCommon.Model.AddFrequencyModel { FixedValue = 60 }, true);
                Assert.Equal((2021u, 515u, (ushort)2018, 1920), (capability.TotalUnitCount, capability.GclkCountPerScan, capability.TotalGclkUintCountPerScan, (int)page.RefreshRate));
                Assert.Equal((15u, 0.25166), (capability.GrayDepth, System.Math.Round(capability.BrightEfficiency, 5)));

                // The page keeps the GCLK extensions in V, where the calculation reads them: 7 + 5
                // clocks are 3 GCLK units. The colour channels keep the register panel's fields.
                page.TGclkExtendCycleNum = 7u;
                Assert.Equal((7u, 7u, 0u, 0u), (registers[2].V, groups[2].VRed, registers[2].G, groups[2].Green));
                Assert.Equal(516u, capability.GclkCountPerScan);
            }
            finally
            {
                CommonConstValue.Instance.IsSending = false;
            }
        }

        [Fact]
        public void PatchesTheCbbBlockAndBuildsTheBadPointRegisters()
        {
            Assembly plugin = Plugin();
            const string helper = "Chip_MBI5251_ND_Pro.ChipHelper";
            ReceiverCard card = Card();
            SmartSetting(plugin, card);

            var data = new byte[1024];
            ChipPlugins.CallStatic(plugin, helper, "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 16, 0, 3, 0 }, data.Skip(62).Take(4));
            // Each field's GCLKs and latch: 512 and the blanking 3; the second field's delay is the
            // extensions 3 + 5 and the spare 6087 - 515 units of 4 clocks (22296), its GCLKs 4.
            Assert.Equal(new byte[] { 0, 2, 3, 0, 0x18, 0x57, 4, 0 }, data.Skip(91).Take(8));
            Assert.Equal(new byte[] { 0, 2, 8, 0 }, data.Skip(111).Take(4));
            Assert.Equal(new byte[] { 0, 2, 3, 0 }, data.Skip(117).Take(4));
            Assert.Equal((7, 1, 7, 4, 2, 1), (data[123], data[134], data[140], data[159], data[160], data[161]));

            // The bad-point rows come from the card in use: register 0 R, G, B (current gain 27)
            // with 0x20 in the high byte, and register 4 as it is. The chip copies two register
            // groups for them (SetRegisterBadPoint).
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[0].Red, groups[0].Green, groups[0].Blue) = (0x75B, 0x71B, 0x71B);
            (groups[4].Red, groups[4].Green, groups[4].Blue) = (0xA5, 0x1A5, 0x25);
            card.ConstData.ChipRegisterBadPoint = groups.Take(2).Select(g => g.Clone()).ToArray();
            ChipPlugins.CallStatic(plugin, helper, "SetBadPointRegiser", card);
            RegValueGroup p1 = card.ConstData.ChipRegisterBadPoint[0], p2 = card.ConstData.ChipRegisterBadPoint[1];
            Assert.Equal(new uint[] { 0x275B, 0x271B, 0x271B, 0, 0xA5, 0x1A5, 0x25, 0 }, new[] { p1.Red, p1.Green, p1.Blue, p1.VRed, p2.Red, p2.Green, p2.Blue, p2.VRed });
        }

        /// <summary>
        /// The register panel's edits go to its host as the register bits they set: the current
        /// gain at register 0 bits 5..0 of each colour (all three with the sync on), the failed-LED
        /// switch at bit 13 of the colour channels.
        /// </summary>
        [Fact]
        public void PanelEditsGoOutAsTheRegisterBitsTheySet()
        {
            dynamic panel = ChipPlugins.Create(Plugin(), "Chip_MBI5251_ND_Pro.ExtendProperties.UC_MBI5251_ND_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(notified.AddRange);
            panel.SynAdjustEnable = true;
            panel.RCurrentGain = (ushort)27;
            panel.FailureLEDEliminationEn = true;
            Assert.Equal(new[] { (0, RGBType.R, 5, 0, 27), (0, RGBType.G, 5, 0, 27), (0, RGBType.B, 5, 0, 27), (0, RGBType.RGB, 13, 13, 1) },
                notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)));
        }
    }
}
