using ChipCommon.Attributes;
using ChipCommon.Factory;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in ICND1065S_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND1065S_ND_Dic/. Its chip and capability classes hold WPF members
    /// that Mono cannot load, so the tests run its smart-setting steps (and through them its
    /// calculator), its cbb helper and its register panel's bad-point switch.
    /// </summary>
    [Collection("Device")]
    public class ChipICND1065SNDProTests
    {
        private const string Ns = "Chip_ICND1065S_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND1065S_ND", "Chip_ICND1065S_ND");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND1065S_ND");
            Assert.Equal((FreVerionEnum.V2, "ICND1065S_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        private static object Call(Assembly plugin, string type, string method, params object[] args)
        {
            return ChipPlugins.CallStatic(plugin, Ns + type, method, args);
        }

        /// <summary>
        /// A 1/32 card of 64 scan points a group, DCLK 125/10 MHz, blanking 50; the GCLK PLL
        /// P = 8 (register 3), M = 1 (register 2), N field 2 (register 4), so R = 4; 64 GCLKs a
        /// sub-field (register 5) and the line delays of registers 7..9.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 18).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[3].Red, groups[4].Red, groups[5].Red) = (1, 8, 2, 64);
            (groups[7].Red, groups[8].Red, groups[9].Red) = (2, 3, 1);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheRefreshAndScanRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();

            Assert.True((bool)Call(plugin, "SmartSettings.Chip_ICND1065S_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));

            // 50 ms a frame: 1217 sub-field units, 72 GCLK units a scan (red: (4 + 6 + 256 + 2 + 4) / 4
            // + 1, + 3), 263 refreshes capped at 128, 150 units a scan with them; 128 * 256 - 1 levels.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 1217u, 72u, 128u, (ushort)150), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 32767u, 10u, 5u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle, capability.AddrExtend));
            Assert.Equal(0.41943, capability.BrightEfficiency, 5);
            Assert.Equal(16, card.VarData.LogicalDataGroupCount);

            // Refreshes less one at register 1 bits 6..0, the scan less one at register 0 bits 5..0,
            // on every channel.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal(new uint[] { 0x7F, 0x7F, 0x7F, 0x7F }, new[] { groups[1].Red, groups[1].Green, groups[1].Blue, groups[1].VRed });
            Assert.Equal(new uint[] { 0x1F, 0x1F, 0x1F, 0x1F }, new[] { groups[0].Red, groups[0].Green, groups[0].Blue, groups[0].VRed });

            // A backlight (32-group) module drives twice the data groups.
            ReceiverCard backlight = Card();
            backlight.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType = ModuleScreenDriverType.BACKLIGHT_YC;
            Call(plugin, "SmartSettings.Chip_ICND1065S_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", backlight);
            Assert.Equal(32, backlight.VarData.LogicalDataGroupCount);
        }

        [Fact]
        public void PatchesTheCbbBlockBuildsTheBadPointRegistersAndSendsThem()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            Call(plugin, "SmartSettings.Chip_ICND1065S_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);

            var data = new byte[1024];
            Call(plugin, "ChipHelper", "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(76).Take(2));
            // 150 units a scan, 2 line-operation units (blanking 5 less 3 + 4 / R, at least 2).
            Assert.Equal(new byte[] { 150, 0, 2, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 2, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 150, 0 }, data.Skip(111).Take(2));
            Assert.Equal((34, 1, 7, 10, 1), (data[123], data[134], data[140], data[159], data[169]));

            // A block shorter than 1016 bytes is left as it is.
            var shortData = new byte[1015];
            Call(plugin, "ChipHelper", "IReplacecbbData", shortData, card);
            Assert.All(shortData, b => Assert.Equal(0, b));

            // The bad-point rows come from the card in use: registers 2..4 (V) in the first layer,
            // register 17 (R, G, B) in the fourth, each beside 0x1C.
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[2].VRed, groups[3].VRed, groups[4].VRed) = (0x11, 0x22, 0x33);
            (groups[17].Red, groups[17].Green, groups[17].Blue) = (0x44, 0x55, 0x66);
            var rows = (List<byte[]>)Call(plugin, "ChipHelper", "GetBadPoint");
            Assert.Equal(16, rows.Count);
            Assert.Equal(new byte[] { 0x11, 0x1C, 0x22, 0x1C, 0x33, 0x1C, 0, 0 }, rows[2]);
            Assert.Equal(new byte[] { 0x44, 0x1C, 0x55, 0x1C, 0x66, 0x1C, 0, 0 }, rows[13]);

            // They become the card's bad-point registers, R, G, B and V low byte first.
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            Call(plugin, "ChipHelper", "SetBadPointRegiser", card);
            RegValueGroup badPoint = card.ConstData.ChipRegisterBadPoint[2];
            Assert.Equal(new uint[] { 0x1C11, 0x1C22, 0x1C33, 0 }, new[] { badPoint.Red, badPoint.Green, badPoint.Blue, badPoint.VRed });
            Assert.Equal(new short[] { 0x155, 0x155, 0x155 }, card.Scanboard02Info.SixthConfigRegister);

            // The panel's bad-point switch sends them to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            object panel = Activator.CreateInstance(plugin.GetType(Ns + "ExtendProperties.UC_ICND1065S_ND_ExtendViewModel", true));
            ((ICommand)panel.GetType().GetProperty("BtnSettingConfig").GetValue(panel)).Execute(null);
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128));
        }
    }
}
