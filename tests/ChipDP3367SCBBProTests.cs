using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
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
    /// The driver chip DP3367S_CBB as the loader finds it in bin/Resource/ChipLib/Chip_DP3367S_CBB_Dic/.
    /// Its two chip classes derive from the WPF-bound ChipAbstract, and its register page's
    /// bad-point send takes the selected chip as one, so Mono loads neither; the packages (02 and
    /// cbb patches, bad-point and power-on blocks, the page's switch packets) are not run here. The
    /// preset's timing page loads: it runs the chip's calculator.
    /// </summary>
    [Collection("Device")]
    public class ChipDP3367SCBBProTests
    {
        private static readonly Assembly Plugin = ChipPlugins.Load("DP3367S_CBB", "Chip_DP3367S_CBB");

        /// <summary>
        /// The loader picks the chip type by the frame-rate version asked for: the 2.x pages'
        /// DP3367S_CBB at V2.0, the 3.0 pages' DP3367S_ND at V3.0.
        /// </summary>
        [Fact]
        public void OffersOneChipTypeForEachFrameRateVersion()
        {
            var v2 = ChipPlugins.Attribute(Plugin, "Chip_DP3367SCBB_Pro.SupportFrequency.Chip_DP3367SCBB");
            var v3 = ChipPlugins.Attribute(Plugin, "Chip_DP3367SCBB_Pro.SupportFrequency3_0.Chip_DP3367SCBB");
            Assert.Equal((FreVerionEnum.V2, "DP3367S_CBB"), (v2.VsFreqVersion, v2.ChipName));
            Assert.Equal((FreVerionEnum.Frequent_7680, "DP3367S_ND"), (v3.VsFreqVersion, v3.ChipName));
        }

        [Fact]
        public void ComputesThePresetsCapabilityAtItsFieldRate()
        {
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)32 } };
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 30).Select(i => new RegValueGroup()).ToArray();
            // Max gray level 100 + 128 (register 18 bit 3) = 228 GCLKs a line.
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;
            CommonConstValue.Instance.ReceiverCardInstance = card;
            var page = (Chip_DP_CapabilityBase)Activator.CreateInstance(Plugin.GetType("Chip_DP3367SCBB_Pro.SupportFrequency.Chip_DP3367SCBB_Capability", true));
            var registers = Enumerable.Range(1, 30).Select(i => new ChipCommon.Model.Register { Index = i, R = 0, G = 0, B = 0, V = 0 }).ToList();
            // DCLK 25 MHz (40 ns), PLL 5/2: GCLK 62.5 MHz (16 ns); blanking 40 / 5 = 8 DCLKs.
            page.DclkClock = page.DclkClock_ItemSourse.Single(x => x.Key == 5);
            page.PLLM = 5;
            page.PLLN = 2;
            page.BlankTime = 40;
            page.SaveUIParamToReceiverCard();

            // A refresh takes 32 * (228 * 16 + 8 * 40) ns: 131 of them in 1/60 s.
            page.Init(null, registers, new AddFrequencyModel { FixedValue = 60 });
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((131u, 228, 29868u, 15u), (capability.RefNumPerVs, (int)capability.TotalGclkUintCountPerScan, capability.MaxGamma, capability.GrayDepth));
            Assert.Equal((15, 131 * 60, 62.5m), (page.GrayDepth, page.RefreshRate, page.GclkClock));
            // The refresh count's eighth bit ((131 - 1) >> 7) in register 13 bit 7, on the card and in the preset.
            Assert.Equal((0x80u, 0x80u), (card.ConstData.ChipRegisterGroups[13].Red, registers[13].R));

            // At 120 Hz: 65 refreshes, and the bit is cleared again.
            page.UpdateCapability(120f);
            Assert.Equal(65u, capability.RefNumPerVs);
            Assert.Equal((0u, 0u), (card.ConstData.ChipRegisterGroups[13].Red, registers[13].R));
        }
    }
}
