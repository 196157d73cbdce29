using ChipCommon.Attributes;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in ICND3065_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND3065_ND_Dic/. Its chip and timing page hold WPF members that
    /// Mono cannot load, so the tests run its smart-setting steps (and through them its
    /// calculator), its cbb and bad-point helper and its register panel's bad-point switch.
    /// </summary>
    [Collection("Device")]
    public class ChipICND3065NDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND3065_ND", "Chip_ICND3065_ND");
            ChipPluginAttribute attribute = ChipPlugins.Attribute(plugin, "Chip_ICND3065_ND_Pro.SupportFrequency.Chip_ICND3065_ND");
            Assert.Equal((FreVerionEnum.V2, "ICND3065_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        private static object SmartSetting(Assembly plugin, ReceiverCard card)
        {
            return ChipPlugins.CallStatic(plugin, "Chip_ICND3065_ND_Pro.SmartSettings.Chip_ICND3065_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);
        }

        /// <summary>
        /// A 1/32 ICND3065 module of 64 scan points a group, DCLK 125/10 MHz, blanking 50; the GCLK
        /// PLL P = 8 (register 3), M = 1 (register 2), N field 2 (register 4), so R = 4; 64 GCLKs a
        /// part (register 5) and the line delays of registers 7..9, on the red chip.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 32).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[3].Red, groups[4].Red, groups[5].Red) = (1, 8, 2, 64);
            (groups[7].Red, groups[8].Red, groups[9].Red) = (2, 3, 1);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[]
            {
                new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32, ScreenDriverType = ModuleScreenDriverType.ICND_3065 },
            };
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheRefreshAndScanRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();

            Assert.True((bool)SmartSetting(plugin, card));

            // 50 ms a frame: 1217 sub-field units; 73 GCLK units a scan (red: (4 + 6 + 256 + 4 + 4) / 4
            // + 1 rounded up, + 3); 2 line-operation units (blanking 5 less 3 + 4 / R, at least 2);
            // 259 refreshes capped at 128, 150 units a scan with them; 128 * 256 - 1 levels.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 1217u, 73u, 128u, (ushort)150), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 32767u, 10u, 5u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle, capability.AddrExtend));
            Assert.Equal(0.41943, capability.BrightEfficiency, 5);
            Assert.Equal(16, card.VarData.LogicalDataGroupCount);

            // Refreshes less one at register 1 bits 6..0, the scan less one at register 0, on the
            // blue channel.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((0x7Fu, 0x1Fu, 0u), (groups[1].Blue, groups[0].Blue, groups[0].Red));

            // Another module board drives 32 data groups.
            ReceiverCard other = Card();
            other.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType = ModuleScreenDriverType.Common;
            SmartSetting(plugin, other);
            Assert.Equal(32, other.VarData.LogicalDataGroupCount);
        }

        [Fact]
        public void PatchesTheCbbBlockBuildsTheBadPointRegistersAndSendsThem()
        {
            Assembly plugin = Plugin();
            const string helper = "ChipCommon.Helper.ChipHelper";
            ReceiverCard card = Card();
            SmartSetting(plugin, card);

            var data = new byte[1024];
            ChipPlugins.CallStatic(plugin, helper, "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(76).Take(2));
            Assert.Equal(new byte[] { 150, 0, 2, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 2, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 150, 0 }, data.Skip(111).Take(2));
            Assert.Equal((0x22, 1, 7, 10, 1), (data[123], data[134], data[140], data[159], data[169]));

            // A block shorter than 1016 bytes is left as it is.
            var shortData = new byte[1015];
            ChipPlugins.CallStatic(plugin, helper, "IReplacecbbData", shortData, card);
            Assert.All(shortData, b => Assert.Equal(0, b));

            // The panel keeps the correction gains in registers 2..4 V bits 15..8 of the card in
            // use (red moves green and blue while they are in step); register 19 holds the current gain.
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[19].Red, groups[19].Green, groups[19].Blue) = (0xC6, 0x4A, 0x7C);
            dynamic panel = ChipPlugins.Create(plugin, "Chip_ICND3065_ND_Pro.ExtendProperties.UC_ICND3065_ND_ExtendViewModel");
            panel.SynAdjustEnableErr = true;
            panel.RCurrentGainErr = (byte)0x30;
            Assert.Equal(new uint[] { 0x3000, 0x3000, 0x3000 }, groups.Skip(2).Take(3).Select(g => g.VRed));

            // They become the card's bad-point registers, R, G, B low byte first.
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 18).Select(i => new RegValueGroup()).ToArray();
            ChipPlugins.CallStatic(plugin, helper, "SetBadPointRegiser", card);
            RegValueGroup gains = card.ConstData.ChipRegisterBadPoint[2], current = card.ConstData.ChipRegisterBadPoint[13];
            Assert.Equal(new uint[] { 0x1C30, 0x1C30, 0x1C30, 0x1CC6, 0x1C4A, 0x1C7C }, new[] { gains.Red, gains.Green, gains.Blue, current.Red, current.Green, current.Blue });
            Assert.Equal(new short[] { 0x155, 0x155, 0x155 }, card.Scanboard02Info.SixthConfigRegister);

            // The panel's bad-point switch sends the 16 rows to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            ((ICommand)panel.BtnSettingConfig).Execute(null);
            var rows = (List<byte[]>)ChipPlugins.CallStatic(plugin, helper, "GetBadPoint");
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128));
            Assert.Equal(new byte[] { 0x30, 0x1C, 0x30, 0x1C, 0x30, 0x1C, 0, 0 }, rows[2]);
        }
    }
}
