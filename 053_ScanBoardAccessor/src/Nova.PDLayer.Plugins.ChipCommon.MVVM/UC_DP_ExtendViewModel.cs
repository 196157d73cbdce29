using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    /// <summary>
    /// The extended register page of the DP driver chips: its registers (RegisterList, the
    /// preset's), the failed-LED elimination switch (register 10 bit 1 of every channel) and the
    /// bad-point command (SendBadPointICparam). It stands with SendScanBoardParameters, through
    /// which it sends, in the assembly every chip plug-in references.
    /// </summary>
    public class UC_DP_ExtendViewModel : ViewModelBase, IUCPropertyNotify
    {
        private bool _failureLEDEliminationEn;

        private RelayCommand _checkSettingConfig;

        /// <summary>
        /// The packets a send gathers before it sends them.
        /// </summary>
        protected List<IPackage> listPackage;

        [JsonIgnore]
        public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        public List<Register> RegisterList { get; private set; }

        /// <summary>
        /// 失效亮点消隐使能
        /// </summary>
        public bool FailureLEDEliminationEn
        {
            get { return _failureLEDEliminationEn; }
            set
            {
                if (value == _failureLEDEliminationEn)
                {
                    return;
                }
                _failureLEDEliminationEn = value;
                UCPropertyNotify?.Invoke(new List<UCPropertyNotifyModel> { new UCPropertyNotifyModel(10, RGBType.All, 1, 1, value ? 1 : 0) });
                RaisePropertyChanged(nameof(FailureLEDEliminationEn));
            }
        }

        /// <summary>
        /// Sends the bad-point settings to the cards.
        /// </summary>
        public RelayCommand CheckSettingConfig => _checkSettingConfig ?? (_checkSettingConfig = new RelayCommand(SendBadPointICparam));

        /// <summary>
        /// Sends the page's registers to the cards, packed for every chip of the card in use.
        /// </summary>
        public virtual void SendBadPointICparam()
        {
            if (SendScanBoardParameters.Instance.Accessor == null)
            {
                return;
            }
            if (listPackage == null)
            {
                listPackage = new List<IPackage>();
            }
            List<object> chipModelList = CommonConstValue.Instance.ReceiverCardInstance.ChipList;
            foreach (IChipCommon chip in chipModelList)
            {
                ChipRegisterHelper.GetSpecialNormalGroupPackages2_1(RegisterList, chip, listPackage);
            }
            foreach (IPackage package in listPackage)
            {
                SendScanBoardParameters.Instance.Accessor.SendData(package, true, (List<AbstractEquipment>)null, false);
            }
            listPackage.Clear();
        }

        /// <summary>
        /// Shows a register's value (Index is 1-based).
        /// </summary>
        public void SetUCPropertyValue(Register register)
        {
            if (register?.Index - 1 == 10)
            {
                _failureLEDEliminationEn = UIntOperation.GetBitsValue(register.R, 1, 1) == 1;
                RaisePropertyChanged(nameof(FailureLEDEliminationEn));
            }
        }

        /// <summary>
        /// Takes the preset's registers and shows them.
        /// </summary>
        public void SetAllRegisterToNormalMode(List<Register> registers)
        {
            RegisterList = registers;
            registers?.ForEach(SetUCPropertyValue);
        }

        public void UpdateDataFromRecvcard()
        {
        }

        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
        }
    }
}
