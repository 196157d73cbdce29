using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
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
    /// The driver-chip plug-in ICND1069L as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND1069L_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract and does not load under Mono, so its 02/cbb patches, bad-point blocks and
    /// smart-setting steps are not run here, nor its timing page (its setters name WPF controls);
    /// the tests go through its calculator and its register panel's sends.
    /// </summary>
    [Collection("Device")]
    public class ChipICND1069LProTests
    {
        private const string Ns = "Chip_ICND1069L_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND1069L", "Chip_ICND1069L");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND1069L");
            Assert.Equal((FreVerionEnum.V2, "ICND1069L"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The preset's 20 registers as the card in use holds them: 1/32 scan, 64 points a group,
        /// DCLK 125/10 MHz, blanking 50 (5 DCLKs).
        /// </summary>
        private static ReceiverCard Card(List<ChipCommon.Model.Register> registers)
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = registers.Select(r => new RegValueGroup { Red = r.R, Green = r.G, Blue = r.B, VRed = r.V }).ToArray();
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        private static List<ChipCommon.Model.Register> Registers()
        {
            return Enumerable.Range(0, 20).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
        }

        /// <summary>
        /// A 60 Hz preset: PMN R = M / N = 2 (register 2 bits 7..3 and 2..1), the line delays of
        /// registers 7..9, 0x20 * 4 = 128 GCLKs a line (register 5), 77 refreshes less one
        /// (register 1). The program reaches the calculator from the timing page and the chip
        /// class, whose setters and cast are WPF-bound and do not run under Mono: it runs here as
        /// they run it.
        /// </summary>
        [Fact]
        public void TheCalculatorFillsTheCardsCapability()
        {
            Assembly plugin = Plugin();
            List<ChipCommon.Model.Register> registers = Registers();
            foreach (var (index, value) in new[] { (1, 76u), (2, 0x12u), (5, 0x20u), (7, 3u), (8, 3u), (9, 1u) })
            {
                registers[index].R = registers[index].G = registers[index].B = value;
            }
            ReceiverCard card = Card(registers);
            var calculator = (IUpdateCapability)ChipPlugins.Create(plugin, Ns + "SupportFrequency2_1.Chip_ICND1069L_Caculator");

            Assert.Equal(true, calculator.UpdateCapability<ModuleChipType>(card, 60f, false));

            // 81 GCLK units a line ((3 * 2 + 128 + 1 * 4 + 3 * 2) / 2 + 9) and 2 line units
            // (5 - 3 - 11 / 2, at least 2): 77 refreshes in 16.57 ms, with them 81 units a scan;
            // 64 shift units, 403 sub-field units; 128 / 2 GCLKs * 32 scans * 77 * 80 ns lit;
            // 77 * 32 * 4 - 1 gray levels: 14 bits.
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 403u, 128u, 77u, (ushort)81), (cap.ShiftUnitCount, cap.TotalUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
            Assert.Equal((9855u, 14u), (cap.MaxGamma, cap.GrayDepth));
            Assert.Equal(0.75694, cap.BrightEfficiency, 5);

            // Brightness optimisation (register 18 bit 0) keeps the count even.
            card.ConstData.ChipRegisterGroups[18].Red = 1;
            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            Assert.Equal((76u, (ushort)83), (cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
        }

        /// <summary>
        /// The register panel's bad-point removal (its 128-byte detection block, then the trigger)
        /// and its open-circuit switch, sent to the cards over a direct link. Its closing message
        /// box is WPF, so under Mono the removal ends with an error after the sends.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheBadPointRemovalAndItsSwitch()
        {
            Assembly plugin = Plugin();
            List<ChipCommon.Model.Register> registers = Registers();
            (registers[14].R, registers[14].G, registers[14].B) = (0x41, 0x42, 0x43);
            (registers[14].V, registers[15].V, registers[16].V) = (0x11, 0x22, 0x33);
            (registers[12].R, registers[12].G, registers[12].B) = (0x05, 0x06, 0x07);
            Card(registers);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);

            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.Normal;

            // The list SetAllRegisterToNormalMode stores (its per-register pass is WPF-bound).
            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND1069L_ExtendViewModel");
            panel.GetType().GetField("_registerList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, registers);
            ICommand Command(string name) => (ICommand)panel.GetType().GetProperty(name).GetValue(panel);

            Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
            byte[] block = Read(0x37204C00, 128);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0 }, block.Take(8));
            // The detection gains (registers 14..16, V), the reference current (register 12 with
            // bits 7..6 set, then bit 7 only) and the current gains (register 14).
            Assert.Equal(new byte[] { 0x11, 0x1C, 0x22, 0x1C, 0x33, 0x1C }, block.Skip(16).Take(6));
            Assert.Equal(new byte[] { 0xC5, 0x18, 0xC6, 0x18, 0xC7, 0x18 }, block.Skip(56).Take(6));
            Assert.Equal(new byte[] { 0x85, 0x18, 0x86, 0x18, 0x87, 0x18 }, block.Skip(96).Take(6));
            Assert.Equal(new byte[] { 0x41, 0x1C, 0x42, 0x1C, 0x43, 0x1C }, block.Skip(104).Take(6));
            Assert.Equal(new byte[] { 0x02 }, Read(0x0100009E, 1));

            // The switch: 0x55 (on) or 0x54 (off).
            panel.GetType().GetProperty("OpenCircuitProtectionEnable").SetValue(panel, true);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9, 1));
            panel.GetType().GetProperty("OpenCircuitProtectionEnable").SetValue(panel, false);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
        }
    }
}
