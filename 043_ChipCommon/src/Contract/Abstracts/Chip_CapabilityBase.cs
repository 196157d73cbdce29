using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a chip's capability (timing page) for one frame-rate preset: it holds the
    /// preset's registers and frame rate and computes the card's timing from them. A plug-in
    /// overrides UpdateCapability and the page's own transfers.
    /// </summary>
    public abstract class Chip_CapabilityBase : ViewModelBase, ICapabilityBase
    {
        /// <summary>
        /// The receiving card the page edits.
        /// </summary>
        [JsonIgnore]
        protected ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// The preset's registers.
        /// </summary>
        [JsonIgnore]
        public List<Register> Registers { get; set; }

        /// <summary>
        /// The preset's frame rate.
        /// </summary>
        [JsonIgnore]
        public AddFrequencyModel FrequencyModel { get; set; }

        public bool CtrEndPointVisibility { get; set; }

        public bool RowChangPointVisibility { get; set; }

        public bool RowBlankingTimeVisibility { get; set; }

        public virtual int BlankTime { get; set; }

        public virtual int RowChangPointEndLabCbb { get; set; }

        public virtual int RowCtrlEndCbb { get; set; }

        public virtual int BalnkStartTimecbb { get; set; }

        /// <summary>
        /// The row blanking time, the control end point and the row change point (DCLK units) of a scan line.
        /// </summary>
        public virtual int RowBlankingTime { get; set; }

        public virtual int CtrEndPoint { get; set; }

        public virtual int RowChangPoint { get; set; }

        /// <summary>
        /// Save the row blanking time, the control end point and the row change point to the card.
        /// </summary>
        protected void SaveRowBlankingTime()
        {
            if (_receiverCard != null)
            {
                _receiverCard.ConstData.CapabilityParam.BlankUintNumPerScan = (uint)RowBlankingTime;
            }
        }

        protected void SaveCtrEndPoint()
        {
            if (_receiverCard != null)
            {
                _receiverCard.ConstData.CapabilityParam.CtrlEndPoint = (uint)CtrEndPoint;
            }
        }

        protected void SaveRowChangPoint()
        {
            if (_receiverCard != null)
            {
                _receiverCard.ConstData.CapabilityParam.RowChangePoint = (uint)RowChangPoint;
            }
        }

        /// <summary>
        /// Takes the preset's registers and frame rate and computes its capability.
        /// </summary>
        public virtual void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            this.Registers = regs;
            this.FrequencyModel = frequencyModel;
            UpdateCapability();
        }

        public virtual AddFrequencyModel GetFrequencyModel()
        {
            return FrequencyModel;
        }

        public virtual void UpdateCapability(float vsfreq = -1.0f)
        {
        }

        /// <summary>
        /// Recomputes the capability when a register of the preset changed.
        /// </summary>
        public virtual void RegisterUpdateCapability(float vsfreq = -1.0f)
        {
            UpdateCapability(vsfreq);
        }

        public virtual void SaveUIParamToReceiverCard()
        {
        }

        public virtual void UpdateReceiverCardToUIParam()
        {
        }

        public virtual void UpdateDecodeParamRange()
        {
        }

        public virtual void UpdateDecodeRamTable()
        {
        }

        public virtual void SetControlStatus()
        {
        }

        public virtual void SetParamStatus()
        {
        }

        /// <summary>
        /// Writes the module's scan count less one into bits startBit..endBit of register index, in
        /// the preset's registers and in the card's.
        /// </summary>
        public virtual void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (_receiverCard == null || registers == null || registers.Count <= index)
            {
                return;
            }
            uint scanCount = (uint)(_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1);
            WriteRegisterHelper.SaveRegister(_receiverCard, registers, RGBType.All, index, startBit, endBit, scanCount);
        }

        /// <summary>
        /// The 8-byte head of a preset's cbb block: the frame rate's whole part (low byte at 0, high
        /// byte at 4), its hundredths at 1 and the marker 0x55 0xAA at 2 and 3. 60.5 Hz gives
        /// 3C 32 55 AA 00 00 00 00.
        /// </summary>
        public virtual byte[] CbbHeadToArray(float fre)
        {
            var array = new byte[8];
            int whole = (int)Math.Truncate(fre);
            int hundredths = (int)(Math.Round(fre - Math.Truncate(fre), 2) * 100);
            array[0] = (byte)whole;
            array[1] = (byte)hundredths;
            array[2] = 0x55;
            array[3] = 0xaa;
            array[4] = (byte)(whole >> 8);
            return array;
        }

        /// <summary>
        /// The head of this preset's frequency table: the cbb head of its frame rate in 16 bytes.
        /// </summary>
        public virtual byte[] HeadToArray(int index)
        {
            var array = new byte[16];
            Array.Copy(CbbHeadToArray(FrequencyModel?.FixedValue ?? 0), array, 8);
            return array;
        }

        public virtual byte[] CbbHeadToArrayOf3_1(int index)
        {
            return HeadToArray(index);
        }

        /// <summary>
        /// Copies the preset's registers into the card's chip registers, for the calculation that
        /// reads them there.
        /// </summary>
        public void SyncRegisterData()
        {
            if (_receiverCard != null)
            {
                CopyRegisters(Registers, _receiverCard.ConstData);
            }
        }

        /// <summary>
        /// Copies the preset's registers into the given card data.
        /// </summary>
        public void SyncRegisterDataToReceiverCard(ReceiverCardConstData constData, int index)
        {
            CopyRegisters(Registers, constData);
        }

        /// <summary>
        /// Copies registers into a card's chip register groups (R, G, B, V), as far as both go.
        /// </summary>
        internal static void CopyRegisters(List<Register> registers, ReceiverCardConstData constData)
        {
            var groups = constData?.ChipRegisterGroups;
            if (registers == null || groups == null)
            {
                return;
            }
            for (int i = 0; i < registers.Count && i < groups.Length; i++)
            {
                groups[i].Red = registers[i].R;
                groups[i].Green = registers[i].G;
                groups[i].Blue = registers[i].B;
                groups[i].VRed = registers[i].V;
            }
        }

        /// <summary>
        /// Tells the pages that a parameter of this preset has been changed: the parameter goes out
        /// under the token (Messenger.Default) to whoever follows that change.
        /// </summary>
        protected void CapParamChangeComplete(ReceiverParamEnum paramEnum, MessengerToken token = MessengerToken.Default)
        {
            Messenger.Default.Send(paramEnum, token);
        }

        public virtual void ClearReference()
        {
            Registers = null;
            FrequencyModel = null;
        }
    }
}
