/*
 * Exercises the DP32129ND decode chip through ChipCommon's factory and interfaces: building it and
 * round-tripping it through JSON, writing its settings byte to a receiving card and parsing it
 * back, and merging its decode RAM table into the current card. Chips are held as dynamic, so
 * members outside the interfaces resolve at run time.
 * CommonConstValue.Instance.ReceiverCardInstance is state the chip reads and writes, so the tests
 * that touch it set it first.
 */
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.ProductPlatform.Common.Helper;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using Stubs.Device;
using System.Linq;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The decode chip DP32129ND as the program meets it: created by ChipCommon's loader from its
    /// folder bin/Resource/CodeChipLib/DP32129ND/, reached only through its interfaces.
    /// </summary>
    [Collection("Device")]
    public class DecodeChipDP32129NDTests
    {
        private static dynamic NewChip()
        {
            // InitParam with TransferState.Add gives the defaults asserted below, such as
            // elimination mode key 0.
            IDecodeChipCommon chip = CodeChipFactoryHelper.GetDecodeChip("DP32129ND");
            chip.InitParam(TransferState.Add);
            return chip;
        }

        [Fact]
        public void IsFoundBuiltAndRestoredByTheLoader()
        {
            dynamic chip = NewChip();
            Assert.Equal("DP32129ND", chip.GetType().Name);
            Assert.Equal(new[] { 0, 1, 2, 3 }, ((System.Collections.Generic.IEnumerable<KeyAndValue>)chip.BlankVoltage_ItemSourse).Select(k => k.Key));
            Assert.Equal(0, chip.EliminationMode.Key);
            chip.BlankVoltage = new KeyAndValue { Key = 3 };

            dynamic restored = CodeChipFactoryHelper.GetChipByJson(JsonHelper.ToJson(chip), "DP32129ND");
            Assert.Equal(3, restored.BlankVoltage.Key);
            // Key 3 with every other setting at 0 gives the single package byte 0x03.
            Assert.Equal(new byte[] { 0x03 }, ((ICommunication2)restored).GetPackages<Block>().Single().Data);
        }

        [Fact]
        public void WritesItsSettingsByteAndReadsItBackFromTheCard()
        {
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard();
            dynamic chip = NewChip();
            chip.BlankVoltage = new KeyAndValue { Key = 2 };
            chip.CouplingEnhanceMode = new KeyAndValue { Key = 1 };

            // Coupling enhancement at bit 3, elimination mode at bit 2, blank voltage at bits 1-0.
            Block block = ((ICommunication2)chip).GetPackages<Block>().Single();
            // 0x0200018E lies 0x18E = 398 bytes past 0x02000000, the byte the request addresses at
            // offset 398 and the read below fetches.
            Assert.Equal(0x0200018Eu, block.RegisterAddr);
            // Blank voltage 2 in bits 1-0 plus coupling 1 at bit 3 (8) gives 0x0A.
            Assert.Equal(new byte[] { 0x0A }, block.Data);
            PackageRequest request = ((ICommunication2)chip).GetPackages<PackageRequest>().Single();
            Assert.Equal((0xA0u, 398), (request.TagAddr, request.Offset));
            Assert.Equal(new byte[] { 0x0A }, request.DataFour);
            // Building the packages also stores the byte in the current card's decode parameters.
            Assert.Equal(0x0Au, CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParam.CbbPublcDecodeParam);

            Assert.Equal(1, DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, block.RegisterAddr, block.Data));
            // 512 bytes from 0x02000000 cover byte 398, so a second chip parses the byte just
            // written.
            var read = new CabinetConvertHelper.RecviverCardReadParam { Address200Data = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x02000000, 512) };
            dynamic other = NewChip();
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            ((IConvertChipReadDataFromScanBoard)other).AnalysisChipRelatedData(read, ref card);
            Assert.Equal((2, 0, 1), ((int)other.BlankVoltage.Key, (int)other.EliminationMode.Key, (int)other.CouplingEnhanceMode.Key));

            // A read too short to hold byte 398 leaves the settings as they are.
            ((IConvertChipReadDataFromScanBoard)other).AnalysisChipRelatedData(new CabinetConvertHelper.RecviverCardReadParam { Address200Data = new byte[398] }, ref card);
            Assert.Equal(2, other.BlankVoltage.Key);
        }

        [Fact]
        public void MergesItsDecodeTableIntoTheCardInUse()
        {
            dynamic chip = NewChip();
            chip.EliminationMode = new KeyAndValue { Key = 1 };
            // The card is replaced after the chip was made: the table goes to the new one.
            ReceiverCard card = new ReceiverCard();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            card.ConstData.DecodeParamCBB.RowChangPointEndLabCbb = 0x0102;
            card.ConstData.DecodeParamCBB.RowCtrlEnd = 3;
            card.ConstData.DecodeParamCBB.BlankTime = 40;

            // As ScanBoardAccessor asks for it: a 1024-byte buffer, regenerated from the card's timing.
            byte[] buffer = new byte[1024];
            Assert.Same(buffer, ((IDecodeCbbInterface)chip).GetDecodeRamTable(buffer, true));

            // Table C (elimination mode in entry 9, entry 0 replaced by 20) at 0, A at 14, B at 18.
            byte[] tableC = { 0x14, 2, 2, 2, 2, 2, 2, 2, 2, 0x13, 2, 2, 8 };
            // After the 13 table bytes: 0 at 13, RowChangPointEndLabCbb 0x0102 low byte first at
            // 14-15, RowCtrlEnd 3 at 16, 0 at 17, BlankTime 40 at 18, then zeros.
            Assert.Equal(tableC.Concat(new byte[] { 0, 0x02, 0x01, 3, 0, 40, 0, 0 }), buffer.Take(21));
            DecodeParamCBBInfo decode = card.ConstData.DecodeParamCBB;
            // The timing mode and the table addresses are written to the card in use now, not the
            // one current when the chip was made.
            Assert.Equal((1, 14u, 18u), ((int)decode.TimingConfigMode, decode.ScanSwitchBaseAddr, decode.FirstScanSwitchBaseAddr));
            Assert.Equal(tableC, decode.DecodeRamTableC.Select(c => (byte)c));
        }
    }
}
