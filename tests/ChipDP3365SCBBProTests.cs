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
    /// The DP3365S_CBB plug-in as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_DP3365S_CBB_Dic/. The part holds only the timing page (the
    /// capability); its chip derives from the WPF-bound ChipAbstract, which Mono cannot load, and
    /// builds no packages of its own, so the test follows the capability on the shared card.
    /// </summary>
    [Collection("Device")]
    public class ChipDP3365SCBBProTests
    {
        [Fact]
        public void ComputesThePresetsCapabilityAtItsFixedRate()
        {
            Assembly plugin = ChipPlugins.Load("DP3365S_CBB", "Chip_DP3365S_CBB");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_DP3365SCBB_Pro.SupportFrequency.Chip_DP3365SCBB");
            Assert.Equal((FreVerionEnum.V2, "DP3365S_CBB"), (attribute.VsFreqVersion, attribute.ChipName));

            // 32 scan lines, DCLK 25 MHz (key 5), PLL 5/2, blanking 40, max gray level 100 + 128.
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)32 } };
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 30).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[2].Red = 100;
            card.ConstData.ChipRegisterGroups[18].Red = 0x08;
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            card.ConstData.CapabilityParam.GclkFreqM = 5;
            card.ConstData.CapabilityParam.GclkFreqN = 2;
            card.ConstData.DecodeParamCBB.BlankTime = 40;
            CommonConstValue.Instance.ReceiverCardInstance = card;

            // What Update(card, preset) does after taking the selected chip (a cast Mono cannot load).
            var capability = (Chip_DP_CapabilityBase)ChipPlugins.Create(plugin, "Chip_DP3365SCBB_Pro.SupportFrequency.Chip_DP3365SCBB_Capability");
            capability.FrequencyModel = new AddFrequencyModel { FixedValue = 50 };
            capability.UpdateReceiverCardToUIParam();
            capability.UpdateCapability();

            // The preset's 50 Hz, not the default 60: 157 refreshes of 32 * (228 * 16 + 8 * 40) ns fit in 1/50 s.
            Assert.Equal((157u, 35796u, 16u), (card.ConstData.CapabilityParam.RefNumPerVs, card.ConstData.CapabilityParam.MaxGamma, card.ConstData.CapabilityParam.GrayDepth));
            Assert.Equal((5, 2, 62.5m), (capability.PLLM, capability.PLLN, capability.GclkClock));
            Assert.Equal((16, 157 * 50, 91.64m), (capability.GrayDepth, capability.RefreshRate, decimal.Round(capability.BrightEfficiency, 2)));
            Assert.Equal((157, 228), (capability.NUmerHighGrayMaxVal, capability.GclkNumLinesMaxVal));
            // The refresh count's eighth bit ((157 - 1) >> 7) goes to register 13 bit 7 on the card.
            Assert.Equal(0x80u, card.ConstData.ChipRegisterGroups[13].Red & 0x80);
        }
    }
}
