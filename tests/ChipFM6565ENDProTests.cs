using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in FM6565E_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_FM6565E_ND_Dic/. Its chip class derives from
    /// the WPF-bound ChipAbstract and does not load under Mono, so its 02/cbb patches and packages
    /// are not run here; the tests go through its smart-setting steps (and so its calculator), the
    /// cbb helper it compiles in and its register panel's bad-point send.
    /// </summary>
    [Collection("Device")]
    public class ChipFM6565ENDProTests
    {
        private const string Ns = "Chip_FM6565E_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("FM6565E_ND", "Chip_FM6565E_ND");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_FM6565E_ND");
            Assert.Equal((FreVerionEnum.V2, "FM6565E_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// A 1/32 card of 64 scan points a group, DCLK 125/10 MHz, blanking 80 (8 DCLKs); the PLL
        /// P = 16 (register 3), M = 2 (register 2), N code 2 (register 4), so R = 4 on the chip's own
        /// PLL; 64 GCLKs a sub-field (register 5) and the line delays of registers 7..9.
        /// </summary>
        private static ReceiverCard Card(byte driverType = 0)
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 27).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[3].Red, groups[4].Red, groups[5].Red) = (2, 16, 2, 64);
            (groups[7].Red, groups[8].Red, groups[9].Red) = (2, 3, 1);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 80;
            card.ConstData.CabinetConstructionInfo.ModuleDriverTypePro = driverType;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            return card;
        }

        private static void AfterScanSetting(Assembly plugin, ReceiverCard card)
        {
            Assert.True((bool)ChipPlugins.CallStatic(plugin, Ns + "SmartSettings.Chip_FM6565E_ND_AutoSetProperty", "UpdateScanBoardParamAfterScanSetting", card));
        }

        [Fact]
        public void ScanSettingComputesTheCapabilityAtSixtyHertzAndWritesTheRefreshAndScanRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            AfterScanSetting(plugin, card);

            // 60 Hz: 403 sub-field units; red's (4 + 3*2 + 64*4 + 1*2 + 2*2) / R + 4 = 72 GCLK units a
            // scan, 4 line units (8 - 3 - 4 / R); 85 refreshes, 72 units a scan with them;
            // 85 * 256 - 1 levels (15 bits); 64 GCLKs * 32 scans * 85 * 80 ns of 16.67 ms lit.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 403u, 72u, 85u, (ushort)72), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 21759u, 10u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle));
            Assert.Equal(0.83558, capability.BrightEfficiency, 5);

            // Refreshes less one at register 1 bits 6..0 and the scan less one at register 0 bits
            // 5..0, in the blue channel.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((84u, 31u, 0u, 0u), (groups[1].Blue, groups[0].Blue, groups[1].Red, groups[0].Red));

            // A module that doubles the DCLK (Gclk = Dclk * 2, R = 2): (3 + 64*2 + 1 + 2 + 5) = 139
            // GCLK units a scan, 3 line units, 45 refreshes.
            ReceiverCard doubled = Card(driverType: 2);
            AfterScanSetting(plugin, doubled);
            Assert.Equal((139u, 45u), (doubled.ConstData.CapabilityParam.GclkCountPerScan, doubled.ConstData.CapabilityParam.RefNumPerVs));
        }

        [Fact]
        public void PatchesTheCbbBlockAndSendsThePanelsBadPointRows()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            AfterScanSetting(plugin, card);

            var data = new byte[1024];
            ChipPlugins.CallStatic(plugin, "Chip_ICND1065S_ND_Pro.ChipHelper", "IReplacecbbData", data, card);
            // 64 shift units, 72 GCLK units a scan and 4 line units, low byte first.
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 72, 0, 4, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 4, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 72, 0 }, data.Skip(111).Take(2));
            Assert.Equal((34, 10), (data[123], data[159]));

            // The panel's bad-point switch sends the chip's bad-point rows (register 17's colours in
            // the fourth layer) to the cards as their live registers.
            (card.ConstData.ChipRegisterGroups[17].Red, card.ConstData.ChipRegisterGroups[17].Blue) = (0x44, 0x66);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_FM6565E_ND_ExtendViewModel");
            ((ICommand)panel.GetType().GetProperty("BtnSettingConfig").GetValue(panel)).Execute(null);
            byte[] live = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128);
            Assert.Equal(new byte[] { 0xAA, 0, 0xAA, 0, 0xAA, 0, 0, 0 }, live.Take(8));
            Assert.Equal(new byte[] { 0x44, 0x1C, 0, 0x1C, 0x66, 0x1C, 0, 0 }, live.Skip(13 * 8).Take(8));
        }
    }
}
