/*
 * Bindable row for one frequency entry, which is either a fixed value or a min–max range depending
 * on FrequencyType, plus an import result shown as a status image. ShowText rebuilds its text from
 * the numeric fields on every read, so its setter mainly serves to raise a change notice. Changing
 * Isimport notifies bindings of State rather than of Isimport itself. State is excluded from JSON
 * because it only builds bitmap objects from the import flag.
 */
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object;
using Newtonsoft.Json;
using System.Windows.Media.Imaging;
using System;

namespace ChipCommon.Model
{
    [Serializable]
    public class AddFrequencyModel : ViewModelBase
    {
        public enum AddFrequencyItemState
        {
            Waiting,
            Valid_Success,
            Valid_Fail,
        }
        public FrequencyTypeEnum FrequencyType { get; set; }
        public float FixedValue { get; set; }
        float _rangeValueMin;
        public float RangeValueMin
        {
            get
            {
                return _rangeValueMin;
            }
            set
            {
                _rangeValueMin = value;
                this.RaisePropertyChanged("RangeValueMin");
            }
        }
        public float RangeValueMax { get; set; }
        string showText;
        public string ShowText
        {
            get
            {
                // FFCChip entries show the single fixed value, and every other type shows the
                // range, e.g. min 1.5 and max 3.456 give "1.50-3.46 Hz".
                if (this.FrequencyType == FrequencyTypeEnum.FFCChip)
                {
                    showText = Math.Round((double)FixedValue, 2).ToString("F2") + " Hz";
                }
                else
                {
                    showText =  Math.Round((double)RangeValueMin, 2).ToString("F2")+ "-" + Math.Round((double)RangeValueMax, 2).ToString("F2") + " Hz";
                }
                return showText;
            }
            set
            {
                // The stored text is overwritten by the getter on the next read.
                showText = value;
                this.RaisePropertyChanged("ShowText");
            }
        }
        Nullable<bool> isimport = false;
        public Nullable<bool> Isimport
        {
            get
            {
                return isimport;
            }
            set
            {
                isimport = value;
                this.RaisePropertyChanged("State");
            }
        }
        [JsonIgnore]
        public BitmapImage State
        {
            get
            {
                // null means not yet validated (warning icon), true means success and false means
                // failure; each read creates a new BitmapImage.
                if (!isimport.HasValue)
                    return new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_warning.png", UriKind.Relative));
                else
                {
                    return isimport.Value
                               ? new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_success.png", UriKind.Relative))
                               : new BitmapImage(new Uri("/Nova.PDLayer.Core;component/Resources/img_fail.png", UriKind.Relative));
                }
            }
        }
        public override string ToString()
        {
            return ShowText.ToString();
        }
    }
}
