/*
 * Loads the MBS7253 chip plug-in once, checks its attribute, then drives three of its parts by
 * reflection: the capability calculator, the static smart-setting step and the register panel's
 * view model. The calculator and smart-setting tests build a card with 16 register groups and a
 * 1/16 scan, set the Pn, M, G, N and DIV fields, and read back CapabilityParam and the registers
 * that were written. The panel tests set properties and check either the gain text or the
 * notifications and bytes sent. The bad-point send goes through the stub device store, which must
 * be cleared and given receiving card 0 before the command runs. Several tests replace shared
 * singletons such as CommonConstValue's card, so they sit in the Device collection.
 */
using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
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
    /// The MBS7253 plug-in as the loader finds it in bin/Resource/ChipLib/Chip_MBS7253_Dic/. Its
    /// chip class derives from ChipAbstract, whose WPF members Mono cannot load, so the jobs are
    /// followed through the classes of the plug-in that load: the calculator and the register
    /// panel's view model.
    /// </summary>
    [Collection("Device")]
    public class ChipMBS7253ProTests
    {
        /// <summary>
        /// Loaded when the class is first used; if the attribute check fails, the type initializer
        /// throws and every test in the class fails with it.
        /// </summary>
        private static readonly Assembly Plugin = LoadPlugin();

        private static Assembly LoadPlugin()
        {
            Assembly plugin = ChipPlugins.Load("MBS7253", "Chip_MBS7253");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_MBS7253_Pro.SupportFrequencyV3_1.Chip_MBS7253");
            // This plug-in must report the JumpLine frequency version, its chip name and frequency
            // support.
            Assert.Equal((FreVerionEnum.JumpLine, "MBS7253", true), (attribute.VsFreqVersion, attribute.ChipName, attribute.IsSupportFrequency));
            return plugin;
        }

        private static object Create(string typeName)
        {
            // GetType with throwOnError true fails at once on a mistyped name, and the second true
            // lets Activator use a non-public parameterless constructor.
            return Activator.CreateInstance(Plugin.GetType(typeName, true), true);
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 0x0008;   // Pn 2 (bits 3..2), LSF 0
            card.ConstData.ChipRegisterGroups[3].Red = 0x8780;   // G field 2 (G = 2), M 60 (bits 11..5)
            card.ConstData.ChipRegisterGroups[4].Red = 0x0001;   // N 1; DIV field 0 (DIV = 1)
            // The GCLK unit cycle the calculator reports (20) is taken from this DCLK unit.
            card.ConstData.CapabilityParam.DclkUnitCycle = 20;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)16 } };

            var calculator = (IUpdateCapability)Create("Chip_MBS7253_Pro.SupportFrequency2_1.Chip_MBS7253_Caculator");
            // 60 Hz is the field rate; the call returns true when the capability was filled in.
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((60, 1, 2, 1), (cap.GclkFreqM, cap.GclkFreqN, cap.GclkFreqG, cap.GclkFreqDIV));
            Assert.Equal(20u, cap.GclkUnitCycle);
            // 2^16 / 16 / Pn GCLKs a scan, less one into group 5's VRed.
            Assert.Equal(1023u, card.ConstData.ChipRegisterGroups[5].VRed);
            Assert.Equal(64u, cap.RefNumPerVs);
            Assert.Equal(35u, cap.GclkCountPerScan);                 // (16 + 16 + 1024) / R 30
            Assert.Equal(65535u, cap.MaxGamma);                      // 1024 * 64, capped
            Assert.Equal((ushort)98, cap.TotalGclkUintCountPerScan);
            Assert.Equal(808u, cap.TotalUnitCount);
            Assert.Equal(0.3355, cap.BrightEfficiency, 3);
        }

        [Fact]
        public void SmartSettingComputesTheCardAtSixtyHertzAndWritesTheScanCount()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 0x0008;   // Pn 2
            card.ConstData.ChipRegisterGroups[3].Red = 0x8780;   // G 2, M 60
            card.ConstData.ChipRegisterGroups[4].Red = 0x0001;   // N 1, DIV 1
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)16 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;

            // The step gets no card argument, so it works on the card stored in CommonConstValue
            // just before; it is static, hence the null target.
            Assert.Equal(true, Plugin.GetType("Chip_MBS7253_Pro.ChipMbs7253AutoSetProperty", true)
                .GetMethod("UpdateScanBoardParamAfterScanSetting").Invoke(null, new object[] { null, null }));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            // DclkUnitCycle was never set on this card, so the 20 shows the step sets it along
            // with gray depth 15 before computing 64 refreshes and 35 GCLK units.
            Assert.Equal((15u, 20u, 64u, 35u), (cap.GrayDepth, cap.DclkUnitCycle, cap.RefNumPerVs, cap.GclkCountPerScan));
            // 16 scans less one in register 0 bits 12..7 of each colour.
            RegValueGroup group0 = card.ConstData.ChipRegisterGroups[0];
            // 15 << 7 is 0x0780 in every colour; red keeps its Pn bits, 0x0780 | 0x0008 = 0x0788.
            Assert.Equal((0x0788u, 0x0780u, 0x0780u), (group0.Red, group0.Green, group0.Blue));
        }

        [Fact]
        public void GainCodeWithTheSameVoltageButAnotherMultiplierRecomputesTheOutputCurrent()
        {
            object viewModel = Create("Chip_MBS7253_Pro.ExtendProperties.UC_MBS7253_ExtendViewModel");
            foreach (string colour in new[] { "R", "G", "B" })
            {
                PropertyInfo gain = viewModel.GetType().GetProperty(colour + "CurrentGain");
                viewModel.GetType().GetProperty("Resistance" + colour).SetValue(viewModel, 1000);
                gain.SetValue(viewModel, (byte)127);
                // The expected text goes through string.Format too, so the decimal separator
                // follows the current culture just as the view model's does.
                Assert.Equal(string.Format("{0} mA", 11.92), viewModel.GetType().GetProperty("Gain" + colour).GetValue(viewModel));
                // Codes 127 and 255 both give 1.49 volt, but 255 multiplies by 24 instead of 8.
                gain.SetValue(viewModel, (byte)255);
                Assert.Equal(string.Format("{0} mA", 35.76), viewModel.GetType().GetProperty("Gain" + colour).GetValue(viewModel));
            }
        }

        [Fact]
        public void SendsTheBadPointRemovalSwitchToTheCards()
        {
            // A fresh store with only receiving card 0 makes the bytes read later come from this
            // send alone.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<AbstractEquipment>();
            // The send goes through this accessor into the stub device store that Read queries.
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            // A bare card is enough here; the send does not use register groups.
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            object viewModel = Create("Chip_MBS7253_Pro.ExtendProperties.UC_MBS7253_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            ((IUCPropertyNotify)viewModel).UCPropertyNotify = models => notified.AddRange(models);
            PropertyInfo enable = viewModel.GetType().GetProperty("EnableToRemoveBadPoints");
            var checkSetting = (ICommand)viewModel.GetType().GetProperty("CheckSettingConfig").GetValue(viewModel);
            // Reads one byte at the given address from receiving card 0.
            byte[] Read(uint address) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, 1);

            enable.SetValue(viewModel, true);
            // Executing the command both raises the notification and writes the device bytes
            // checked below.
            checkSetting.Execute(null);

            // The switch is register 2 bit 11, sent as 0x55 at 0x020001A9 and followed by the
            // removal command 2 at 0x0100009E.
            Assert.Equal((2, 11, 11, 1), notified.Select(m => (m.Index, m.StartBitIndex, m.EndBitIndex, m.Value)).Single());
            Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9));
            Assert.Equal(new byte[] { 2 }, Read(0x0100009E));

            enable.SetValue(viewModel, false);
            checkSetting.Execute(null);
            // Switching off changes the byte at the same address from 0x55 to 0x54; the removal
            // command is not checked again.
            Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9));
        }
    }
}
