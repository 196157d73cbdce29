using ChipCommon;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Newtonsoft.Json.Linq;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using System.Linq;
using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon
{
    /// <summary>
    /// The chip page ChipCommon opens for a chip name: Init takes the card's saved chip of the
    /// selected mode (restored from its JSON when needed) or creates the chip anew, makes it the
    /// chip in use, keeps it in the card's chip list and shows its frequency page.
    /// </summary>
    public class UC_FrequencyCommon : UserControl, IChipUserControl
    {
        /// <summary>
        /// The chip shown.
        /// </summary>
        public IChipCommon Chip { get; private set; }

        public bool Init(string chipName, TransferState transferState)
        {
            return Init(chipName, null, transferState);
        }

        public bool Init(string chipName, string codeChipName, TransferState transferState, ChipLibVersion chipversion)
        {
            return Init(chipName, codeChipName, transferState);
        }

        public bool Init(string chipName, string codeChipName, TransferState transferState)
        {
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            object saved = card.ChipList?.ElementAtOrDefault(card.SelectChipModelIndex);
            IChipCommon chip = saved as IChipCommon;
            if (chip == null && saved is JObject json)
            {
                chip = ChipFactoryHelper.GetChipByJson(json.ToString(), chipName, codeChipName, false);
            }
            if (chip == null)
            {
                FreVerionEnum version = card.FreqVersion ?? FreVerionEnum.NotActive;
                chip = ChipFactoryHelper.GetChip(chipName, version);
            }
            if (chip == null)
            {
                return false;
            }

            ConstValue.NowSelectChipCommon = chip;
            chip.InitParam(transferState);
            chip.AfterInitParam();
            Keep(card, chip);
            this.Chip = chip;
            if (chip.MainWindow != null)
            {
                chip.MainWindow.DataContext = chip;
                ExpandHelper.FrequencyPage = chip.MainWindow as IGetFrequencyControl;
            }
            this.Content = chip.MainWindow;
            return true;
        }

        /// <summary>
        /// Keeps the chip shown in the card's chip list.
        /// </summary>
        public bool Save()
        {
            if (Chip == null)
            {
                return false;
            }
            Keep(CommonConstValue.Instance.ReceiverCardInstance, Chip);
            return true;
        }

        /// <summary>
        /// Sending is the accessor's (053), which takes the chip's packets from the card's chip
        /// list; the page itself sends nothing.
        /// </summary>
        public bool Send()
        {
            return false;
        }

        public bool RefreshData()
        {
            return Reinit(TransferState.Refresh);
        }

        public bool DataSync()
        {
            return Reinit(SyncState);
        }

        /// <summary>
        /// The state DataSync reinitialises the chip in.
        /// </summary>
        protected virtual TransferState SyncState => TransferState.DataSync;

        public GainValue GetGainValue()
        {
            GainInfo gain = GainPanel()?.GetGainInfo();
            return gain == null ? null : new GainValue { GainR = gain.RGain, GainG = gain.GGain, GainB = gain.BGain };
        }

        public void SetGainValue(GainValue gainValue)
        {
            GainPanel()?.SetGainInfo(new GainInfo { RGain = gainValue.GainR, GGain = gainValue.GainG, BGain = gainValue.GainB });
        }

        private IChipCurrentGain GainPanel()
        {
            return Chip?.Register.ElementAtOrDefault(Chip.SelectIndex)?.UC_Resister?.DataContext as IChipCurrentGain;
        }

        private bool Reinit(TransferState state)
        {
            if (Chip == null)
            {
                return false;
            }
            Chip.InitParam(state);
            Chip.AfterInitParam();
            return true;
        }

        private static void Keep(ReceiverCard card, IChipCommon chip)
        {
            if (card.ChipList == null)
            {
                card.ChipList = new System.Collections.Generic.List<object>();
            }
            while (card.ChipList.Count <= card.SelectChipModelIndex)
            {
                card.ChipList.Add(null);
            }
            card.ChipList[card.SelectChipModelIndex] = chip;
        }
    }
}
