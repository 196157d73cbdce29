/*
 * Implements the gain and default-restore parts of the chip panel's view model. SetGainInfo and
 * GetGainInfo copy the red, green and blue gains and the sync flag between a GainInfo object and
 * the view model's properties. The two step-table builders map register values to current gains,
 * and GetGainStepInfo returns the stored _currentGainStepInfo. OnUnSetConfig pushes each register
 * group and six broadcast commands to the scan boards through the shared accessor.
 * SetRegisterDefaultValue overwrites the registers with the receiver card's defaults while keeping
 * selected bit fields, then passes them through SetAllRegisterToNormalMode so the bound properties
 * follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Model;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Common;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.PDLayer.Plugins.ChipCommon;
using Chip_ICND3069_ND_Pro.SupportFrequency;
using Nova.DMLayer.Object.XxController;
using ChipCommon;
using Nova.DMLayer.Object.CommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.DMLayer.Object.DisplayParameterCollection;
using LogHelper = Common.Log.LogHelper;
using MsgInfo = Common.Log.MsgInfo;
using ScanBoardAccessor;
using System.Windows;
using Common.Controls;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using ChipCommon.Helper;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using LangStrResource;
using Controls.MessageBox;

namespace Chip_ICND3069_ND_Pro.ExtendProperties
{
    public partial class UC_ICND3069_ND_ExtendViewModel : GalaSoft.MvvmLight.ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        #region Interfaces
        /// <summary>
        /// 所有寄存器恢复到一般模式
        /// </summary>
        /// <param name="registers"></param>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            // A null or empty list returns early, so RegisterList keeps its previous value and no
            // property is touched.
            if (registers == null || registers.Count <= 0)
            {
                return;
            }
            // RegisterList is set before the loop, so it already refers to the new list while
            // SetUCPropertyValue runs for each register.
            RegisterList = registers;
            foreach (var register in registers)
            {
                SetUCPropertyValue(register);
            }
        }

        /// <summary>
        /// 从接收卡更新数据: the panel takes the card's registers through SetAllRegisterToNormalMode,
        /// so there is nothing more to do here (as in the other chips' panels).
        /// </summary>
        public void UpdateDataFromRecvcard()
        {
        }

        /// <summary>
        /// 把增益信息值赋值到对应的属性值中
        /// </summary>
        public void SetGainInfo(GainInfo gainInfo)
        {
            // A null argument keeps the previous _gainInfo and the current property values.
            if (gainInfo == null)
            {
                return;
            }
            // The object is kept so GetGainInfo can fill and return the same instance later.
            this._gainInfo = gainInfo;
            this.SynAdjustEnable = _gainInfo.IsSynAdjust;
            this.RCurrentGain = (ushort)_gainInfo.RGain;
            this.GCurrentGain = (ushort)_gainInfo.GGain;
            this.BCurrentGain = (ushort)_gainInfo.BGain;
        }
        /// <summary>
        /// 得到增益信息对象
        /// </summary>
        /// <returns></returns>
        public GainInfo GetGainInfo()
        {
            // Without an earlier SetGainInfo a new GainInfo is made. Otherwise the stored one is
            // overwritten in place and returned, so the caller gets back the instance SetGainInfo
            // received.
            if (_gainInfo == null)
            {
                _gainInfo = new GainInfo();
            }
            _gainInfo.IsSynAdjust = this.SynAdjustEnable;
            _gainInfo.RGain = RCurrentGain;
            _gainInfo.GGain = GCurrentGain;
            _gainInfo.BGain = BCurrentGain;
            // 0xab is 171, the last index of the 172-step table built by
            // CreateDefineCurrentGainStepInfo2, and the minimum is index 0.
            _gainInfo.MaxGain = 0xab;
            _gainInfo.MinGain = 0;
            return _gainInfo;
        }

        /// <summary>
        /// 创建一个自定义的CurrentGain, 根据Iref选择不同的步长
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
        {
            // Keys run from 0 to 254, while register values run from 1 to 255, one above the key.
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            info.TotalStep = 255;
            for (int i = 0; i < info.TotalStep; i++)
            {
                // Iref 110 gives 0.06 per step and any other value gives 0.08, scaled by 0.01. For
                // example, key 0 maps to 1 × 0.06 × 0.01 = 0.0006 and key 254 to 255 × 0.06 × 0.01
                // = 0.153, or 0.204 with 0.08.
                var step = Iref == 110 ? 0.06f : 0.08f;
                RegistorGainMapping map = new RegistorGainMapping() { RegistorValue = i + 1, CurrentGain = Convert.ToSingle((i + 1) * step * 0.01) };
                info.GainStepMapping.Add(i, map);
            }
            return info;
        }

        /// <summary>
        /// 客户修改增益补偿后，跳过计算增益
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo CreateDefineCurrentGainStepInfo2()
        {
            // Here the register value equals the key, 0 to 171, and the gain curve has two linear
            // pieces.
            CurrentGainStepInfo info = new CurrentGainStepInfo();
            info.TotalStep = 172;
            for (int i = 0; i < info.TotalStep; i++)
            {
                RegistorGainMapping map = new RegistorGainMapping();
                map.RegistorValue = i;
                // Low segment: 0.2205 plus 0.00525 per step, so i = 85 gives 0.2205 + 0.44625 =
                // 0.66675.
                if (i <= 85)
                {
                    map.CurrentGain = 0.2205f + i * 0.00525f;
                }
                else
                {
                    // High segment: (i − 43) × 0.0156, so i = 86 gives 43 × 0.0156 = 0.6708, just
                    // above the low segment's end, and i = 171 gives 128 × 0.0156 = 1.9968.
                    map.CurrentGain = (i + 84 - 127) * 0.0156f;
                }
                info.GainStepMapping.Add(i, map);
            }

            return info;
        }

        /// <summary>
        /// 读取计算出来的电流, 速度要快，所以这一步不会重新计算，在加载时计算出来
        /// </summary>
        /// <returns></returns>
        public CurrentGainStepInfo GetGainStepInfo()
        {
            return _currentGainStepInfo;
        }

        public DefaultGain GetDefaultGain()
        {
            // Each call builds a new DefaultGain, so a caller can change it without affecting
            // later calls.
            return new DefaultGain() { RLevel = 42, GLevel = 24, BLevel = 12 };
        }
        #endregion

        #region private Functions


        /// <summary>
        /// 当数据上传到模组点击设置按钮时,发生的其他属性操作
        /// </summary>
        private void OnUnSetConfig()
        {
            // With no accessor the method sends nothing and returns without a message.
            if (SendScanBoardParameters.Instance.Accessor == null) return;

            // Registers come from the currently selected chip of the shared receiver card
            // instance. The cast throws InvalidCastException if that chip is not a
            // ChipAbstract<Chip_ICND3069_ND_Capability>.
            var registers = ((ChipAbstract<Chip_ICND3069_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
            for (var i = 0; i < registers.Count; i++)
            {
                var registersTemp = registers[i].Registers;
                var specialGroup = ChipRegisterHelper.GetSpecialGroupBytes(registersTemp);
                // Group i goes to 0x37000400 + i × 0x2000, so group 0 goes to 0x37000400, group 1
                // to 0x37002400 and group 2 to 0x37004400.
                SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3 { ScanboardAddr = (uint)(0x37000400 + (i * 0x2000)), DataThree = specialGroup });//0x2000是广播地址增量
            }

            var commands = new[]
            {
                new byte[6]{ 0x90, 0x00,0x00, 0x1b, 0xFD, 0x00 },
                new byte[6]{ 0x92, 0x00,0x00, 0x1b, 0xFD, 0x00},
                new byte[6]{ 0x94, 0x00,0x00, 0x1b, 0xFD, 0x00},
                new byte[6]{ 0x10, 0x0F,0x20, 0x37, 0xFD, 0x00},
                new byte[6]{ 0x12, 0x0F,0x20, 0x37, 0xFD, 0x00},
                new byte[6]{ 0x14, 0x0F,0x20, 0x37, 0xFD, 0x00},

            };

            // Only the last byte of each command depends on EnableToRemoveBadPoints: 0x02 when set
            // and 0x00 when not. The first five bytes stay fixed.
            commands[0][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;
            commands[1][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;
            commands[2][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;
            commands[3][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;
            commands[4][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;
            commands[5][5] = EnableToRemoveBadPoints ? (byte)0x02 : (byte)0x00;

            foreach (var config in commands)
            {
                var result = SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3 { ScanboardAddr = 0x10000B5, DataThree = config });//广播地址

                // The first failed send shows the error splash for about one second and returns,
                // so the remaining commands and the final 0x20001A9 write are skipped.
                if (result != PackageResult.Success)
                {
                    Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
                    Splasher.Show(typeof(WaitWindow), false, null);
                    System.Threading.Thread.Sleep(1000);
                    Splasher.Close();
                    return;
                }


            }
            // Sent only after all six commands succeed: one byte, 0x55 when
            // EnableToRemoveBadPoints is set and 0x54 otherwise.
            SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
            {
                ScanboardAddr = 0x20001A9,
                DataThree = new[] { EnableToRemoveBadPoints ? (byte)0x55 : (byte)0x54 }
            });//广播地址
        }

        /// <summary>
        /// 恢复寄存器的默认值
        /// </summary>
        /// <param name="registers"></param>
        private void SetRegisterDefaultValue(List<Register> registers)
        {
            // A null or empty list is only logged, so nothing is restored and no message box
            // appears.
            if (registers == null || registers.Count == 0)
            {
                var msg = new MsgInfo();
                msg.Caption = "3069_ND芯片RegisterList为空";
                msg.Content = "Function = OnRestoreDefault";
                LogHelper.WriteLog(msg);
                return;
            }
            // The default receiver card is chosen from the first module's driver chip type, so
            // ModuleInfos needs at least one entry.
            var moduleChipType = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
            var receiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(moduleChipType));
            if (receiverCard == null)
            {
                var msg = new MsgInfo();
                msg.Caption = "3069_ND芯片未拿到默认接收卡对象";
                msg.Content = "Function = SetRegisterDefaultValue";
                LogHelper.WriteLog(msg);
                return;
            }
            // These reads must happen before the copy loop below overwrites the registers, because
            // they capture the fields that survive the restore. The highest index read is 38, so
            // the list needs at least 39 entries.
            var scanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            var k1RedValue = UIntOperation.GetBitsValue(registers[3].R, 4, 0);
            var k1GreenValue = UIntOperation.GetBitsValue(registers[2].R, 4, 0);
            var vscanAddr = UIntOperation.GetBitsValue(registers[5].R, 7, 0);
            var maxCscanValue = UIntOperation.GetBitsValue(registers[12].R, 7, 6);
            var minCscanValue = UIntOperation.GetBitsValue(registers[11].R, 7, 6);
            var asyValue = UIntOperation.GetBitsValue(registers[38].R, 0, 0);
            var innerSelValue = UIntOperation.GetBitsValue(registers[18].R, 7, 7);
            var vscanRedValue = UIntOperation.GetBitsValue(registers[5].V, 2, 0);
            var vscanHigherValue = UIntOperation.GetBitsValue(registers[5].V, 15, 6);
            var brightnessValue = UIntOperation.GetBitsValue(registers[0].V, 8, 2);
            var rgbMuxValue = UIntOperation.GetBitsValue(registers[6].V, 0, 0);

            var defaultRegisters = receiverCard.ConstData.ChipRegisterGroups;
            // Only indexes present in both collections are copied. For example, 40 registers
            // against 38 defaults copy 0 to 37 and leave 38 and 39 as they were.
            var count = Math.Min(registers.Count, defaultRegisters.Length);
            for (var i = 0; i < count; i++)
            {
                // The register's V takes the default's VRed value.
                registers[i].R = (defaultRegisters[i].Red);
                registers[i].G = (defaultRegisters[i].Green);
                registers[i].B = (defaultRegisters[i].Blue);
                registers[i].V = (defaultRegisters[i].VRed);
            }
            // The field in register 0, bits 5..0, gets the cabinet's scan type minus one, with
            // RGBType.All. For example, scan type 16 writes 15.
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 0, 5, 0, (byte)(scanType - 1));
            // The fields read from R are written back with RGBType.All at the same bit ranges they
            // were read from.
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 3, 4, 0, (byte)k1RedValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 2, 4, 0, (byte)k1GreenValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 5, 7, 0, (byte)vscanAddr);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 12, 7, 6, (byte)maxCscanValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 11, 7, 6, (byte)minCscanValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 38, 0, 0, (byte)asyValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.All, 18, 7, 7, (byte)innerSelValue);
            // The page's own settings go back to the V channel they were read from.
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, 5, 2, 0, (byte)vscanRedValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, 5, 15, 6, vscanHigherValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, 0, 8, 2, (byte)brightnessValue);
            WriteRegisterHelper.WriteRegister(registers, RGBType.V, 6, 0, 0, (byte)rgbMuxValue);

            // Refreshes RegisterList and the bound properties from the restored registers before
            // the success message is shown.
            SetAllRegisterToNormalMode(registers);
            NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Query);
        }


        #endregion
    }
}
