/*
 * Sends the selected chip's register settings and a single-colour point switch to the scan board.
 * The user control binds itself to the view model, and the view model's SendBadPointICparam
 * override does the sending. It first writes one byte block per register group to its own address,
 * then sends six fixed packets whose last byte follows FailureLEDEliminationEn. The packets go to
 * one shared address and stop at the first failure.
 */
using Chip_DP3367SCBB_Pro.SupportFrequency;
using ChipCommon.Helper;
using ChipCommon.Model;
using Common.Controls;
using LangStrResource;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ThirdGenProtocolLib;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Chip_DP3367SCBB_Pro.ViewModel
{
    /// <summary>
    /// UC_DP3367SCBB_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_DP3367SCBB_Extend : UserControl
    {
        public UC_DP3367SCBB_Extend()
        {

            InitializeComponent();
            // Each new control gets its own view model, so the control's bindings read from and
            // act on that instance.
            this.DataContext = new UC_DP3367SCBB_ExtendViewModel();
        }
    }


    public class UC_DP3367SCBB_ExtendViewModel : UC_DP_ExtendViewModel
    {
        public UC_DP3367SCBB_ExtendViewModel()
        {

        }


        public override void SendBadPointICparam()
        {
            // listPackage is created if null so that the Clear call below always has an object to
            // clear.
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }

            // The direct cast expects the selected chip entry to be a ChipAbstract of the
            // DP3367SCBB capability, and any other type throws.
            List<RegisterModel> registerModels = ((ChipAbstract<Chip_DP3367SCBB_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;

            for (int i = 0; i < registerModels.Count; i++)
            {
                List<ChipCommon.Model.Register> registers = registerModels[i].Registers;
                // Each group goes to its own block, spaced 0x2000 apart from 0x37000400; for
                // example, group 2 goes to 0x37004400.
                byte[] groupBytes = ChipRegisterHelper.GetSpecialGroupBytes(registers);

                //发包
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x37000400 + (uint)i * 0x2000,
                    DataThree = groupBytes
                }, true);
            }



            listPackage.Clear();

            //单色点修开关
            byte[][] bytes = new byte[][]
            {
                new byte[]{0x50,0x00,0x00,0x1B,0xFD,0x00,   },
                new byte[]{0x52,0x00,0x00,0x1B,0xFD,0x00,   },
                new byte[]{0x54,0x00,0x00,0x1B,0xFD,0x00,   },

                new byte[]{0xE0,0x0E,0x20,0x37,0xFD,0x00,   },
                new byte[]{0xE2,0x0E,0x20,0x37,0xFD,0x00,   },
                new byte[]{0xE4,0x0E,0x20,0x37,0xFD,0x00,   },
            };
            // Only byte 5 of each packet varies: it is 0x02 when FailureLEDEliminationEn is set
            // and 0x00 otherwise.
            bytes[0][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            bytes[1][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            bytes[2][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            bytes[3][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            bytes[4][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);
            bytes[5][5] = (byte)(this.FailureLEDEliminationEn ? 0x02 : 0x00);

            foreach (var packet in bytes)
            {
                // The six packets are sent in array order to the same address, 0x10000B5.
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
                {
                    ScanboardAddr = 0x10000B5,
                    DataThree = packet
                }, true);
                // On the first failed send, the status text shows in a wait window for about one
                // second, and the loop ends, so the remaining packets are not sent.
                if (result != PackageResult.Success)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow));
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();//关闭
                    break;
                }
            }


        }

    }
}
