using ChipCommon.Interfaces;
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
    /// The driver-chip plug-in ICND2153U as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND2153U_Dic/. Its chip and timing page hold WPF members that Mono
    /// cannot load, so the tests run its smart-setting steps (and through them its calculator), its
    /// cbb and bad-point helper and its register panel.
    /// </summary>
    [Collection("Device")]
    public class ChipICND2153UProTests
    {
        private const string Ns = "Chip_ICND2153U_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND2153U", "Chip_ICND2153U");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND2153U");
            Assert.Equal((FreVerionEnum.V2, "ICND2153U"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        private static object Call(Assembly plugin, string type, string method, params object[] args)
        {
            return ChipPlugins.CallStatic(plugin, Ns + type, method, args);
        }

        /// <summary>
        /// A 1/32 card of 64 scan points a group, DCLK 125/10 MHz, blanking 50. The GCLK PLL
        /// P = 16 (register 2 bits 7..3) over M code 3 (bits 2..1: M = 4), so R = 4; gray clock Q
        /// code 2 (register 6 bits 6..5: Q = 2); 32 GCLKs a part (register 5) and red's line
        /// counts in registers 8..10.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 23).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[6].Red) = (16 << 3 | 3 << 1, 2 << 5);
            (groups[5].Red, groups[5].Green, groups[5].Blue) = (32, 32, 32);
            (groups[8].Red, groups[9].Red, groups[10].Red) = (3, 2, 1);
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

            Assert.True((bool)Call(plugin, "SmartSettings.Chip_ICND2153U_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));

            // 50 ms a frame: 1217 sub-field units; 41 GCLK units a scan (red: (4 + 2*2 + 32*4 + 1*4
            // + 3*2) / R + 1, rounded up, + 3); 452 refreshes (above 256, so counted in halves of
            // 226); 41 units a scan with them; 226 * 128 GCLKs * Q 2 - 1 levels, 16 bits.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 1217u, 41u, 452u, (ushort)41), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((16u, 57855u, 10u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle));
            Assert.Equal(0.74056, capability.BrightEfficiency, 5);

            // The half refresh count less one at register 1 bits 7..0, the scan less one at register 0
            // bits 4..0, in the colour channels (V keeps the panel's own settings).
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal(new uint[] { 225, 225, 225, 0 }, new[] { groups[1].Red, groups[1].Green, groups[1].Blue, groups[1].VRed });
            Assert.Equal(new uint[] { 31, 31, 31, 0 }, new[] { groups[0].Red, groups[0].Green, groups[0].Blue, groups[0].VRed });
        }

        [Fact]
        public void PatchesTheCbbBlockBuildsTheBadPointRowsAndThePanelSendsThem()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            Call(plugin, "SmartSettings.Chip_ICND2153U_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);

            var data = new byte[1024];
            Call(plugin, "ChipHelper", "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(76).Take(2));
            // 41 units a scan, 2 line-operation units (blanking 5 less 3 + 4 / R, at least 2).
            Assert.Equal(new byte[] { 41, 0, 2, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 2, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 41, 0 }, data.Skip(111).Take(2));
            Assert.Equal((0x22, 1, 7, 10, 1), (data[123], data[134], data[140], data[159], data[169]));

            // The bad-point rows come from the card in use: the corrections the panel keeps in step
            // (registers 2..4, V) in the first layer, the current gain (register 15) in the fourth.
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[15].Red, groups[15].Green, groups[15].Blue) = (0x44, 0x55, 0x66);
            dynamic panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2153U_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(notified.AddRange);
            panel.SynAdjustEnableErr = true;
            panel.RCurrentGainErr = (byte)0x30;
            Assert.Equal(new uint[] { 0x30, 0x30, 0x30 }, groups.Skip(2).Take(3).Select(g => g.VRed));
            var rows = (List<byte[]>)Call(plugin, "ChipHelper", "GetBadPoint");
            Assert.Equal(16, rows.Count);
            Assert.Equal(new byte[] { 0x30, 0x1C, 0x30, 0x1C, 0x30, 0x1C, 0, 0 }, rows[2]);
            Assert.Equal(new byte[] { 0x44, 0x1C, 0x55, 0x1C, 0x66, 0x1C, 0, 0 }, rows[13]);

            // They become the card's bad-point registers, R, G, B and V low byte first.
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            Call(plugin, "ChipHelper", "SetBadPointRegiser", card);
            RegValueGroup badPoint = card.ConstData.ChipRegisterBadPoint[13];
            Assert.Equal(new uint[] { 0x1C44, 0x1C55, 0x1C66, 0 }, new[] { badPoint.Red, badPoint.Green, badPoint.Blue, badPoint.VRed });

            // The panel's bad-point switch sends them to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            ((ICommand)panel.BtnSettingConfig).Execute(null);
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128));

            // The failed-LED switch goes to register 6 bit 3 of the colour channels, where the chip's
            // 02 patch reads it; the corrections and their sync flag stay in V.
            panel.FailureLEDEliminationEn = true;
            Assert.Equal(new[] { (0, RGBType.V, 1), (2, RGBType.V, 7), (3, RGBType.V, 7), (4, RGBType.V, 7), (6, RGBType.RGB, 3) },
                notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex)).OrderBy(m => m.Index));
        }
    }
}
