using ChipCommon.Enums;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Object;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs
{
    /// <summary>
    /// The dialog that adds, edits or copies a chip's frame-rate preset: a fixed rate, or a range
    /// when IsRange. OK applies it to the chip (AddItem, EditItem or CopyItem) and reports it
    /// through ReturnResult.
    /// </summary>
    public abstract class AddFrequencyWindow : Window, IAddFrequencyResult
    {
        private readonly TextBox _min = new TextBox();
        private readonly TextBox _max = new TextBox();
        private readonly FrequencyEnum _frequencyEnum;
        private readonly IChipCommon _chip;

        protected AddFrequencyWindow(FrequencyEnum frequencyEnum, IChipCommon chip, bool isRange)
        {
            _frequencyEnum = frequencyEnum;
            _chip = chip;
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (s, e) => Apply(isRange);
            var panel = new StackPanel();
            panel.Children.Add(_min);
            if (isRange)
            {
                panel.Children.Add(_max);
            }
            panel.Children.Add(ok);
            this.Content = panel;
            this.SizeToContent = SizeToContent.WidthAndHeight;
        }

        public Action<bool, AddFrequencyModel> ReturnResult { get; set; }

        private void Apply(bool isRange)
        {
            // Both texts are parsed with the invariant culture, so "59.94" is read the same in any
            // locale. A decimal comma fails to parse; that reports (false, null) and leaves the
            // window open.
            if (!float.TryParse(_min.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out float min)
                || (isRange && !float.TryParse(_max.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
            {
                ReturnResult?.Invoke(false, null);
                return;
            }
            // FixedValue and both range ends start at min, so a fixed preset is a range of one
            // value.
            var model = new AddFrequencyModel { FrequencyType = FrequencyTypeEnum.Fixed, FixedValue = min, RangeValueMin = min, RangeValueMax = min };
            if (isRange)
            {
                // This Parse cannot throw, because the maximum already passed TryParse above. For
                // a range, FixedValue takes the maximum: 50 to 60 gives FixedValue 60.
                model.RangeValueMax = float.Parse(_max.Text, CultureInfo.InvariantCulture);
                model.FixedValue = model.RangeValueMax;
            }
            // Any FrequencyEnum other than Add, Edit or Copy leaves the chip unchanged but still
            // reports success and closes.
            switch (_frequencyEnum)
            {
                case FrequencyEnum.Add:
                    _chip.AddItem(model);
                    break;
                case FrequencyEnum.Edit:
                    _chip.EditItem(model);
                    break;
                case FrequencyEnum.Copy:
                    _chip.CopyItem(model);
                    break;
            }
            // The chip has already taken the model when ReturnResult runs.
            ReturnResult?.Invoke(true, model);
            this.Close();
        }
    }
}
