using ChipCommon.Attributes;
using ChipCommon.Factory;
using ChipCommon.Interfaces;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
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
    /// The MBS7264_ND plug-in as ChipCommon's loader finds it in bin/Resource/ChipLib/Chip_MBS7264_ND_Dic/.
    /// Its chip class derives from ChipAbstract and its capability and register panel's view model
    /// hold WPF members (pages, controls, Visibility) that Mono cannot load; so the packets the chip
    /// builds and the panel sends run on Windows only, and the tests follow the jobs through the
    /// classes that load: the calculator and the smart-setting step.
    /// </summary>
    [Collection("Device")]
    public class ChipMBS7264NDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("MBS7264_ND", "Chip_MBS7264_ND");
            // The loader picks the type by its attribute: the 3.1 version.
            var attribute = ChipPlugins.Attribute(plugin, "Chip_MBS7264_ND_Pro.SupportFrequencyV3_1.Chip_MBS7264_ND");
            Assert.Equal((FreVerionEnum.JumpLine, "MBS7264_ND", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        /// <summary>
        /// A card of 16 scan lines: 2^1 * 16 refreshes and gray depth 16 (register 0), GCLK 4 ns
        /// from a 160 ns DCLK unit (register 4: M 40, N 1, divider 1; P 1), 320 shift units,
        /// blanking 10.
        /// </summary>
        private static ReceiverCard Card(uint dclkUnitCycle)
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 22).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 0x0004;
            card.ConstData.ChipRegisterGroups[4].Red = 0x30A8;
            card.ConstData.CapabilityParam.DclkUnitCycle = dclkUnitCycle;
            card.ConstData.CapabilityParam.ShiftUnitCount = 320;
            card.ConstData.CapabilityParam.BlankUintNumPerScan = 10;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)16 } };
            return card;
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            ReceiverCard card = Card(20);
            var calculator = (IUpdateCapability)Activator.CreateInstance(Plugin().GetType("Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator", true));
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal(32u, cap.RefNumPerVs);
            // (3 + 3 GCLKs of the row fields + 2^16 / 32 of PWM) * 4 ns over 160 ns units.
            Assert.Equal(51u, cap.GclkCountPerScan);
            Assert.Equal(805u, cap.TotalUnitCount);
            Assert.Equal((ushort)191, cap.TotalGclkUintCountPerScan);
            Assert.Equal((3u, 9u), (cap.M1TranCount, cap.M2TranCount));
            // 2048 GCLKs of 4 ns on 16 lines 32 times in 16.67 ms.
            Assert.Equal(0.2517f, cap.BrightEfficiency);
            // The refresh's wait, (10 * 160 + 3 * 4) / 160, doubled.
            Assert.Equal((short)20, card.Scanboard02Info.SixthConfigRegister[0]);
            Assert.Equal(false, calculator.UpdateCapability<bool>(card));
        }

        [Fact]
        public void SmartSettingFixesTheTimingThenComputesItAndWritesTheScanCount()
        {
            ReceiverCard card = Card(0);
            CommonConstValue.Instance.ReceiverCardInstance = card;
            MethodInfo step = Plugin().GetType("Chip_MBS7264_ND_Pro.Chip_MBS7264_ND_AutoSetProperty", true).GetMethod("UpdateScanBoardParamAfterScanSetting");

            Assert.Equal(true, step.Invoke(null, new object[] { null, new AutoSetStepParam() }));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((15u, 4u, 320u, 20u), (cap.GrayDepth, cap.SubFields, cap.ShiftUnitCount, cap.DclkUnitCycle));
            // Computed at 60 Hz on the 160 ns DCLK unit set before.
            Assert.Equal((32u, 51u), (cap.RefNumPerVs, cap.GclkCountPerScan));
            // 16 scan lines less one in bits 12..7 of register 0, in the colour channels.
            RegValueGroup scan = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal((0x0784u, 0x0780u, 0x0780u, 0u), (scan.Red, scan.Green, scan.Blue, scan.VRed));
        }
    }
}
