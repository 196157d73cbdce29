/*
 * A user control that edits four threshold values through four value boxes: minimum fault, minimum
 * alarm, maximum alarm and maximum fault. Each box's allowed range is bounded by the neighbouring
 * threshold properties. Dependency properties hold the unit, the point length, the outer limits
 * and the four thresholds, and the Set methods copy them onto the boxes. The constructor pushes
 * these values once; the Loaded handler pushes them again, applies the stored verify mode and
 * clears the error flag on any box whose value lies within its bounds.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Common.Controls;
using Common.Public.Enums;
using System.Windows;

namespace Common.Controls
{
    public partial class NovaFiveLevelThreshold : UserControl
    {
        public NovaFiveLevelThreshold()
        {
            InitializeComponent();
            // These calls run right after InitializeComponent, so the named boxes already exist.
            // At this point the properties still hold their defaults, because attributes and
            // bindings on the control are applied after construction, which is why Loaded repeats
            // these calls.
            SetUnitValue(Unit);
            SetPointLengthValue(PointLength);
            SetEachMinAndMaxValues();
        }
        #region Attributes

        /// <summary>
        /// The outer ceiling for the max fault field.
        /// </summary>
        public static readonly DependencyProperty MaxDefaultFaultValueProperty = DependencyProperty.Register("MaxDefaultFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)int.MaxValue));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MaxDefaultFaultValue
        {
            get { return (Decimal)GetValue(MaxDefaultFaultValueProperty); }
            set { SetValue(MaxDefaultFaultValueProperty, value); }
        }

        /// <summary>
        /// This is the lower counterpart of MaxDefaultFaultValue: the floor for the minimum fault
        /// box, defaulting to int.MinValue as a decimal.
        /// </summary>
        public static readonly DependencyProperty MinDefaultFaultValueProperty = DependencyProperty.Register("MinDefaultFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)int.MinValue));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MinDefaultFaultValue
        {
            get { return (Decimal)GetValue(MinDefaultFaultValueProperty); }
            set { SetValue(MinDefaultFaultValueProperty, value); }
        }

        /// <summary>
        /// The defaults form the ordered chain -30, -20, 60, 80 for min fault, min alarm, max alarm
        /// and max fault.
        /// </summary>
        public static readonly DependencyProperty MinFaultValueProperty = DependencyProperty.Register("MinFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)-30));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MinFaultValue
        {
            get { return (decimal)GetValue(MinFaultValueProperty); }
            set { SetValue(MinFaultValueProperty, value); }
        }

        public static readonly DependencyProperty MinAlarmValueProperty = DependencyProperty.Register("MinAlarmValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)-20));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MinAlarmValue
        {
            get { return (decimal)GetValue(MinAlarmValueProperty); }
            set { SetValue(MinAlarmValueProperty, value); }
        }

        public static readonly DependencyProperty MaxAlarmValueProperty = DependencyProperty.Register("MaxAlarmValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)60));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MaxAlarmValue
        {
            get { return (decimal)GetValue(MaxAlarmValueProperty); }
            set { SetValue(MaxAlarmValueProperty, value); }
        }

        public static readonly DependencyProperty MaxFaultValueProperty = DependencyProperty.Register("MaxFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold), new PropertyMetadata((decimal)80));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MaxFaultValue
        {
            get { return (decimal)GetValue(MaxFaultValueProperty); }
            set { SetValue(MaxFaultValueProperty, value); }
        }

        /// <summary>
        /// PointLength defaults to 0 and, unlike the threshold properties above, forwards every
        /// change to the boxes through its callback.
        /// </summary>
        public static readonly DependencyProperty PointLengthProperty = DependencyProperty.Register("PointLength", typeof(int), typeof(NovaFiveLevelThreshold), new PropertyMetadata(0, new PropertyChangedCallback(PointLengthValueChanged)));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public int PointLength
        {
            get { return (int)GetValue(PointLengthProperty); }
            set { SetValue(PointLengthProperty, value); }
        }
        private static void PointLengthValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NovaFiveLevelThreshold src = sender as NovaFiveLevelThreshold;
            if (src == null)
                return;
            // NewValue is the int itself, so its text always parses back to the same number; null
            // falls back to 0.
            src.SetPointLengthValue(Int32.Parse(e.NewValue?.ToString() ?? "0"));
        }
        /// <summary>
        /// No default value is given, so Unit starts as null. The constructor therefore passes null
        /// to SetUnitValue, while the change callback substitutes an empty string.
        /// </summary>
        public static readonly DependencyProperty UnitProperty =
           DependencyProperty.Register("Unit", typeof(string), typeof(NovaFiveLevelThreshold), new PropertyMetadata(UnitValueChanged));
        [Bindable(true)]
        [Category("NovaAttributes")]
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }
        private static void UnitValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NovaFiveLevelThreshold src = sender as NovaFiveLevelThreshold;
            if (src == null)
                return;
            src.SetUnitValue(e.NewValue?.ToString() ?? string.Empty);
        }

        public void SetUnitValue(string newValue)
        {
            TxtMinFault.Unit = newValue;
            TxtMaxFault.Unit = newValue;
            TxtMinAlarm.Unit = newValue;
            TxtMaxAlarm.Unit = newValue;
        }
        public void SetPointLengthValue(int newValue)
        {
            TxtMinFault.PointLength = newValue;
            TxtMaxFault.PointLength = newValue;
            TxtMinAlarm.PointLength = newValue;
            TxtMaxAlarm.PointLength = newValue;
        }

        /// <summary>
        /// Each box's range comes from the threshold properties on either side of it, not from the
        /// other boxes' live values. With the defaults, the ranges are: min fault [int.MinValue,
        /// -20], min alarm [-30, 60], max alarm [-20, 80], max fault [60, int.MaxValue]. These
        /// properties have no change callbacks, so the bounds are copied only here, when called
        /// from the constructor and from Loaded.
        /// </summary>
        public void SetEachMinAndMaxValues()
        {
            TxtMaxFault.MaxValue = MaxDefaultFaultValue;
            TxtMinFault.MinValue = MinDefaultFaultValue;
            TxtMinFault.MaxValue = MinAlarmValue;
            TxtMinAlarm.MinValue = MinFaultValue;
            TxtMinAlarm.MaxValue = MaxAlarmValue;
            TxtMaxAlarm.MinValue = MinAlarmValue;
            TxtMaxAlarm.MaxValue = MaxFaultValue;
            TxtMaxFault.MinValue = MaxAlarmValue;
        }
        #endregion

        #region VerifyProperty
        private VerifyModeEnum _verifyMode = VerifyModeEnum.SupportNegativeNumbers;
        /// <summary>
        /// Without force, the mode is only remembered and reaches the boxes when Loaded runs, so a
        /// call made after Loaded needs force to take effect.
        /// </summary>
        public void SetVerifyMode(VerifyModeEnum verifyMode, bool force = false)
        {
            _verifyMode = verifyMode;
            if (force)
            {
                SetVerifyModeCore(_verifyMode);
            }
        }

        private void SetVerifyModeCore(VerifyModeEnum verifyMode)
        {
            TxtMinFault.VerifyMode = verifyMode;
            TxtMinAlarm.VerifyMode = verifyMode;
            TxtMaxAlarm.VerifyMode = verifyMode;
            TxtMaxFault.VerifyMode = verifyMode;
        }
        #endregion

        /// <summary>
        /// This handler repeats the constructor's pushes so that values set by attributes or
        /// bindings after construction reach the boxes.
        /// </summary>
        private void Nova5Threshold_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetUnitValue(this.Unit);
            this.SetPointLengthValue(this.PointLength);
            this.SetEachMinAndMaxValues();
            this.SetVerifyModeCore(this._verifyMode);

            // The bounds are inclusive: a box inside its range has IsError cleared, while a box
            // outside it keeps whatever IsError it already had, since nothing here sets the flag
            // to true. With the default ranges, for example, a max fault value of 60 passes and 59
            // does not.
            if (TxtMaxFault.MinValue <= TxtMaxFault.Value && TxtMaxFault.Value <= TxtMaxFault.MaxValue)
            {
                TxtMaxFault.IsError = false;
            }
            if (TxtMaxAlarm.MinValue <= TxtMaxAlarm.Value && TxtMaxAlarm.Value <= TxtMaxAlarm.MaxValue)
            {
                TxtMaxAlarm.IsError = false;
            }
            if (TxtMinAlarm.MinValue <= TxtMinAlarm.Value && TxtMinAlarm.Value <= TxtMinAlarm.MaxValue)
            {
                TxtMinAlarm.IsError = false;
            }
            if (TxtMinFault.MinValue <= TxtMinFault.Value && TxtMinFault.Value <= TxtMinFault.MaxValue)
            {
                TxtMinFault.IsError = false;
            }
        }
    }
}
