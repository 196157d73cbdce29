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
    /// The driver-chip plug-in MBI5253NewB_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_MBI5253NewB_ND_Dic/. Its chip (and so its 02/cbb patches and the
    /// register panel's failed-LED send, which takes the selected chip) holds WPF members that Mono
    /// cannot load, so the tests run its calculator, its timing page while its controls are left
    /// alone, and its cbb and bad-point helper.
    /// </summary>
    [Collection("Device")]
    public class ChipMBI5253NewBNDProTests
    {
        private const string Ns = "Chip_MBI5253NewB_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("MBI5253NewB_ND", "Chip_MBI5253NewB_ND");
            ChipPluginAttribute attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_MBI5253NewB_ND");
            Assert.Equal((FreVerionEnum.V2, "MBI5253NewB_ND", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        /// <summary>
        /// A 1/8 module of 16 scan points a group, DCLK 125/8 MHz, GCLK 125/4 MHz, blanking 10; 14
        /// bits, the refresh multiplier (register 1 bit 10) on, the high-gray coupling level 2
        /// (register 4 bits 11..9) and the GCLK extensions 3, 5 and 4 in registers 2..4 V.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 5).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[1].Red, groups[4].Red) = (0x400, 0x400);
            (groups[2].VRed, groups[3].VRed, groups[4].VRed) = (3, 5, 4);
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            (capability.DclkUnitCycle, capability.GclkUnitCycle, capability.GclkHigh, capability.GclkPhase) = (8, 4, 2, 1);
            card.ConstData.DecodeParamCBB.BlankTime = 10;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 16, ScanType = (ModuleScanType)8 } };
            card.ConstData.CabinetConstructionInfo.ModuleScanType = 8;
            return card;
        }

        [Fact]
        public void TheCalculatorAndTheTimingPageComputeTheCapability()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)ChipPlugins.Create(plugin, Ns + "SupportFrequency2_1.Chip_MBI5253NewB_ND_Caculator");
            Assert.Equal(true, calculator.UpdateCapability<ModuleChipType>(card, 60f));

            // 60 Hz: 2021 sub-field units; 512 GCLKs a line halved by the refresh multiplier, + 8
            // for coupling level 2, + 2 + 1 for the extensions; 32 refreshes doubled.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((16u, 2021u, 267u, 64u, (ushort)1007), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal(0.25166, System.Math.Round(capability.BrightEfficiency, 5));

            // A 60 Hz preset of the card's registers on its timing page (which leaves its WPF
            // controls alone while a send is under way, as it must here).
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            List<ChipCommon.Model.Register> registers = groups.Select((g, i) => new ChipCommon.Model.Register { Index = i + 1, R = g.Red, G = g.Green, B = g.Blue, V = g.VRed }).ToList();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            CommonConstValue.Instance.IsSending = true;
            try
            {
                dynamic page = ChipPlugins.Create(plugin, Ns + "SupportFrequency.Chip_MBI5253NewB_ND_Capability");
                page.Init(new object(), registers, new ChipCommon.Model.AddFrequencyModel { FixedValue = 60 }, true);
                Assert.Equal((64u, 267u, 3840), (capability.RefNumPerVs, capability.GclkCountPerScan, (int)page.RefreshRate));

                // 13 bits (register 0 bit 7, every channel): 16 refreshes doubled.
                page.GrayDepth = ((IEnumerable<dynamic>)page.GrayDepth_ItemSourse).Single(i => i.Key == 1);
                Assert.Equal((0x80u, 0x80u, 0x80u), (registers[0].R, groups[0].Red, groups[0].VRed));
                Assert.Equal((13u, 32u, 1920), (capability.GrayDepth, capability.RefNumPerVs, (int)page.RefreshRate));

                // The GCLK extension of register 2 (bits 7..0): 7 + 5 clocks are 3 GCLK units.
                page.TGclkExtendCycleNum = 7u;
                Assert.Equal((7u, 7u, 7u), (registers[2].V, groups[2].VRed, capability.GradualTransitionOptimizationH));
                Assert.Equal(268u, capability.GclkCountPerScan);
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
            const string helper = Ns + "ChipHelper";
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)ChipPlugins.Create(plugin, Ns + "SupportFrequency2_1.Chip_MBI5253NewB_ND_Caculator");
            calculator.UpdateCapability<ModuleChipType>(card, 60f);
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            (capability.GradualTransitionOptimizationH, capability.GradualTransitionOptimizationL, capability.LowAshCompensationOne) = (3, 5, 4);

            var data = new byte[1024];
            ChipPlugins.CallStatic(plugin, helper, "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 14, 16, 0, 3, 0 }, new[] { data[56] }.Concat(data.Skip(62).Take(4)));
            // GCLKs a line 256, the blanking 3, the extensions 3 + 5 with the spare 1007 - 267
            // units of 4 clocks (2968), the low-gray compensation 4.
            Assert.Equal(new byte[] { 0, 1, 3, 0, 0x98, 0x0B, 4, 0 }, data.Skip(91).Take(8));
            Assert.Equal(new byte[] { 0, 1, 8, 0 }, data.Skip(111).Take(4));
            Assert.Equal(new byte[] { 0, 1, 3, 0 }, data.Skip(117).Take(4));
            Assert.Equal((6, 1, 7, 4, 2, 1), (data[123], data[134], data[140], data[159], data[160], data[161]));

            // The bad-point rows come from the card in use: register 0 R with bit 13, registers 2
            // and 3 R with bits 14..0 and with bit 15, register 4 R as it is, each three times.
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[0].Red, groups[2].Red, groups[3].Red) = (0x81, 0x8001, 0x12);
            List<byte[]> rows = (List<byte[]>)ChipPlugins.CallStatic(plugin, helper, "GetBadPoint");
            Assert.Equal(new ushort[] { 0x2081, 0xFFFF, 0x7FFF, 0x400, 0x8001, 0x8012 }, rows.Select(r => (ushort)(r[0] | r[1] << 8)));
            Assert.All(rows, r => Assert.Equal(new[] { r[0], r[1], r[0], r[1], r[0], r[1], (byte)0, (byte)0 }, r));

            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            ChipPlugins.CallStatic(plugin, helper, "SetBadPointRegiser", card);
            RegValueGroup[] badPoint = card.ConstData.ChipRegisterBadPoint;
            Assert.Equal(new uint[] { 0x2081, 0x2081, 0x2081, 0 }, new[] { badPoint[0].Red, badPoint[0].Green, badPoint[0].Blue, badPoint[0].VRed });
        }

        /// <summary>
        /// The register panel's edits go to its host as the register bits they set: the gain sync
        /// flag at register 5 V bit 10, the current gain at register 0 bits 5..0 of each colour (all
        /// three with the sync on), the failed-LED switch at bit 13 of the colour channels, which the
        /// card in use keeps for its sends.
        /// </summary>
        [Fact]
        public void PanelEditsGoOutAsTheRegisterBitsTheySet()
        {
            ReceiverCard card = Card();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            dynamic panel = ChipPlugins.Create(Plugin(), Ns + "ViewModel.UC_MBI5253NewB_ND_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(notified.AddRange);
            panel.SynAdjustEnable = true;
            panel.RCurrentGain = (ushort)27;
            panel.FailureLEDEliminationEn = true;
            Assert.Equal(new[] { (5, RGBType.V, 10, 10, 1), (0, RGBType.R, 5, 0, 27), (0, RGBType.G, 5, 0, 27), (0, RGBType.B, 5, 0, 27), (0, RGBType.RGB, 13, 13, 1) },
                notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)));
            Assert.True(card.Scanboard02Info.IsCommonStarSwipPoint);
        }
    }
}
