using ChipCommon.Interfaces;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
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
    /// The MBS7264 plug-in (no frame-rate versions) as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_MBS7264_Dic/. Its packages (IReplace02Address, the packets before
    /// point distribution, the register bytes) are built by its chip class, which derives from
    /// ChipAbstract, and its timing page and register panel hold WPF members: Mono cannot load
    /// them, so they run on Windows only. The tests follow the jobs through the classes that load:
    /// the calculator and the smart-setting step.
    /// </summary>
    [Collection("Device")]
    public class ChipMBS7264ProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("MBS7264", "Chip_MBS7264");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_MBS7264_Pro.NoSupportFrequency.Chip_MBS7264");
            Assert.Equal((FreVerionEnum.Frequent_5120, "MBS7264", false), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        /// <summary>
        /// 16-scan modules of 64 x 32 whose data runs along the cabinet's 256 columns; 2^1 * 16
        /// refreshes and duty field 2 (register 0), GCLK = DCLK unit / 64 (register 4: 64, divider 1,
        /// type 3), blanking 10.
        /// </summary>
        private static ReceiverCard Card(uint dclkUnitCycle)
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 22).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 2 << 5 | 1 << 2;
            card.ConstData.ChipRegisterGroups[4].Red = 3 << 12 | 1 << 7 | 64;
            card.ConstData.CapabilityParam.DclkUnitCycle = dclkUnitCycle;
            card.ConstData.CapabilityParam.BlankUintNumPerScan = 10;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[]
            {
                new ModuleInfo
                {
                    ScanType = (ModuleScanType)16, PixelCols = 64, PixelRows = 32, TotalPointInTable = 64,
                    DataDirectionType = ModuleDataDirectionType.ByColTransfer,
                    PixelColsOfEnclosingRectangle = 256, PixelRowOfEnclosingRectangle = 32,
                },
            };
            card.Scanboard02Info.SixthConfigRegister = new short[3];
            return card;
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            ReceiverCard card = Card(8);
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), "Chip_MBS7264_Pro.Capability.SupportFrequencyV1.Chip_MBS7264_Caculator");
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            // Four modules of 64 points along the data chain.
            Assert.Equal(256u, cap.ShiftUnitCount);
            Assert.Equal((32u, 2019u), (cap.RefNumPerVs, cap.TotalUnitCount));
            // (3 + 3 row GCLKs + 512 of PWM for duty 14 at 32 refreshes) of 1 ns over 8 * 8 ns.
            Assert.Equal(8u, cap.GclkCountPerScan);
            Assert.Equal((ushort)494, cap.TotalGclkUintCountPerScan);
            Assert.Equal((3u, 4u, true), (cap.M1TranCount, cap.M2TranCount, cap.IsEnabledMxTran));
            Assert.Equal(0.0157f, cap.BrightEfficiency);
            // The wait, (10 * 64 + 3 * 1) / 160, doubled.
            Assert.Equal((short)8, card.Scanboard02Info.SixthConfigRegister[0]);
            Assert.Equal(false, calculator.UpdateCapability<bool>(card));
        }

        /// <summary>
        /// An odd DCLK unit cycle (125 / 5 = 25 MHz, in the timing page's list) keeps its half
        /// cycle in the units a subfield holds: 8079.8 / 2.5, not / 2.
        /// </summary>
        [Fact]
        public void AnOddDclkUnitCycleKeepsItsHalfInTheUnitCount()
        {
            ReceiverCard card = Card(5);
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), "Chip_MBS7264_Pro.Capability.SupportFrequencyV1.Chip_MBS7264_Caculator");
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));
            Assert.Equal(3232u, card.ConstData.CapabilityParam.TotalUnitCount);
        }

        [Fact]
        public void SmartSettingFixesTheTimingThenComputesItAndWritesTheScanCount()
        {
            ReceiverCard card = Card(0);
            CommonConstValue.Instance.ReceiverCardInstance = card;
            Assert.Equal(true, ChipPlugins.CallStatic(Plugin(), "Chip_MBS7264_Pro.Chip_MBS7264_AutoSetProperty", "UpdateScanBoardParamAfterScanSetting", null, new AutoSetStepParam()));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((16u, 4u, 20u), (cap.GrayDepth, cap.SubFields, cap.DclkUnitCycle));
            // Computed at 60 Hz on the preset DCLK unit (the shift units from the modules), then
            // the refresh count and blanking are set.
            Assert.Equal((256u, 8u, 64u, 10u), (cap.ShiftUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.BlankUintNumPerScan));
            // 16 scan lines less one in bits 12..7 of register 0, in the colour channels.
            RegValueGroup scan = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal((0x07C4u, 0x0780u, 0x0780u, 0u), (scan.Red, scan.Green, scan.Blue, scan.VRed));
        }
    }
}
