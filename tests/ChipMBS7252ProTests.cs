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
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The MBS7252 plug-in as the loader finds it in bin/Resource/ChipLib/Chip_MBS7252_Dic/. Its chip
    /// class derives from ChipAbstract, whose WPF members Mono cannot load (and its capability holds
    /// the chip), so its packages (GetPackages, IReplace02Address, IReplacecbbAddress) are not run
    /// here; the jobs are followed through the classes that load: the calculator and the register
    /// panel's view model.
    /// </summary>
    [Collection("Device")]
    public class ChipMBS7252ProTests
    {
        private static readonly Assembly Plugin = LoadPlugin();

        private static Assembly LoadPlugin()
        {
            Assembly plugin = ChipPlugins.Load("MBS7252", "Chip_MBS7252");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_MBS7252_Pro.SupportFrequency.Chip_MBS7252");
            Assert.Equal((FreVerionEnum.V2, "MBS7252", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        private static object Create(string typeName)
        {
            return Activator.CreateInstance(Plugin.GetType(typeName, true), true);
        }

        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)16 } };
            return card;
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            ReceiverCard card = Card();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            groups[0].Red = 0x0020;                       // line choice 0 (1024 GCLKs), LP 1: 512 a scan
            groups[1].Red = 40;                           // the longest colour count (bits 9..0)
            groups[1].Green = 24;
            groups[1].Blue = 16;
            groups[2].Red = 0x010A;                       // DIV field 1 (DIV 2), bits 7..0 = 10
            groups[4].Red = 64 | 4 << 7 | 3 << 12;        // M 64, N 4, G field 3 (G 1): R = 8
            groups[13].Red = 4;                           // refresh additions
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.CapabilityParam.ShiftUnitCount = 320;
            card.ConstData.DecodeParamCBB.BlankTime = 100;

            var calculator = (IUpdateCapability)Create("Chip_MBS7252_Pro.SupportFrequency2_1.Chip_MBS7252_Caculator");
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((64, 4, 1, 2), (cap.GclkFreqM, cap.GclkFreqN, cap.GclkFreqG, cap.GclkFreqDIV));
            Assert.Equal(10u, cap.GclkUnitCycle);
            Assert.Equal(511u, groups[5].VRed);                       // 512 GCLKs a scan, less one
            Assert.Equal(68u, cap.RefNumPerVs);                       // 64 + 4
            Assert.Equal(70u, cap.GclkCountPerScan);                  // (10 + 40 + 512) / 8
            Assert.Equal(34816u, cap.MaxGamma);                       // 512 * 68
            // Line operations: ceil(100 / 10) - floor(40 / 8) = 5 units, taken off the GCLK units.
            Assert.Equal((ushort)184, cap.TotalGclkUintCountPerScan);
            Assert.Equal(1616u, cap.TotalUnitCount);
            Assert.Equal(0.3342, cap.BrightEfficiency, 3);
            Assert.Equal(320u, cap.ShiftUnitCount);
        }

        [Fact]
        public void DecodesAndSendsTheBadPointRemovalSwitch()
        {
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<AbstractEquipment>();
            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.Ethernet2;
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            CommonConstValue.Instance.ReceiverCardInstance = Card();
            object viewModel = Create("Chip_MBS7252_Pro.ExtendProperties.UC_MBS7252_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            ((IUCPropertyNotify)viewModel).UCPropertyNotify = models => notified.AddRange(models);
            PropertyInfo enable = viewModel.GetType().GetProperty("EnableToRemoveBadPoints");
            var checkSetting = (ICommand)viewModel.GetType().GetProperty("CheckSettingConfig").GetValue(viewModel);
            byte[] Read(uint address) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, 1);
            try
            {
                // The switch read back from the card: register 3 (group 2) green bit 11.
                var registers = Enumerable.Range(1, 16).Select(i => new ChipCommon.Model.Register { Index = i }).ToList();
                registers[2].G = 1 << 11;
                ((IUCPropertyNotify)viewModel).SetAllRegisterToNormalMode(registers);
                Assert.Equal(true, enable.GetValue(viewModel));

                checkSetting.Execute(null);
                // Sent as 0x55 at 0x020001A9 (02 block byte 425), then the removal command 2.
                Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9));
                Assert.Equal(new byte[] { 2 }, Read(0x0100009E));

                notified.Clear();
                enable.SetValue(viewModel, false);
                checkSetting.Execute(null);
                Assert.Equal((2, RGBType.All, 11, 11, 0), notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)).Single());
                Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9));
            }
            finally
            {
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            }
        }

        /// <summary>
        /// The register panel keeps register 1's V word whole in the list it is given, and picks the
        /// gain band from the Vrext percentage: code 100 is 52.45 %, with resistance 3 a channel
        /// gain of 3.15, so VDD 1 selects the two-band split (register 4 bits 15..14 = 1).
        /// </summary>
        [Fact]
        public void TheRegisterPanelKeepsRegisterOneAndPicksTheGainBandFromThePercentage()
        {
            CommonConstValue.Instance.ReceiverCardInstance = Card();
            dynamic viewModel = Create("Chip_MBS7252_Pro.ExtendProperties.UC_MBS7252_ExtendViewModel");
            var registers = Enumerable.Range(1, 16).Select(i => new ChipCommon.Model.Register { Index = i }).ToList();
            registers[0].V = 0xAB02;
            viewModel.SetAllRegisterToNormalMode(registers);
            Assert.Equal(0xAB02u, (uint)registers[0].V);

            var notified = new List<UCPropertyNotifyModel>();
            ((IUCPropertyNotify)viewModel).UCPropertyNotify = models => notified.AddRange(models);
            viewModel.ResistanceR = 3;
            viewModel.RCurrentGain = (byte)100;
            viewModel.ResistanceG = 3;
            viewModel.GCurrentGain = (byte)100;
            Assert.Equal((52.45, 3.15), ((double)viewModel.VrextR, (double)viewModel.GainR));
            notified.Clear();
            viewModel.VDDR = 1;
            viewModel.VDDG = 1;
            Assert.Equal(new[] { (RGBType.R, 1), (RGBType.G, 1) },
                notified.Where(m => m.Index == 4 && m.StartBitIndex == 15).Select(m => (m.RGBType, m.Value)));
        }
    }
}
