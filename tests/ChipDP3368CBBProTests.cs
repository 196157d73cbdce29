using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver chip DP3368_CBB as the program meets it: installed in
    /// bin/Resource/ChipLib/Chip_DP3368_CBB_Dic/ and loaded by ChipCommon's loader. Its chip class,
    /// which holds the packets (GetPackages, the 02 and cbb patches, the bad-point and power-on
    /// blocks) and the smart-setting steps, derives from the WPF-bound ChipAbstract, which Mono
    /// cannot load; the tests reach its timing page (capability) and calculator.
    /// </summary>
    [Collection("Device")]
    public class ChipDP3368CBBProTests
    {
        private const string Ns = "Chip_DP3368CBB_Pro.SupportFrequency.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("DP3368_CBB", "Chip_DP3368_CBB");
            // The loader picks the type by its attribute: the 2.x version.
            var attribute = ChipPlugins.Attribute(plugin, Ns + "Chip_DP3368CBB");
            Assert.Equal((FreVerionEnum.V2, "DP3368_CBB", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        [Fact]
        public void ComputesThePresetsCapabilityAtItsFrameRate()
        {
            // 32 scan lines, DCLK 25 MHz (40 ns), PLL 5/2: GCLK 16 ns; blanking 40 / 5 = 8 DCLKs;
            // max gray level 100 + 128 (register 18 bit 3) = 228 GCLKs a line.
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)32 } };
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 30).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            card.ConstData.CapabilityParam.GclkFreqM = 5;
            card.ConstData.CapabilityParam.GclkFreqN = 2;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            var registers = Enumerable.Range(0, 30).Select(i => new ChipCommon.Model.Register { R = 0, G = 0, B = 0, V = 0 }).ToList();
            var shared = CommonConstValue.Instance.ReceiverCardInstance;
            CommonConstValue.Instance.ReceiverCardInstance = card;
            try
            {
                var page = (Chip_DP_CapabilityBase)ChipPlugins.Create(Plugin(), Ns + "Chip_DP3368CBB_Capability");

                // A refresh takes 32 * (228 * 16 + 8 * 40) ns = 126.976 us: 157 of them in 1/50 s.
                page.Init(null, registers, new AddFrequencyModel { FixedValue = 50 });
                var capability = card.ConstData.CapabilityParam;
                Assert.Equal((157u, 228, 35796u, 16u), (capability.RefNumPerVs, (int)capability.TotalGclkUintCountPerScan, capability.MaxGamma, capability.GrayDepth));
                Assert.Equal((7850, 16), (page.RefreshRate, page.GrayDepth));
                Assert.Equal(91.64, (double)page.BrightEfficiency, 2);
                // The refresh count less one, bit 7, in register 13 of the preset and of the card.
                Assert.Equal((0x80u, 0x80u, 0x80u), (registers[13].R, registers[13].B, card.ConstData.ChipRegisterGroups[13].Red));

                // The preset edited to 120 Hz: 65 refreshes, register 13 bit 7 cleared.
                page.GetType().GetMethod("Update").Invoke(page, new object[] { card, new AddFrequencyModel { FixedValue = 120 } });
                Assert.Equal((65u, 7800, 62.5m), (capability.RefNumPerVs, page.RefreshRate, page.GclkClock));
                Assert.Equal((0u, 0u), (registers[13].R, card.ConstData.ChipRegisterGroups[13].Red));
            }
            finally
            {
                CommonConstValue.Instance.ReceiverCardInstance = shared;
            }
        }
    }
}
