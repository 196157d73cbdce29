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
    /// The driver-chip plug-in ICND2069S as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND2069S_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract and does not load under Mono, so its 02/cbb patches, bad-point packets and
    /// smart-setting steps are not run here; the tests go through its timing page (and so its
    /// calculator) and its register panel's sends.
    /// </summary>
    [Collection("Device")]
    public class ChipICND2069SProTests
    {
        private const string Ns = "Chip_ICND2069S_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND2069S", "Chip_ICND2069S");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND2069S");
            Assert.Equal((FreVerionEnum.V2, "ICND2069S"), (attribute.VsFreqVersion, attribute.ChipName));
            // The refresh-rate adjustment uses the chip's own C# calculator only under this exact name.
            Assert.Equal("ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", attribute.UpdateCapabilityFullName);
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/10 MHz, blanking 50 (5 DCLKs);
        /// its 44 chip registers as the preset's registers hold them.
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
            return Enumerable.Range(0, 44).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
        }

        /// <summary>
        /// A 60 Hz preset: duty 50 % (register 0 V), 8 parts a refresh (key 3 in register 5 V, 128
        /// GCLKs in register 5), the PLL P = 8, M = 2, N = 1 (registers 3, 2, 4), so R = 4.
        /// </summary>
        [Fact]
        public void ThePresetsTimingPageComputesTheCapabilityAndFollowsTheChosenPll()
        {
            Assembly plugin = Plugin();
            List<ChipCommon.Model.Register> registers = Registers();
            (registers[0].V, registers[5].V, registers[5].R) = (50 << 2, 3, 128);
            (registers[3].R, registers[2].R, registers[4].R) = (8, 2, 1);
            ReceiverCard card = Card(registers);
            var page = (ICapabilityBase)ChipPlugins.Create(plugin, Ns + "SupportFrequency.Chip_ICND2069S_Capability");
            T Get<T>(string name) => (T)page.GetType().GetProperty(name).GetValue(page);

            // While a send is under way the page leaves its (WPF) controls alone, as it must here.
            CommonConstValue.Instance.IsSending = true;
            try
            {
                page.Init(new object(), registers, new AddFrequencyModel { FixedValue = 60 });

                // 64 shift units, 403 sub-field units; 4 + 128 + 2 GCLK units a scan; 2 line units
                // (5 - 3 - 4 / R, at least 2); 159 refreshes capped at 128, 48 units a scan with
                // them; 128 GCLKs * 32 scans * 128 * 80 ns of 16.67 ms lit.
                CapabilityParamInfo cap = card.ConstData.CapabilityParam;
                Assert.Equal((64u, 403u, 134u, 128u, (ushort)48), (cap.ShiftUnitCount, cap.TotalUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
                Assert.Equal(0.62915, cap.BrightEfficiency, 5);
                // The refreshes less one at register 1 bits 6..0 (card and preset), 128 * 128 gray
                // levels: 15 bits.
                RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
                Assert.Equal(new uint[] { 127, 127, 127, 127, 127, 127 }, new[] { groups[1].Red, groups[1].Green, groups[1].Blue, registers[1].R, registers[1].G, registers[1].B });
                Assert.Equal((16384u, 15u), (cap.MaxGamma, cap.GrayDepth));
                Assert.Equal(("50.00", 7680, 62.91m), (Get<string>("GclkClock"), Get<int>("RefreshRate"), Get<decimal>("BrightEfficiency")));

                // Choosing R = 2 sets N = 2 (code 2 in register 4, every colour) for the calculator:
                // 87 refreshes, a 25 MHz GCLK, 87 * 128 levels (14 bits).
                PropertyInfo pmn = page.GetType().GetProperty("PMN");
                var ratios = (IEnumerable<KeyAndValue>)page.GetType().GetProperty("PMN_ItemSourse").GetValue(page);
                pmn.SetValue(page, ratios.Single(r => Convert.ToSingle(r.Value) == 2f));
                Assert.Equal(new uint[] { 2, 2, 2, 0 }, new[] { groups[4].Red, groups[4].Green, groups[4].Blue, groups[4].VRed });
                Assert.Equal((87u, 14u, 86u), (cap.RefNumPerVs, cap.GrayDepth, groups[1].Red));
                Assert.Equal("25.00", Get<string>("GclkClock"));
                // R = 1 sets N = 4, kept as code 3, which the calculator reads as 4: GCLK = DCLK,
                // (134 + 5 + 2) * 10 * 32 + 20 = 45140 a refresh, 45 of them (with N = 3, 60).
                pmn.SetValue(page, ratios.Single(r => Convert.ToSingle(r.Value) == 1f));
                Assert.Equal((3u, 45u, 44u), (groups[4].Red, cap.RefNumPerVs, groups[1].Red));
                Assert.Equal("12.50", Get<string>("GclkClock"));
                // The preset keeps its own choices in V: the part key and the duty.
                Assert.Equal((3u, 200u), (groups[5].VRed, groups[0].VRed));

                // The custom part count (key 5) takes the custom refresh value whole, 10 bits: 300
                // at register 6 V bits 15..6, 44 in register 5 and 1 at register 12 bits 7..6; it
                // reads back as 300.
                PropertyInfo custom = page.GetType().GetProperty("CustomRefreshRate");
                page.GetType().GetProperty("PartNumPerRef").SetValue(page, new KeyAndValue { Key = 5 });
                custom.SetValue(page, (ushort)300);
                Assert.Equal((300u, 44u, 1u), (registers[6].V >> 6, registers[5].R, registers[12].R >> 6));
                page.UpdateReceiverCardToUIParam();
                Assert.Equal((ushort)300, custom.GetValue(page));
            }
            finally
            {
                CommonConstValue.Instance.IsSending = false;
            }
        }

        /// <summary>
        /// At 12.5 MHz (8 to 16) and at 25 MHz (16 up) each offered ratio stays chosen and is saved
        /// as itself, and only the custom entry sets register 6 bit 0.
        /// </summary>
        [Fact]
        public void EachChosenRatioIsSavedAsItselfAndOnlyTheCustomEntryMarksRegister6()
        {
            Assembly plugin = Plugin();
            List<ChipCommon.Model.Register> registers = Registers();
            ReceiverCard card = Card(registers);
            var page = (ICapabilityBase)ChipPlugins.Create(plugin, Ns + "SupportFrequency.Chip_ICND2069S_Capability");
            PropertyInfo Property(string name) => page.GetType().GetProperty(name);
            CommonConstValue.Instance.IsSending = true;
            try
            {
                page.Init(new object(), registers, new AddFrequencyModel { FixedValue = 60 });
                foreach (int divider in new[] { 10, 5 })
                {
                    Property("DclkClock").SetValue(page, new KeyAndValue { Key = divider });
                    foreach (KeyAndValue ratio in ((IEnumerable<KeyAndValue>)Property("PMN_ItemSourse").GetValue(page)).ToList())
                    {
                        Property("PMN").SetValue(page, ratio);
                        Assert.Equal(ratio.Value, ((KeyAndValue)Property("PMN").GetValue(page)).Value);
                        Assert.Equal(Convert.ToSingle(ratio.Value) == 255 ? 1u : 0u, registers[6].V & 1);
                        if (Convert.ToSingle(ratio.Value) != 255)
                            Assert.Equal(Convert.ToSingle(ratio.Value), (float)card.ConstData.CapabilityParam.GclkFreqP / (card.ConstData.CapabilityParam.GclkFreqM * card.ConstData.CapabilityParam.GclkFreqN));
                    }
                }
            }
            finally
            {
                CommonConstValue.Instance.IsSending = false;
            }
        }

        /// <summary>
        /// The register panel's bad-point removal (register 20, the detection blocks, the trigger)
        /// and its switch, sent to the cards over a V3 link. Its closing message box is WPF, so under
        /// Mono the command ends with an error after the sends.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheBadPointRemovalAndItsSwitch()
        {
            Assembly plugin = Plugin();
            List<ChipCommon.Model.Register> registers = Registers();
            (registers[20].R, registers[20].G, registers[20].B, registers[20].V) = (0x0103, 0x0207, 0x030B, 0x55);
            (registers[43].R, registers[43].G, registers[43].B) = (0x10, 0x10, 0x10);
            ReceiverCard card = Card(registers);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);

            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2069S_ExtendViewModel");
            ICommand Command(string name) => (ICommand)panel.GetType().GetProperty(name).GetValue(panel);
            void Set(string name, object value) => panel.GetType().GetProperty(name).SetValue(panel, value);
            panel.GetType().GetProperty("RegisterList").SetValue(panel, registers);
            Set("RCurrentGainErr", (byte)0x11);
            Set("GCurrentGainErr", (byte)0x22);
            Set("BCurrentGainErr", (byte)0x33);
            Set("RCurrentGain", (byte)0x44);
            Set("GCurrentGain", (byte)0x45);
            Set("BCurrentGain", (byte)0x46);

            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.TCPV3;
            try
            {
                Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
                // Register 20, R, G, B and V low byte first.
                Assert.Equal(new byte[] { 0x03, 0x01, 0x07, 0x02, 0x0B, 0x03, 0x55, 0 }, Read(0x1B000098, 8));
                byte[] blocks = Read(0x37204C00, 0x90);
                Assert.Equal(new byte[] { 0x11, 0x2A, 0x22, 0x2A, 0x33, 0x2A }, blocks.Skip(0x10).Take(6));
                // Register 20 with bits 1..0 at 01 (then 10), register 43 with bit 2 set (then clear).
                Assert.Equal(new byte[] { 0x01, 0x01, 0x05, 0x02, 0x09, 0x03, 0, 0, 0x14, 0, 0x14, 0, 0x14, 0, 0, 0 }, blocks.Skip(0x38).Take(16));
                Assert.Equal(new byte[] { 0x02, 0x01, 0x06, 0x02, 0x0A, 0x03, 0, 0, 0x10, 0, 0x10, 0, 0x10, 0, 0, 0 }, blocks.Skip(0x68).Take(16));
                Assert.Equal(new byte[] { 0x44, 0x2A, 0x45, 0x2A, 0x46, 0x2A }, blocks.Skip(0x78).Take(6));
                Assert.Equal(new byte[] { 0x02 }, Read(0x0100009E, 1));

                // The switch: register 20 bit 1, the card's flag and 0x55 (on) or 0x54 (off).
                Set("EnableToRemoveBadPoints", true);
                Assert.True(card.Scanboard02Info.IsCommonStarSwipPoint);
                Command("CheckSettingConfig").Execute(null);
                Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9, 1));
                Set("EnableToRemoveBadPoints", false);
                Command("CheckSettingConfig").Execute(null);
                Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
            }
            finally
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            }
        }

        /// <summary>
        /// A coupling value above the limit (as read from registers 12 and 5) is held at the limit,
        /// and the limit is what goes to registers 10 and 13 for every colour.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheCouplingHeldAtItsLimit()
        {
            Assembly plugin = Plugin();
            var panel = (IUCPropertyNotify)ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2069S_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            panel.GetType().GetProperty("MaxCoupling").SetValue(panel, 300);
            panel.UCPropertyNotify = models => notified.AddRange(models);

            foreach (string colour in new[] { "R", "G", "B" })
            {
                panel.GetType().GetProperty("CouplingToAdjust1" + colour).SetValue(panel, 1000);
                Assert.Equal(300, panel.GetType().GetProperty("CouplingToAdjust1" + colour).GetValue(panel));
            }
            // 300 = 0x12C: 0x2C to register 10 and 1 to register 13 bits 7..6.
            Assert.Equal(new[] { (10, 0x2C), (13, 1), (10, 0x2C), (13, 1), (10, 0x2C), (13, 1) }, notified.Select(n => (n.Index, (int)n.Value)));
        }
    }
}
