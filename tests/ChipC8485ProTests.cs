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
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// C8485 from bin/Resource/ChipLib/Chip_C8485_Dic/. Mono loads neither its chip (a ChipAbstract,
    /// with WPF members: so its GetPackages, IReplace02Address and IReplacecbbAddress) nor its
    /// capability (which holds the chip): the tests run its calculator and its register panel.
    /// </summary>
    [Collection("Device")]
    public class ChipC8485ProTests
    {
        private static readonly Assembly Plugin = ChipPlugins.Load("C8485", "Chip_C8485");

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            Assert.Equal(FreVerionEnum.V2, ChipPlugins.Attribute(Plugin, "Chip_C8485_Pro.SupportFrequency.Chip_C8485").VsFreqVersion);
            var card = new ReceiverCard();
            // Twenty groups so that indexes 0 and 4 exist; only these two are set.
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 20).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 7;                 // gray bits 5..0: 8 GCLK steps of 8
            card.ConstData.ChipRegisterGroups[4].Red = 3 | 1 << 6;        // K = (3 + 1) / (1 + 1) = 2
            // One module with 16 scans and 64 points per scan group, which becomes ShiftUnitCount
            // 64.
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanType = (ModuleScanType)16, ScanPointInGroup = 64 } };
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 100;

            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin, "Chip_C8485_Pro.SupportFrequency2_1.Chip_C8485_Caculator");
            // The call writes its results into the card's CapabilityParam, which the checks below
            // read.
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal(64u, cap.ShiftUnitCount);
            Assert.Equal(37u, cap.GclkCountPerScan);                  // ceil((64 + 10) / 2)
            // 125 MHz over 16.57 ms less the head (300), a refresh: 16 scans of (37 + 10) * 10 + 20.
            Assert.Equal(274u, cap.RefNumPerVs);
            // 64 * 274 - 1 levels need 15 bits; the ceiling becomes 2^15 - 1.
            Assert.Equal((15u, 32767u), (cap.GrayDepth, cap.MaxGamma));
            Assert.Equal((ushort)37, cap.TotalGclkUintCountPerScan);
            Assert.Equal(807u, cap.TotalUnitCount);
            Assert.Equal(0.6734, cap.BrightEfficiency, 4);
        }

        [Fact]
        public void SendsTheOpenCircuitProtection()
        {
            // A fresh store with one receiving card at index 0, which Read below queries.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<AbstractEquipment>();
            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.CDV3EthernetAndOther;
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            object viewModel = ChipPlugins.Create(Plugin, "Chip_C8485_Pro.ExtendProperties.UC_C8485_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            ((IUCPropertyNotify)viewModel).UCPropertyNotify = models => notified.AddRange(models);
            PropertyInfo enable = viewModel.GetType().GetProperty("OpenCircuitProtectionEnable");
            var checkSetting = (ICommand)viewModel.GetType().GetProperty("CheckSettingConfig").GetValue(viewModel);
            byte[] Read(uint address) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, 1);
            try
            {
                // The panel's switch (register 2 bits 4..4 on every channel) is sent as 0x5A at
                // 0x020001A9 (02 block byte 425, where IReplace02Address puts it too), 0x54 off.
                enable.SetValue(viewModel, true);
                // Setting the property only notifies the change. Nothing reaches the device until
                // CheckSettingConfig runs.
                Assert.Equal((1, RGBType.All, 4, 4, 1), notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)).Single());
                checkSetting.Execute(null);
                Assert.Equal(new byte[] { 0x5A }, Read(0x020001A9));

                // Switching off sends 0x54 to the same address.
                enable.SetValue(viewModel, false);
                checkSetting.Execute(null);
                Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9));
            }
            finally
            {
                // The connection mode lives in a shared singleton. It is put back so later tests
                // in the Device collection start from direct connection.
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            }
        }
    }
}
