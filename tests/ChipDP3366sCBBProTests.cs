using ChipCommon.Model;
using Nova.DMLayer.Common;
using Common.Public.Enums;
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
    /// The driver chip DP3366S_CBB as the program meets it: installed in
    /// bin/Resource/ChipLib/Chip_DP3366S_CBB_Dic/ and loaded by ChipCommon's loader. Its chip class
    /// derives from the WPF-bound ChipAbstract, which Mono cannot load, so its packets (the base's,
    /// and the cbb blocks of SetRegisterBadPoint) are not reached here; the test follows the timing
    /// through the preset's capability, which runs the part's calculator.
    /// </summary>
    [Collection("Device")]
    public class ChipDP3366sCBBProTests
    {
        [Fact]
        public void ComputesThePresetsTimingWithTheChipsGammaSteps()
        {
            Assembly plugin = ChipPlugins.Load("DP3366S_CBB", "Chip_DP3366S_CBB");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_DP3366sCBB_Pro.SupportFrequency.Chip_DP3366SCBB");
            Assert.Equal((FreVerionEnum.V2, "DP3366S_CBB"), (attribute.VsFreqVersion, attribute.ChipName));

            // 32 scan lines, DCLK 25 MHz with PLL 5/2, blanking 8 DCLKs, 228 GCLKs lit a line:
            // 131 refreshes in 1/60 s.
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)32 } };
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 30).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            card.ConstData.CapabilityParam.GclkFreqM = 5;
            card.ConstData.CapabilityParam.GclkFreqN = 2;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;
            CommonConstValue.Instance.ReceiverCardInstance = card;
            var registers = Enumerable.Range(0, 30).Select(i => new ChipCommon.Model.Register { R = 0, G = 0, B = 0, V = 0 }).ToList();

            var capability = (Chip_DP_CapabilityBase)ChipPlugins.Create(plugin, "Chip_DP3366sCBB_Pro.SupportFrequency.Chip_DP3366SCBB_Capability");
            capability.Init(null, registers, new AddFrequencyModel { FixedValue = 60 });
            var param = card.ConstData.CapabilityParam;
            // Gamma steps: 228 GCLKs * 131 refreshes * 2 (the chip counts both GCLK edges).
            Assert.Equal((131u, 59736u, 16u), (param.RefNumPerVs, param.MaxGamma, param.GrayDepth));
            Assert.Equal((16, 7860, 131), (capability.GrayDepth, capability.RefreshRate, capability.NUmerHighGrayMaxVal));
            // The refresh count less one (130) has bit 7 set: register 13 bit 7, preset and card.
            Assert.Equal((0x80u, 0x80u), (registers[13].R, card.ConstData.ChipRegisterGroups[13].Red));

            // Register 10 bits 7..6 at 3: the highest gray's own refresh count (V bits 8..0) counts
            // instead; at 2 it does not.
            card.ConstData.ChipRegisterGroups[10].Red = 0xC0;
            card.ConstData.ChipRegisterGroups[10].VRed = 50;
            capability.UpdateCapability(60);
            Assert.Equal((22800u, 15u, 50), (param.MaxGamma, param.GrayDepth, capability.NUmerHighGrayIndependentRefresh));
            card.ConstData.ChipRegisterGroups[10].Red = 0x80;
            capability.UpdateCapability(60);
            Assert.Equal(59736u, param.MaxGamma);

            // The GCLK divider (register 5, V bits 1..0) scales the steps by 2^3: past 16 bits.
            card.ConstData.ChipRegisterGroups[10].Red = 0x40;
            card.ConstData.ChipRegisterGroups[5].VRed = 3;
            capability.UpdateCapability(60);
            Assert.Equal((65535u, 16u), (param.MaxGamma, param.GrayDepth));
        }
    }
}
