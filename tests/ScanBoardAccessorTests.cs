/*
 * Tests the scan-board parameter layer against a device store holding one receiving card. Covered
 * are the accessor and command objects SendScanBoardParameters chooses per connection mode, where
 * single settings land, a full cabinet parameter set round-tripping through one bin, and program
 * version reads. Gamma stepping, bin counts and the run-line table are checked too. The
 * constructor resets the shared singletons and selects ControllerMx before each test, and Dispose
 * clears the selection and the shared receiver card, because these singletons live across tests. A
 * second class checks the command log without this setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChipCommon.Factory;
using ChipCommon.Helper;
using Common.Params;
using Nova.DMLayer.Common;
using FourthGenProtocolLib;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities.Helper;
using Nova.SILayer.CommunicationProtocol;
using Nova.SILayer.InternalObject;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ScanBoardAccessor.CommonMode;
using ScanBoardAccessor.Opration;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using Stubs.Device;
using ThirdGenProtocolLib;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    [Collection("Device")]
    public class ScanBoardAccessorTests : IDisposable
    {
        /// <summary>
        /// Address where a sent test frame value is expected on the card.
        /// </summary>
        private const uint TestFrame = 0x02000101;

        public ScanBoardAccessorTests()
        {
            DeviceStore.Instance.Clear();
            // The one card, on sending card 0, port 0, is the target of every Read below.
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            SelectedEquipmentManager.Instance.Clear();
            // Tests run on the old protocol unless they switch it on themselves.
            SelectedEquipmentManager.Instance.IsXserverNewProtocol = false;
            Select(EquipmentConnectionMode.ControllerMx);
        }

        public void Dispose()
        {
            SelectedEquipmentManager.Instance.Clear();
            // A fresh ReceiverCard keeps the card one test installs from reaching the next.
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
        }

        private static void Select(EquipmentConnectionMode mode)
        {
            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = mode;
            // SetCommand rebuilds Accessor, Param and ParamRead for the mode, so each mode change
            // must be followed by it.
            SendScanBoardParameters.Instance.SetCommand();
        }

        private static byte[] Read(uint address, int length)
        {
            return DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);
        }

        /// <summary>
        /// A cabinet of two modules side by side, 2 x 1 pixels each on data group 0, the right one
        /// with the higher connect index, with a custom gamma table.
        /// </summary>
        private static ReceiverCard TwoModuleCard()
        {
            // Two modules, each 2 × 1 pixels, at x offsets 0 and 2, together 4 pixels wide. The
            // right module has connect index 1, the left one 0.
            ModuleInfo Module(int offsetX, int connectIndex) => new ModuleInfo
            {
                OffsetX = offsetX,
                PixelCols = 2,
                PixelRows = 1,
                ScanType = (ModuleScanType)1,
                DriverChipType = 0x0102,
                TotalPointInTable = 2,
                ModuleGroupInfoArr = new[] { new ModuleGroupInfo { DataGroupInCabinet = 0, ConnectIndex = connectIndex } },
                ModulePointInfos = new[]
                {
                    new ModulePointInfo { X = 0, Y = 0, PositionIndex = 0 },
                    new ModulePointInfo { X = 1, Y = 0, PositionIndex = 1 },
                },
            };
            var card = new ReceiverCard();
            card.ChipList.Add(new object());
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { Module(0, 0), Module(2, 1) };
            card.ConstData.CabinetConstructionInfo.PropertySet.WidthPixel = 4;
            card.ConstData.CabinetConstructionInfo.PropertySet.HeightPixel = 1;
            card.VarData.DisplayParam.BrightPercent = 50;
            card.VarData.DisplayParam.Gamma.IsCustomGamma = true;
            // 256 entries, entry i = i * i, so the custom table is easy to tell from any computed
            // one.
            card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable = Enumerable.Range(0, 256).Select(i => (uint)(i * i)).ToArray();
            return card;
        }

        [Fact]
        public void EveryConnectionModeGetsItsProtocol()
        {
            Select(EquipmentConnectionMode.DirectConnection);
            Assert.IsType<FourthGenProtocolLib.DataAccessor>(SendScanBoardParameters.Instance.Accessor);
            Assert.IsType<ProtocolLibV4Command>(SendScanBoardParameters.Instance.Param);
            Select(EquipmentConnectionMode.ControllerCx);
            Assert.IsType<ProtocolLibV4ReadCommand>(SendScanBoardParameters.Instance.ParamRead);

            Select(EquipmentConnectionMode.ControllerMars);
            Assert.IsType<ThirdGenProtocolLib.DataAccessor>(SendScanBoardParameters.Instance.Accessor);
            // The command must share the accessor instance, not create one of its own.
            Assert.Same(SendScanBoardParameters.Instance.Accessor, ((ProtocolLibV3Command)SendScanBoardParameters.Instance.Param).dataAccessor);

            SelectedEquipmentManager.Instance.IsXserverNewProtocol = true;
            Select(EquipmentConnectionMode.ControllerMx);
            Assert.IsType<DataAccessorMutiCard>(SendScanBoardParameters.Instance.Accessor);
            Assert.Same(SendScanBoardParameters.Instance.Accessor, ((ProtocolLibV3ReadCommand)SendScanBoardParameters.Instance.ParamRead).dataAccessor);
        }

        [Fact]
        public void CommandsMadeBeforeTheConnectionUseItsAccessor()
        {
            // Both the accessor and the command exist before the mode is chosen. The frame still
            // reaching the card shows that the command takes the accessor at send time.
            SendScanBoardParameters.Instance.Accessor = null;
            var command = new ProtocolLibV3Command();
            Select(EquipmentConnectionMode.ControllerMars);

            Assert.Equal(PackageResult.TransferSuccess, command.SendTestFrame(0x20));
            Assert.Equal(0x20, Read(TestFrame, 1)[0]);
        }

        [Fact]
        public void CabinetParameterSetSentAsOneBinReadsBack()
        {
            // SendScanBord takes the card's chip plug-in, which Mono cannot load (WPF): this runs
            // its parameter set and the network path's single bin.
            ReceiverCard card = TwoModuleCard();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            AllScanBoardObjectSendParam set = ScanBoardOperate.Instance.GetAllScanDBSendData(card, false, false, true, true);
            ScanBoardOperate.Instance.ScanDBSendPackageList(set);
            var command = (ProtocolLibV3Command)SendScanBoardParameters.Instance.Param;
            // Each queued record becomes a V3 package with its address and timing values, and all
            // of them go out together in one bin.
            var packages = ThirdGenerationScanBoardAccessorNew.Instance.ScanBoardRecordNoSendParamsList
                .Select(r => command.GetPackage(r.ParamsData, r.ScanBdAddr, r.DelayMillisecond, r.OverMillisecond, r.AfterOverMillisecond)).ToList();

            Assert.Equal(PackageResult.Success, SendScanBoardParameters.Instance.Accessor.SendBinData(new BinOperate().GetPackageV3Bin(packages)));

            byte[] block02 = Read(ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr, 512);
            // The 512-byte capability block must equal group 0's data, and the gamma area must
            // equal the set's gamma bytes.
            Assert.Equal(set.GroupDataList[0].Data, block02);
            Assert.Equal(set.Gamma, Read(0x05000000, 512));
            var readBack = new ReceiverCard();
            // The read-back card needs one ModuleInfo for the block's module fields to be parsed
            // into.
            readBack.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo() };
            ReceiverCardOperate.Instance.Address200DataToScanBoard(block02, ref readBack, true);
            // Width 4 comes from the two 2-pixel modules.
            Assert.Equal(4, readBack.ConstData.CabinetConstructionInfo.Width);
            Assert.Equal(0x0102, readBack.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            Assert.Equal((ModuleScanType)1, readBack.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);

            // The read-back's chip check (ProtocolLibV3ReadCommand.SetReceiverCardParam): the code
            // the card reports names an installed plug-in, and is in the chip list. IsChipExists(name)
            // holds a WPF message box that Mono cannot compile; its check: the folder holds a dll.
            var readParam = new CabinetConvertHelper.RecviverCardReadParam();
            ReceiverCardDataReadOperate.Instance.ScanBoardParamFromBytes(block02, ref readParam);
            string chip = ChipNameHelper.ChipRealNameToLogicalName((string)new ModuleChipType(readParam.DriverChipID));
            Assert.Contains(FileHelper.GetAllFilePath(ChipCommon.ConstValue.ChipDllPath + "\\" + chip + "_Dic"), f => f.EndsWith(".dll"));
            Assert.True(ChipFactoryHelper.IsChipExists(readParam.DriverChipID, readParam.DriverTypePro));
        }

        [Fact]
        public void SingleSettingsLandAtTheirRegisters()
        {
            IParamCommand command = SendScanBoardParameters.Instance.Param;

            Assert.Equal(PackageResult.Success, command.SendNomalBright(50));
            Assert.Equal(PackageResult.Success, command.SendFrequency(3840));
            Assert.Equal(PackageResult.Success, command.SendCustomGamma(new[] { 0x1234, 0x5678 }));

            // Brightness 50 % of 255 is 127.5, stored truncated as 127 = 0x7F.
            Assert.Equal(0x7F, Read(0x02000001, 1)[0]);
            Assert.Equal(0xF0, Read(0x020001E6, 1)[0]);
            Assert.Equal(new byte[] { 0xE0, 0x01, 0x00 }, Read(0x0200010D, 3));
            // The custom gamma values are stored consecutively as 16-bit values, low byte first.
            Assert.Equal(new byte[] { 0x34, 0x12, 0x78, 0x56 }, Read(0x05000000, 4));
            // SendNomalBright also keeps the percentage on the shared receiver card.
            Assert.Equal(50, CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.BrightPercent);
        }

        [Fact]
        public void SettingsToNoCardReportTheDeviceError()
        {
            // The store now holds no card, so every send and read below has nothing to reach.
            DeviceStore.Instance.Clear();

            Assert.Equal(PackageResult.DeviceError, SendScanBoardParameters.Instance.Param.SendTestFrame(1));
            Assert.Equal(PackageResult.ReadFail, SendScanBoardParameters.Instance.ParamRead.ReadVideoSourceFormat().State);

            // The failed pre-send of a cabinet set ends its bundle: later settings go out at once.
            var command = (ProtocolLibV3Command)SendScanBoardParameters.Instance.Param;
            Assert.Equal(PackageResult.DeviceError, command.SendScanBord());
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            // Once the card is added back, the same command object sends at once and the byte
            // arrives.
            Assert.Equal(PackageResult.TransferSuccess, command.SendTestFrame(0x20));
            Assert.Equal(0x20, Read(TestFrame, 1)[0]);
        }

        [Fact]
        public void ACapabilityBlockPastTheAreaIsSkippedInAnIrregularCabinetBin()
        {
            var block = new PackageRequestV3 { ScanboardAddr = ThirdGenerationAddressMappingScanBoard.ScannerCapabilityParamAddr, DataThree = new byte[1024] };
            byte[] bin = new BinOperate().GetPackageV3Bin(new List<PackageRequestV3> { block }).DataThree;

            // The block does not fit the 512-byte area and is skipped, not copied past its end. The
            // chip check that follows holds a WPF message box, which Mono cannot load.
            Assert.IsNotType<ArgumentException>(Record.Exception(() => new ProtocolLibV3ReadCommand().AddBinToRcfgx2("{}", bin)));
        }

        [Fact]
        public void ProgramVersionsReadBackFromTheCard()
        {
            byte[] fpga = new byte[256];
            // Bytes 4–7 of the block are reported as the version, each byte in lowercase hex, so
            // 0xA appears as "a". The ASCII note starts at byte 8.
            new byte[] { 1, 0xA, 0, 3 }.CopyTo(fpga, 4);
            System.Text.Encoding.ASCII.GetBytes("FPGA note").CopyTo(fpga, 8);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, 0x08000000, fpga);
            // Bytes 4–7 of this block give the MCU version 2.0.0.1.
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, 0x09000000, new byte[] { 0, 0, 0, 0, 2, 0, 0, 1 });
            var equipment = new MxControllerEquipment(new XxControllerInfo(), new JsonCabinetInfo(), null);

            Assert.True(SendScanBoardParameters.Instance.ParamRead.ReadProgramVerInfo(equipment));
            Assert.Equal("1.a.0.3", equipment.FPGAVersion);
            Assert.Equal("FPGA note", equipment.FPGANote);
            Assert.Equal("2.0.0.1", equipment.MCUVersion);
        }

        [Fact]
        public void GammaSnapsDownToItsStepAndAMissingTableKeepsTheCardsGamma()
        {
            ReceiverCard card = TwoModuleCard();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            uint[] table = card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable;
            // GammaValue lives on a singleton, so the old value is put back in finally even if an
            // assert fails.
            float kept = SendScanBoardParameters.Instance.GammaValue;
            try
            {
                // Gamma goes in steps of 0.05, cut down: 2.31 is 2.3, 2.37 is 2.35.
                SendScanBoardParameters.Instance.GammaValue = 2.31f;
                Assert.Equal(2.3f, SendScanBoardParameters.Instance.GammaValue);
                Assert.Equal(2.3f, card.VarData.DisplayParam.Gamma.RGammaInfo.Value);
                SendScanBoardParameters.Instance.GammaValue = 2.37f;
                Assert.Equal(2.35f, SendScanBoardParameters.Instance.GammaValue);
            }
            finally
            {
                SendScanBoardParameters.Instance.GammaValue = kept;
            }

            // The chip has no script, so no 18-bit table comes back: the card keeps its own.
            Assert.Null(GammaOperate.Get18BitV2GammaTable(false, 65535, 16).GammaTable);
            // Same asserts the card still holds the very array set in TwoModuleCard.
            Assert.Same(table, card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable);
        }

        [Fact]
        public void XMChipParameterImageTakesTheCommonDataGroup()
        {
            var card = new ReceiverCard();
            card.ConstData.CabinetConstructionInfo.ModuleDriverChipType = ModuleChipType.Chip_XM10480G.ChipCode;
            // The modules use data groups 16, 16 and 3; group 16 appears most often, and byte 60
            // of the image must hold it.
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { 16, 16, 3 }
                .Select(g => new ModuleInfo { ModuleGroupInfoArr = new[] { new ModuleGroupInfo { DataGroupInCabinet = g } } }).ToArray();
            byte[] data = new byte[512];

            ScanBoardAccessor.Helper.ToArray(card, ref data);

            Assert.Equal(16, data[60]);
        }

        [Fact]
        public void HighBitDepthGammaInABundleIsOnlyQueued()
        {
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            var command = (ProtocolLibV3Command)SendScanBoardParameters.Instance.Param;
            // With isSaveFile on, SendGamma adds packages to binPackAge instead of writing them.
            // Clearing first makes the count of 15 this call's packages only.
            command.isSaveFile = true;
            command.binPackAge.Clear();
            ConstFunctionList.Instance.IsSupportHighBitDepth = true;
            try
            {
                Assert.Equal(PackageResult.TransferSuccess, command.SendGamma(2.8, true));
            }
            finally
            {
                // The flags are reset in finally because the command and ConstFunctionList are
                // shared with later tests.
                ConstFunctionList.Instance.IsSupportHighBitDepth = false;
                command.isSaveFile = false;
            }

            PackageRequestV3 first = command.binPackAge[0];
            Assert.Equal(15, command.binPackAge.Count);
            // Nothing was written: the card still reads all zeros where the first queued package
            // would go.
            Assert.Equal(new byte[first.DataThree.Length], Read(first.ScanboardAddr, first.DataThree.Length));
        }

        [Fact]
        public void FourthGenerationBinCountsOnlyTheBlocksItHolds()
        {
            // One block holds a byte; the second has no data and must not be counted.
            var block = new PackageRequestV4 { DataFour = new byte[] { 7 }, TagAddr = 0x11 };
            byte[] bin = new BinOperate().GetTlvBinPage(new List<PackageRequestV4> { block, new PackageRequestV4 { TagAddr = 0x12 } });
            Assert.True(StoreDataAccessor.TryParseBin(bin, out var records));
            Assert.Single(records);
            // The 16-bit count at byte 3 of the bin must be 1, matching the single record the
            // parser finds.
            Assert.Equal(1, BitConverter.ToUInt16(bin, 3));

            // Only empty blocks: a bin of the header alone, holding none.
            bin = new BinOperate().GetTlvBinPage(new List<PackageRequestV4> { new PackageRequestV4 { DataFour = new byte[0] } });
            Assert.True(StoreDataAccessor.TryParseBin(bin, out records));
            Assert.Empty(records);
            Assert.Equal(0, BitConverter.ToUInt16(bin, 3));
        }

        [Fact]
        public void RunLineTableFollowsTheModulesConnectOrder()
        {
            CabinetConstructionInfo cabinet = TwoModuleCard().ConstData.CabinetConstructionInfo;
            // TwoModuleCard sets only PropertySet.WidthPixel, so the cabinet's own Width is set
            // here for the table calculation.
            cabinet.Width = 4;

            int[] table = RunLineDataCalculateOperate.Instance.CalculateTable(cabinet);

            // One scan line, four places, eight logical data groups (common drive): group 0 runs
            // through the module with the higher connect index first (x 2, 3), then the other
            // (x 0, 1); the other groups are empty.
            Assert.Equal(4 * 8, table.Length);
            Assert.Equal(new[] { 2, 3, 0, 1 }, Enumerable.Range(0, 4).Select(k => table[k * 8]));
            Assert.All(table.Where((v, i) => i % 8 != 0), v => Assert.Equal(0x50FFFFFF, v));
        }
    }

    /// <summary>The command log is switched by the test domain's settings (SaveCommand).</summary>
    public class ScanBoardAccessorCommandLogTests
    {
        [Fact]
        public void QueuedCommandsGoToTheCommandLog()
        {
            // isSaveFile makes the command queue the test frame so SaveCommand has something to
            // write.
            var command = new ProtocolLibV3Command { isSaveFile = true };
            command.SendTestFrame(7);
            string log = Path.Combine(command.CommandFile, "ScanBoardAccessorTests.txt");
            // The old log is deleted so the asserts see only this run's lines.
            File.Delete(log);

            command.SaveCommand("ScanBoardAccessorTests.txt");

            // The address is written in hex without leading zeros (0x02000101 as 2000101), and the
            // data as two-digit hex bytes.
            Assert.Contains("Addr:2000101\tData.length:1", File.ReadAllText(log));
            Assert.Contains("Data:07", File.ReadAllText(log));
        }
    }
}
