/*
 * User control that edits a lower and an upper threshold in two inner boxes, TxtMinAlarm and
 * TxtMaxAlarm. The four bound properties decide each box's value and allowed range through
 * SetEachMinAndMaxValues. That method runs in the constructor and again on Loaded; no property
 * callback calls it. Unit and PointLength reach both boxes through change callbacks. The verify
 * mode is stored in a field and reaches the boxes only on Loaded or when SetVerifyMode is forced.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Public.Enums;

namespace Common.Controls
{
	public partial class NovaThreeLevelThresheld : UserControl
	{
		/// <summary>
		/// 上限最大默认值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MaxDefaultFaultValue
		{
			get { return (decimal)GetValue(MaxDefaultFaultValueProperty); }
			set { SetValue(MaxDefaultFaultValueProperty, value); }
		}
		/// <summary>
		/// The default is int.MaxValue cast to decimal, so an unset upper bound is effectively
		/// unlimited.
		/// </summary>
		public static readonly DependencyProperty MaxDefaultFaultValueProperty = DependencyProperty.Register(nameof(MaxDefaultFaultValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MaxValue));

		/// <summary>
		/// 下限最小默认值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MinDefaultFaultValue
		{
			get { return (decimal)GetValue(MinDefaultFaultValueProperty); }
			set { SetValue(MinDefaultFaultValueProperty, value); }
		}
		public static readonly DependencyProperty MinDefaultFaultValueProperty = DependencyProperty.Register(nameof(MinDefaultFaultValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MinValue));
		
		/// <summary>
		/// 最小上限值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MinFaultValue
		{
			get { return (decimal)GetValue(MinFaultValueProperty); }
			set { SetValue(MinFaultValueProperty, value); }
		}
		/// <summary>
		/// Becomes the lowest value allowed in the lower-threshold box.
		/// </summary>
		public static readonly DependencyProperty MinFaultValueProperty = DependencyProperty.Register(nameof(MinFaultValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MinValue));

		/// <summary>
		/// 最大上限值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MaxFaultValue
		{
			get { return (decimal)GetValue(MaxFaultValueProperty); }
			set { SetValue(MaxFaultValueProperty, value); }
		}
		/// <summary>
		/// Becomes the highest value allowed in the upper-threshold box.
		/// </summary>
		public static readonly DependencyProperty MaxFaultValueProperty = DependencyProperty.Register(nameof(MaxFaultValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MaxValue));

		/// <summary>
		/// 最小下限值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MinAlarmValue
		{
			get { return (decimal)GetValue(MinAlarmValueProperty); }
			set { SetValue(MinAlarmValueProperty, value); }
		}
		/// <summary>
		/// This is the lower box's value and also the upper box's minimum, so the upper threshold
		/// cannot go below it.
		/// </summary>
		public static readonly DependencyProperty MinAlarmValueProperty = DependencyProperty.Register(nameof(MinAlarmValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MinValue));


		/// <summary>
		/// 最大下限值
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public decimal MaxAlarmValue
		{
			get { return (decimal)GetValue(MaxAlarmValueProperty); }
			set { SetValue(MaxAlarmValueProperty, value); }
		}
		/// <summary>
		/// This is the upper box's value and also the lower box's maximum, which keeps the lower
		/// threshold no higher than the upper one.
		/// </summary>
		public static readonly DependencyProperty MaxAlarmValueProperty = DependencyProperty.Register(nameof(MaxAlarmValue), typeof(decimal), typeof(NovaThreeLevelThresheld), new PropertyMetadata((decimal)int.MaxValue));


		/// <summary>
		/// 小数位
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public int PointLength
		{
			get { return (int)GetValue(PointLengthProperty); }
			set { SetValue(PointLengthProperty, value); }
		}
		/// <summary>
		/// The callback forwards changes to both boxes. The value also sets the number of digits in
		/// the "F" format used for the boxes' text.
		/// </summary>
		public static readonly DependencyProperty PointLengthProperty = DependencyProperty.Register(nameof(PointLength), typeof(int), typeof(NovaThreeLevelThresheld), new PropertyMetadata(0, PointLengthValueChanged));

		/// <summary>
		/// 单位
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public string Unit
		{
			get { return (string)GetValue(UnitProperty); }
			set { SetValue(UnitProperty, value); }
		}
		/// <summary>
		/// The callback copies the unit string to both boxes.
		/// </summary>
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit), typeof(string), typeof(NovaThreeLevelThresheld), new PropertyMetadata(string.Empty, UnitValueChanged));

		/// <summary>
		/// 阈值字体[正常|黄色|红色]
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public string ThresholdFont
		{
			get { return (string)GetValue(ThresholdFontProperty); }
			set { SetValue(ThresholdFontProperty, value); }
		}
		public static readonly DependencyProperty ThresholdFontProperty = DependencyProperty.Register(nameof(ThresholdFont), typeof(string), typeof(NovaThreeLevelThresheld));

		/// <summary>
		/// 阈值颜色[正常|黄色|红色]
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("NovaAttributes")]
		public System.Windows.Media.Brush ThresholdColor
		{
			get { return (System.Windows.Media.Brush)GetValue(ThresholdColorProperty); }
			set { SetValue(ThresholdColorProperty, value); }
		}
		public static readonly DependencyProperty ThresholdColorProperty = DependencyProperty.Register(nameof(ThresholdColor), typeof(System.Windows.Media.Brush), typeof(NovaThreeLevelThresheld));

		/// <summary>
		/// This mode is applied to the boxes only in Loaded, or at once when SetVerifyMode is
		/// called with force.
		/// </summary>
		private VerifyModeEnum _verifyMode = VerifyModeEnum.ShouldNotNull;

		public NovaThreeLevelThresheld()
		{
			InitializeComponent();
			// The current values are pushed here because change callbacks do not fire for default
			// values, such as an empty Unit or a PointLength of 0.
			this.SetUnitValue(this.Unit);
			this.SetPointLengthValue(this.PointLength);
			SetEachMinAndMaxValues();
		}

		/// <summary>
		/// 小数位数值修改时触发
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void PointLengthValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(sender is NovaThreeLevelThresheld control))
			{
				return;
			}
			// The new value is a boxed int that is round-tripped through a string. A null value
			// falls back to 0.
			control.SetPointLengthValue(int.Parse(e.NewValue?.ToString() ?? "0"));
		}

		/// <summary>
		/// 设置小数位值
		/// </summary>
		/// <param name="newValue"></param>
		public void SetPointLengthValue(int newValue)
		{
			TxtMinAlarm.PointLength = newValue;
			TxtMaxAlarm.PointLength = newValue;
		}

		/// <summary>
		/// 设置单位值 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void UnitValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (!(sender is NovaThreeLevelThresheld control))
			{
				return;
			}

			// A null unit becomes an empty string.
			control.SetUnitValue(e.NewValue?.ToString() ?? string.Empty);
		}
		public void SetUnitValue(string newValue)
		{
			TxtMinAlarm.Unit = newValue;
			TxtMaxAlarm.Unit = newValue;
		}

		/// <summary>
		/// Values set in markup on this control can arrive after the constructor has run, so
		/// everything is applied again here.
		/// </summary>
		private void Nova3Threshold_Loaded(object sender, RoutedEventArgs e)
		{
			SetUnitValue(this.Unit);
			SetPointLengthValue(this.PointLength);
			SetEachMinAndMaxValues();

			// This must run after SetEachMinAndMaxValues, which resets both boxes to
			// ShouldNotNull; otherwise the stored mode would be lost.
			SetVerifyModeCore(_verifyMode);

			// The error flag is cleared only when the value lies inside the inclusive range. For
			// example, with Min=0, Max=100 and Value=100 the flag is cleared. A value outside the
			// range leaves IsError unchanged.
			if (TxtMaxAlarm.MinValue <= TxtMaxAlarm.Value && TxtMaxAlarm.Value <= TxtMaxAlarm.MaxValue)
			{
				TxtMaxAlarm.IsError = false;
			}

			if (TxtMinAlarm.MinValue <= TxtMinAlarm.Value && TxtMinAlarm.Value <= TxtMinAlarm.MaxValue)
			{
				TxtMinAlarm.IsError = false; 
			}
		}

		/// <summary>
		/// 设置每一个文本框的最大值与最小值
		/// </summary>
		public void SetEachMinAndMaxValues()
		{
			// 下限文本框的值需要小于最大下限值，大于最小下限值
			TxtMinAlarm.VerifyMode = VerifyModeEnum.ShouldNotNull;
			// Example: with MinFault=0, MinAlarm=10, MaxAlarm=50 and MaxFault=100, the lower box
			// shows 10 and accepts 0 to 50, while the upper box shows 50 and accepts 10 to 100.
			TxtMinAlarm.MinValue = this.MinFaultValue; // 最小
			TxtMinAlarm.MaxValue = this.MaxAlarmValue; // 最大
			TxtMinAlarm.Value = this.MinAlarmValue;
			// The text is formatted explicitly. With PointLength=2, a value of 10 shows as
			// "10.00".
			TxtMinAlarm.Text = MinAlarmValue.ToString($"F{PointLength}");


			// 上限文本框的值需要小于最大上限值，大于最小上限值
			TxtMaxAlarm.VerifyMode = VerifyModeEnum.ShouldNotNull;
			TxtMaxAlarm.MinValue = this.MinAlarmValue; // 最小
			TxtMaxAlarm.MaxValue = this.MaxFaultValue; // 最大
			TxtMaxAlarm.Value = this.MaxAlarmValue;
			TxtMaxAlarm.Text = MaxAlarmValue.ToString($"F{PointLength}");
		}

		/// <summary>
		/// Without force, the mode is only stored and takes effect on the next Loaded.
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
			TxtMinAlarm.VerifyMode = verifyMode;
			TxtMaxAlarm.VerifyMode = verifyMode;
		}
	}
}
