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
    /// The driver-chip plug-in SM16519S as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_SM16519S_Dic/. Its chip and timing page hold WPF members that Mono
    /// cannot load, so the tests run its smart-setting steps (and through them its calculator), its
    /// cbb and bad-point helper and its register panel's bad-point button.
    /// </summary>
    [Collection("Device")]
    public class ChipSM16519SProTests
    {
        private const string Ns = "Chip_SM16519S_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("SM16519S", "Chip_SM16519S");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_SM16519S");
            Assert.Equal((FreVerionEnum.V2, "SM16519S"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        private static object Call(Assembly plugin, string type, string method, params object[] args)
        {
            return ChipPlugins.CallStatic(plugin, Ns + type, method, args);
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/8 MHz, blanking 100 (13 DCLKs),
        /// 37 chip registers: P = 1 (registers 2..4, 16), 64 * 4 GCLKs a line (register 6), rows
        /// 1 and 1 (register 15), 4 refreshes a part (register 1), divider 4 (register 31).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 37).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[1].Red, groups[6].Red, groups[15].Red, groups[31].Red) = (3, 64, 0x11, 4);
            card.ConstData.CapabilityParam.DclkUnitCycle = 8;
            card.ConstData.DecodeParamCBB.BlankTime = 100;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheRefreshAndScanRegisters()
        {
            ReceiverCard card = Card();

            Assert.True((bool)Call(Plugin(), "SmartSettings.Chip_SM16519S_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));

            // 50 ms a frame: 1521 sub-field units (64 shift units); (1 + 1 + 2) * 2 + 64 * 4 + 3 = 267
            // GCLK units a scan; 86 refreshes of (267 + 13) * 32 DCLKs, 270 units a scan with them;
            // 256 GCLKs * 4 refreshes a part = 1024 levels, 12 bits.
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((1521u, 267u, 86u, (ushort)270), (cap.TotalUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
            Assert.Equal((1024u, 12u, 8u), (cap.MaxGamma, cap.GrayDepth, cap.GclkUnitCycle));
            Assert.Equal(0.90178, cap.BrightEfficiency, 5);
            // The common board: 16 data groups, 320 shift units and points a driver.
            Assert.Equal(((ushort)16, 320u, 320u, 5u), (card.VarData.LogicalDataGroupCount, cap.ShiftUnitCount, cap.PointCountPerDriver, cap.AddrExtend));

            // Refreshes a part 86 / 4 - 1 at register 1, the period count 85 at register 33, the
            // scan less one at register 0, in the colour channels.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal(new uint[] { 20, 20, 20, 0 }, new[] { groups[1].Red, groups[1].Green, groups[1].Blue, groups[1].VRed });
            Assert.Equal(new uint[] { 85, 85, 85, 0 }, new[] { groups[33].Red, groups[33].Green, groups[33].Blue, groups[33].VRed });
            Assert.Equal(new uint[] { 31, 31, 31, 0 }, new[] { groups[0].Red, groups[0].Green, groups[0].Blue, groups[0].VRed });
        }

        [Fact]
        public void PatchesTheCbbBlockBuildsTheBadPointRowsAndThePanelSendsThem()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            Call(plugin, "SmartSettings.Chip_SM16519S_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[36].Red, groups[36].Green, groups[36].Blue) = (0x1234, 0x2345, 0x3456);
            card.ConstData.CapabilityParam.DclkPhase = 3;

            var data = new byte[1024];
            Call(plugin, "ChipHelper", "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 0x34, 0x12, 0x45, 0x23, 0x56, 0x34 }, data.Skip(24).Take(6));
            // 320 shift units, the blanking in DCLKs, 270 units a scan, DCLK cycle less phase.
            Assert.Equal(new byte[] { 0x40, 0x01, 13, 0 }, data.Skip(62).Take(4));
            Assert.Equal(new byte[] { 0x0E, 0x01, 13, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 5, 0, 7 }, data.Skip(138).Take(3));
            // Register 1 plus one, the 8/9 pair (register 17 bit 4 clear), 128 (register 7 bit 7 clear).
            Assert.Equal((35, 21, 8, 128), (data[123], data[181], data[183], data[229]));

            // The bad-point rows come from the card in use: the gains of registers 3..5 (V) with
            // register 20's high byte, register 18 with bit 3 on and register 17 with bit 5 on.
            (groups[3].VRed, groups[4].VRed, groups[5].VRed) = (0x21, 0x22, 0x23);
            (groups[20].Red, groups[20].Green, groups[20].Blue) = (0x1500, 0x1600, 0x1700);
            groups[18].Red = 0x01;
            var rows = (List<byte[]>)Call(plugin, "ChipHelper", "GetBadPoint");
            Assert.Equal(7, rows.Count);
            Assert.Equal(new byte[] { 0x21, 0x15, 0x22, 0x16, 0x23, 0x17, 0, 0 }, rows[2]);
            Assert.Equal(new byte[] { 0x09, 20, 0x08, 20, 0x08, 20, 0, 0 }, rows[3]);
            Assert.Equal(new byte[] { 0x20, 19, 0x20, 19, 0x20, 19, 0, 0 }, rows[4]);

            // They become the card's bad-point registers, R, G, B and V low byte first.
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 37).Select(i => new RegValueGroup()).ToArray();
            Call(plugin, "ChipHelper", "SetBadPointRegiser", card);
            RegValueGroup badPoint = card.ConstData.ChipRegisterBadPoint[2];
            Assert.Equal(new uint[] { 0x1521, 0x1622, 0x1723, 0 }, new[] { badPoint.Red, badPoint.Green, badPoint.Blue, badPoint.VRed });
            Assert.Equal(new short[] { 0xAA, 0xAA, 0xAA, 0 }, card.Scanboard02Info.FirstConfigRegister);

            // The power-on rows: register 0 (the scan) around the chip's fixed start-up codes.
            var power = (List<byte[]>)Call(plugin, "ChipHelper", "GetLatPower");
            Assert.Equal(new byte[] { 31, 0, 31, 0, 31, 0, 0, 0 }, power[6]);
            Assert.Equal(new byte[] { 0, 22, 0, 22, 0, 22, 0, 0 }, power[3]);

            // The register panel's bad-point button sends the rows to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_SM16519S_ExtendViewModel");
            ((ICommand)panel.GetType().GetProperty("BtnBadPointRemoveCommond").GetValue(panel)).Execute(null);
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 56));
        }
    }
}
