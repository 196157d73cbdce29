/*
 * Part of the view model that pushes bad-point (failed LED) settings to the screen through the
 * shared scan board accessor, in a third-generation form using PackageRequestV3 with flat scan
 * board addresses and a fourth-generation form using PackageRequestV4 with a tag and offset. Every
 * method returns at once when SendScanBoardParameters.Instance.Accessor is null. The check
 * variants write register data and then an enable byte derived from FailureLEDEliminationEn. The
 * remove variants send one trigger byte and report the outcome in a message box.
 * SendBadPointICparam collects packages from RegisterList into the shared listPackage field, sends
 * them and empties the list, while GetMySpecialGroupBytes packs one RegisterList entry into bytes
 * for the V4 check.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using System.Windows;
using Nova.DMLayer.Object;
using System.Xaml;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using Nova.SampleFrameWork.UI;
using ScanBoardAccessor;
using Nova.DMLayer.Common;
using ChipCommon.Interfaces;
using Nova.SampleFrameWork.Common;
using ChipCommon.Model;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using System.ComponentModel.Design;
using Newtonsoft.Json;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using System;
using System.Collections.Generic;
using ChipCommon.Model;
using Nova.DMLayer.Object;
using ChipCommon.Helper;
using ChipCommon.Helper;
using Newtonsoft.Json;
using ScanBoardAccessor;
using ChipCommon.Helper;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.Base.SplashToWPF;
using Controls.MessageBox;
using LangStrResource;
using FourthGenProtocolLib;
using PackageRequestV4 = FourthGenProtocolLib.PackageRequestV4;
using ThirdGenProtocolLib;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common;
using ScanBoardAccessor;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel :ViewModelBase, IUCPropertyNotify,IChipCurrentGain
    {
        /// <summary>
        /// 发送数据至屏体
        /// </summary>
        private void SendRemoveCheckBadPointsDataV3()
        {

            // With no accessor nothing is sent and no message is shown.
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            List<object> chipModelList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            // Each entry is cast to IChipCommon by the foreach, so an entry of another type throws
            // InvalidCastException here.
            foreach (IChipCommon chip in chipModelList)
            {
                
                // The selected chip is found through SelectChipModelIndex, and the match below is
                // by ModeName, so every chip sharing the selected chip's ModeName has its
                // registers sent.
                IChipCommon chipCommon = (IChipCommon)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex];
                if (chip.ModeName.Equals(chipCommon.ModeName))
                {
                    List<Register>[] registers = new List<Register>[chip.Register.Count];
                    for (int j = 0; j < chip.Register.Count; j++)
                    {
                        registers[j] = chip.Register[j].Registers;
                        // Register group j goes to 0x37000000 plus j times 0x2000, so group 2 is
                        // written at 0x37004000.
                        byte[] datas = ChipRegisterHelper.GetSpecialGroupBytes(registers[j]);
                        SendScanBoardParameters.Instance.Accessor.SendData(
                            new PackageRequestV3() { ScanboardAddr = 0x37000000 + (uint)j * 0x2000, DataThree = datas }, true, null,
                            false);
                    }
                }
            }
            // Six 6-byte records; only their last byte is changed below, and the other bytes are
            // sent as listed.
            byte[][] ttmp = new byte[][]{new byte[]{0x50,0x00,0x00, 0x1B,0xFD,0x00},
                                         new byte[]{0x52,0x00,0x00,0x1B,0xFD,0x00},
                                         new byte[]{0x54,0x00,0x00,0x1B,0xFD,0x00},
                                         new byte[]{0xD0,0x0E,0x20,0x37,0xFD,0x00},
                                         new byte[]{0xD2,0x0E,0x20,0x37,0xFD,0x00},
                                         new byte[]{0xD4,0x0E,0x20,0x37,0xFD,0x00}};
            // The last byte of each record becomes 0x02 when FailureLEDEliminationEn is true and
            // 0x00 when it is false.
            ttmp[0][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            ttmp[1][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            ttmp[2][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            ttmp[3][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            ttmp[4][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            ttmp[5][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            foreach (byte[] datas in ttmp)
            {
                // The records are all written to the same address 0x010000B5, one after another in
                // array order.
                PackageResult packageResult22 = SendScanBoardParameters.Instance.Accessor.SendData(
                        new PackageRequestV3()
                        {
                            ScanboardAddr = 0x010000B5,
                            DataThree = datas
                        }, true, null,
                        false);
                // On the first failed record a wait splash shows the status text for about one
                // second, then the method returns, so later records and the enable byte below are
                // not sent.
                if (packageResult22 != PackageResult.Success)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow), false, null);
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }
            }

            // Reached only when all six records succeeded; writes 0x55 when elimination is enabled
            // and 0x54 otherwise.
            SendScanBoardParameters.Instance.Accessor.SendData(
                new PackageRequestV3()
                {
                    ScanboardAddr = 0x020001A9,
                    DataThree = new byte[] { (byte)(this.FailureLEDEliminationEn ? 0x55 : 0x54) }
                }, true, null,
                false);

        }
        /// <summary>
        /// 发送数据至屏体
        /// </summary>
        private void SendRemoveBadPointsDataV3()
        {
            // Like the other send methods, nothing is sent when no accessor is set.
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            if (accessor == null)
            {
                return;
            }
            // One byte 0x02 at 0x0100009E; its result alone decides which message the user sees.
            PackageResult status = accessor.SendData(
               new PackageRequestV3()
               {
                   ScanboardAddr = 0x0100009E,
                   DataThree = new byte[] { 0x02 }

               }, true, null,
               false);

            if (status != PackageResult.Success)
            {
                // The failure and success texts come from the language resources by key, with the
                // Chinese text passed as the other argument.
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));

            }
            else
            {
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));

            }
        }

        /// <summary>
        /// 发送数据至屏体
        /// </summary>
        private void SendRemoveCheckBadPointsDataV4()
        {
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            // V4 path: the eight bytes packed from RegisterList entry 18 go to tag 0x1C at offset
            // 0x98, so RegisterList needs at least 19 entries.
            SendScanBoardParameters.Instance.Accessor.SendData(
                new PackageRequestV4()
                {
                    DataFour = this.GetMySpecialGroupBytes(18),
                    TagAddr = 0x1C,
                    Offset = 0x98
                }, true, null,
                false);

            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            // The enable byte is 0x05 when FailureLEDEliminationEn is true and 0x04 otherwise;
            // unlike the V3 variant, neither send result here is inspected and no message is
            // shown.
            accessor.SendData(
                new PackageRequestV4()
                {
                    DataFour = new byte[1] { (byte)(this.FailureLEDEliminationEn ? 0x05 : 0x04) },
                    TagAddr = 0xA0,
                    Offset = 0x1A9
                }, true, null,
                false);

        }
        /// <summary>
        /// 发送数据至屏体
        /// </summary>
        private void SendRemoveBadPointsDataV4()
        {

            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            // One byte 0x01 is sent to tag 0x96 with Offset -1, and the returned status picks the
            // message below.
            PackageResult status = accessor.SendData(
                new PackageRequestV4()
                {
                    DataFour = new byte[1] { 0x01 },
                    TagAddr = 0x96,
                    Offset = -1
                }, true, null,
                false);
            if (status == PackageResult.Success)
            {
                NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("去除坏点成功", "Chip_RemoveSuccess"));

            }
            else if (status != PackageResult.Success)
            {
                NovaMessageBox.ShowError(ModeBase.GetLangStrEx("去除坏点失败", "Chip_RemoveFail"));

            }
        }
        /// <summary>
        /// Sends the register packages built for every chip in the receiver card's chip list.
        /// </summary>
        private void SendBadPointICparam()
        {
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            // listPackage is a field shared with other code and is created here on first use.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            List<object> chipModelList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon chip in chipModelList)
            {
                // The helper appends each chip's packages from RegisterList to listPackage, so
                // packages for all chips build up before any is sent.
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(RegisterList, chip, listPackage);
            }
            foreach (IPackage package in listPackage)
            {
                // Packages are sent in the order they were added, and their results are not
                // checked.
                SendScanBoardParameters.Instance.Accessor.SendData(package, true, (List<AbstractEquipment>)null, false
                    );
            }
            // Emptying the list keeps the next call from sending these packages again; if a send
            // throws, this line is not reached and the packages stay in the list.
            listPackage.Clear();
        }
        /// <summary>
        /// Packs R, G, B and V of RegisterList[index] as little-endian 16-bit values, keeping only
        /// their low 16 bits; for example R = 0x1234 gives bytes 0x34, 0x12, and index must lie
        /// inside RegisterList.
        /// </summary>
        private byte[] GetMySpecialGroupBytes(int index)
        {
            byte[] bytes = new byte[8];
            bytes[0] = (byte)RegisterList[index].R;
            bytes[1] = (byte)(RegisterList[index].R >> 8);
            bytes[2] = (byte)RegisterList[index].G;
            bytes[3] = (byte)(RegisterList[index].G >> 8);
            bytes[4] = (byte)RegisterList[index].B;
            bytes[5] = (byte)(RegisterList[index].B >> 8);
            bytes[6] = (byte)RegisterList[index].V;
            bytes[7] = (byte)(RegisterList[index].V >> 8);
            return bytes;
        }
    }
}
