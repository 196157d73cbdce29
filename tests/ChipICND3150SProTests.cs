using ChipCommon.Interfaces;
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
    /// The driver-chip plug-in ICND3150S as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND3150S_Dic/. Its chip derives from the WPF-bound ChipAbstract
    /// (its packages are the base's) and its timing page sets WPF controls on every update, so
    /// neither runs under Mono; the tests go through its calculator and its register panel's sends.
    /// </summary>
    [Collection("Device")]
    public class ChipICND3150SProTests
    {
        private const string Ns = "Chip_ICND3150S_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND3150S", "Chip_ICND3150S");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND3150S");
            Assert.Equal((FreVerionEnum.V2, "ICND3150S"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/4 MHz, GCLK 125/8 MHz, 8 parts and
        /// 32 refreshes a frame, blanking 10 (3 DCLKs).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            (cap.DclkUnitCycle, cap.GclkUnitCycle, cap.SubFields, cap.RefNumPerVs) = (4, 8, 8, 32);
            card.ConstData.DecodeParamCBB.BlankTime = 10;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, TotalPointInTable = 96, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void TheCalculatorFillsTheCardsCapability()
        {
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), Ns + "SupportFrequency2_1.Chip_ICND3150S_Caculator");
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;

            Assert.Equal(true, calculator.UpdateCapability<ModuleChipType>(card, 60f, false));
            // 1024 / 8 parts = 128 GCLKs a scan (6 more a unit), 128 * 32 refreshes of gray levels:
            // 12 bits; the frame less 0.1 ms in 125 MHz ticks: (2070833 - 66 * 4) / 32 refreshes
            // - 16, over 32 scans of 8 ticks, less 3 * 4 / 8 blanking units: 251; sub-field units
            // ((2070833 - (82 + 64 * 4) * 4) / 32 - 8) / 64 = 1010; lit 128 * 32 * 32 * 64 ns.
            Assert.Equal((64u, 134u, 4096u, 12u, (ushort)251, 1010u), (cap.ShiftUnitCount, cap.GclkCountPerScan, cap.MaxGamma, cap.GrayDepth, cap.TotalGclkUintCountPerScan, cap.TotalUnitCount));
            Assert.Equal(0.50332, cap.BrightEfficiency, 5);

            // Register 1 bit 3 adds a gray bit; a HUB module shifts the points of its table.
            card.ConstData.ChipRegisterGroups[1].Red = 1 << 3;
            card.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType = ModuleScreenDriverType.HUB;
            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            Assert.Equal((96u, 13u), (cap.ShiftUnitCount, cap.GrayDepth));
        }

        /// <summary>
        /// The register panel's bad-point switch and removal, by the link in use: fourth-generation
        /// packets (register 18, the switch 5 / 4, the removal 1) on a direct link, third-generation
        /// ones (0x55 / 0x54 at 02 byte 425, the removal 2) through a controller. The removal's
        /// closing message box is WPF, so under Mono it ends with an error after the send.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheBadPointSwitchAndRemovalByTheLink()
        {
            Assembly plugin = Plugin();
            Card();
            var registers = Enumerable.Range(0, 20).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
            (registers[18].R, registers[18].G, registers[18].B, registers[18].V) = (0x0102, 0x0304, 0x0506, 0x0708);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<AbstractEquipment>();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);
            byte[] ReadV4(uint tag, int offset, int length) => Read(StoreDataAccessor.V4Address(tag, offset), length);

            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND3150S_ExtendViewModel");
            ICommand Command(string name) => (ICommand)panel.GetType().GetProperty(name).GetValue(panel);
            PropertyInfo enable = panel.GetType().GetProperty("EnableToRemoveBadPoints");
            // The registers SetAllRegisterToNormalMode keeps (its read-back of them holds the other
            // panels' WPF controls, so it does not run under Mono), the switch on.
            panel.GetType().GetField("_registerList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, registers);
            enable.SetValue(panel, true);
            try
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
                SendScanBoardParameters.Instance.Accessor = new FourthGenProtocolLib.DataAccessor();
                Command("CheckSettingConfig").Execute(null);
                Assert.Equal(new byte[] { 0x02, 0x01, 0x04, 0x03, 0x06, 0x05, 0x08, 0x07 }, ReadV4(28, 0x98, 8));
                Assert.Equal(new byte[] { 5 }, ReadV4(0xA0, 0x1A9, 1));
                Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
                Assert.Equal(new byte[] { 1 }, ReadV4(150, -1, 1));

                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.ControllerMx;
                SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
                Command("CheckSettingConfig").Execute(null);
                Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9, 1));
                enable.SetValue(panel, false);
                Command("CheckSettingConfig").Execute(null);
                Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
                Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
                Assert.Equal(new byte[] { 2 }, Read(0x0100009E, 1));
            }
            finally
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            }
        }
    }
}
