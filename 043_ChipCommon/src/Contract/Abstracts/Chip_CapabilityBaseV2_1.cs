using ChipCommon.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The capability base of the frame-rate 2.1 pages: a DCLK clock chosen from a list, and
    /// controls coloured and enabled by the page.
    /// </summary>
    public abstract class Chip_CapabilityBaseV2_1 : Chip_CapabilityBase
    {
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<int> _dclkPhase_ItemSourse = new ObservableCollection<int>();
        private int _dclkPhase;
        private int _refreshRate;
        private decimal _brightEfficiency;

        /// <summary>
        /// The DCLK clock chosen: its register value (Key) and its frequency (Value).
        /// </summary>
        public virtual KeyAndValue DclkClock { get; set; }

        /// <summary>
        /// The DCLK clocks offered: Key is the DCLK unit cycle (a divider of 125 MHz), Value the
        /// clock in MHz as text ("12.50").
        /// </summary>
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// The DCLK phases offered: 0 to the DCLK unit cycle less one.
        /// </summary>
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get { return _dclkPhase_ItemSourse; }
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        public virtual int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                if (_receiverCard != null)
                {
                    _receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)value;
                }
            }
        }

        /// <summary>
        /// The refresh rate (Hz): the card's refreshes per frame times the frame rate.
        /// </summary>
        public virtual int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// The brightness efficiency in percent.
        /// </summary>
        public virtual decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                _brightEfficiency = value;
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// Offers the DCLK clocks 125 MHz / 64 to 125 MHz / 4 (1.95 to 31.25 MHz), slowest first,
        /// one entry a frequency shown, and chooses the card's one (the lists built after it, PMN
        /// ratios and phases, follow the clock chosen).
        /// </summary>
        public virtual void InitDclkItemList()
        {
            var items = new List<KeyAndValue>();
            for (int cycle = 64; cycle >= 4; cycle--)
            {
                string freq = (125f / cycle).ToString("f2");
                if (items.All(x => (string)x.Value != freq))
                {
                    items.Add(new KeyAndValue { Key = cycle, Value = freq, DispalyName = freq + " MHz" });
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(items);
            SelectCardDclkClock();
        }

        /// <summary>
        /// Offers the phases of the card's DCLK unit cycle and keeps the card's phase, at most the
        /// last one.
        /// </summary>
        public virtual void InitDclkPhaseItemList()
        {
            if (_receiverCard == null)
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            DclkPhase_ItemSourse = new ObservableCollection<int>(Enumerable.Range(0, (int)capability.DclkUnitCycle));
            if (DclkPhase_ItemSourse.Count > 0)
            {
                DclkPhase = (int)System.Math.Min(capability.DclkPhase, (uint)DclkPhase_ItemSourse.Last());
            }
        }

        /// <summary>
        /// Writes the chosen DCLK clock to the card (its DCLK unit cycle).
        /// </summary>
        protected void SaveDclkFreq()
        {
            if (_receiverCard != null && DclkClock != null)
            {
                _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            }
        }

        public static bool IsItemSourceNullOrEmpty<TItem>(ObservableCollection<TItem> itemSource)
        {
            return itemSource == null || itemSource.Count == 0;
        }

        public override void SaveUIParamToReceiverCard()
        {
            SaveDclkFreq();
        }

        /// <summary>
        /// Shows the card's DCLK clock.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
            {
                InitDclkItemList();
                return;
            }
            SelectCardDclkClock();
        }

        /// <summary>
        /// Chooses the list's entry of the card's DCLK unit cycle; a cycle not offered leaves the
        /// choice as it is.
        /// </summary>
        private void SelectCardDclkClock()
        {
            uint? cycle = _receiverCard?.ConstData.CapabilityParam.DclkUnitCycle;
            var clock = DclkClock_ItemSourse.FirstOrDefault(x => x.Key == cycle);
            if (clock != null)
            {
                DclkClock = clock;
            }
        }

        public virtual void SetControlEnable()
        {
        }

        public virtual void SetControlRed()
        {
        }

        public virtual void UpdateLanguage()
        {
        }
    }
}
