/*
 * Implements a WPF TextBox that edits a decimal Value kept between MinValue and MaxValue, and
 * keeps that Value and the displayed Text in step. Keystrokes are filtered in OnPreviewKeyDown,
 * typed characters in OnPreviewTextInput and TextBox_PreviewTextInput, and pastes in OnPaste. Any
 * text that still arrives is stripped by SanitizeText inside OnTextChanged, which also recomputes
 * IsOutRange. Typed text becomes Value only on LostFocus, or on Enter, which runs the same logic
 * and then sets isEnter so the following LostFocus skips it. Setting Value runs
 * MetaDataValueChanged, which writes the formatted number back to Text. Up/Down keys, the mouse
 * wheel and the template's addButton/reduceButton change Value by ValueModifyRange.
 */
using Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Common.Public.Enums;
using Commom.Helper;

namespace Common.Controls
{
    /// <summary>
    /// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    ///
    /// Step 1a) Using this custom control in a XAML file that exists in the current project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///     xmlns:MyNamespace="clr-namespace:Common.Controls"
    ///
    ///
    /// Step 1b) Using this custom control in a XAML file that exists in a different project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:Common.Controls;assembly=Common.Controls"
    ///
    /// You will also need to add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    ///
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Browse to and select this project]
    ///
    ///
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    ///
    ///     <MyNamespace:NovaNumberField/>
    ///
    /// </summary>
    [ToolboxItem(true)]
    public class NovaNumberField : TextBox, IDisposable
    {
        /// <summary>
        /// Set after an Enter commit so the LostFocus that follows does not commit again.
        /// OnTextChanged, MouseEnterEvent and the end of the LostFocus logic reset it to false.
        /// </summary>
        private bool isEnter = false;

        /// <summary>控件主要区域的显示控制</summary>
        [Bindable(true)]
        [Category("NovaAttributes")]
        public Visibility MajorVisibility { get; set; } = Visibility.Hidden;

        static NovaNumberField()
        {
            //指定继承自TextBox的DefaultStyleKey属性的默认值为NovaNumberField类
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NovaNumberField), new FrameworkPropertyMetadata(typeof(NovaNumberField)));
        }
        private bool _IsInited = false;
        /// <summary>
        /// Sets the defaults first and then attaches the handlers. Each handler is removed before
        /// it is added, so exactly one subscription exists.
        /// </summary>
        public NovaNumberField()
        {
            // Turns off the input method editor so composed input cannot bypass the key filters;
            // NovaNumberField_GotFocus applies this again each time the field gains focus.
            InputMethod.SetIsInputMethodEnabled(this, false);
            // Each bound assignment runs MaxValueCheckProperty against the current Text, so
            // IsOutRange may be briefly wrong until Text is set to "0" below.
            MinValue = -99999;
            MaxValue = 999999;
            PointLength = 8;
            NumberLength = ConstValue.MaxLengthControls;
            // Value already defaults to 0, so assigning 0 raises no change callback and would not
            // fill Text; Text is therefore written directly.
            if (string.IsNullOrWhiteSpace(Text))
            {
                Value = 0;
                Text = "0";
            }
            this.LostFocus -= new RoutedEventHandler(NovaNumberField_LostFocus);
            this.LostFocus += new RoutedEventHandler(NovaNumberField_LostFocus);
            this.PreviewKeyDown -= new KeyEventHandler(NovaNumberField_PreviewKeyDown);
            this.PreviewKeyDown += new KeyEventHandler(NovaNumberField_PreviewKeyDown);
            this.MouseEnter -= new MouseEventHandler(MouseEnterEvent);
            this.MouseEnter += new MouseEventHandler(MouseEnterEvent);
            Value = 0;
            Text = "0";
            this.MouseWheel -= new System.Windows.Input.MouseWheelEventHandler(NovaNumberField_MouseWheel);
            this.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(NovaNumberField_MouseWheel);
            TitleTip = "";
            TitleWidth = 0;
            IsShowInching = Visibility.Visible;
            this.FocusVisualStyle = null;
            this.PreviewTextInput -= new System.Windows.Input.TextCompositionEventHandler(TextBox_PreviewTextInput);
            this.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(TextBox_PreviewTextInput);
            this.GotFocus  -= new RoutedEventHandler(NovaNumberField_GotFocus);
            this.GotFocus += new RoutedEventHandler(NovaNumberField_GotFocus);

             // Pastes go through OnPaste, because pasted text does not pass through the key
             // filters.
             DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(OnPaste));
        }

        /// <summary>
        /// Class-level filter that rejects a whole composition if any one of its characters fails
        /// IsAllowedChar. Input marked handled here never reaches the instance handler
        /// TextBox_PreviewTextInput.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsTextInputAllowed(e.Text))
            {
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// The first ten entries are the digits in order; ConvertKeyToChar depends on that order to
        /// index into this array.
        /// </summary>
        private static readonly char[] allowedChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.' };
        private bool IsTextInputAllowed(string text)
        {
            foreach (char c in text)
            {
                if (!IsAllowedChar(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks a character against NumType. With INT, '7' passes but '.' and '-' fail; PINT
        /// allows '.' but not '-'; UINT allows '-' but not '.'; any other type accepts every
        /// character in allowedChars.
        /// </summary>
        private bool IsAllowedChar(char c)
        {
            if (!allowedChars.Contains(c))
            {
                return false;
            }
            if ((NumType == EnumNumberTypes.UINT || NumType == EnumNumberTypes.INT)
                && c == '.')
            {
                return false;
            }
            if ((NumType == EnumNumberTypes.INT || NumType == EnumNumberTypes.PINT)
                && c == '-')
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A paste is accepted as a whole or cancelled as a whole. Non-text data is always
        /// cancelled, and text with even one disallowed character cancels the entire paste. Length
        /// limits are not checked here.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.Text))
            {
                string text = (e.DataObject.GetData(DataFormats.Text) as string) ?? string.Empty;
                if (!IsTextInputAllowed(text))
                {
                    e.CancelCommand();
                    e.Handled = true;
                }
            }
            else
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears the Enter flag so that a later LostFocus commits again.
        /// </summary>
        private void MouseEnterEvent(object sender, MouseEventArgs e)
        {
            isEnter = false;
          
        }
        /// <summary>
        /// Steps the parsed Text, not the stored Value. Empty text counts as 0, and the event is
        /// ignored when the text does not parse or the field lacks focus.
        /// </summary>
        private void NovaNumberField_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            NovaNumberField c = sender as NovaNumberField;
            decimal d;
            if (!decimal.TryParse(string.IsNullOrEmpty(c.Text) ? "0" : c.Text, out d)) return;
            if (!IsFocused) return;//只有焦点激活状态才处理
            // A step happens only if the result stays within the bounds. With MaxValue 10 and step
            // 1, 9 becomes 10, but 9.5 is left alone. A blocked wheel event is marked handled; a
            // successful step leaves it unhandled.
            if (e.Delta > 0 && d <= (MaxValue - ValueModifyRange))
            {
                Value = d + ValueModifyRange;
            }
            else if (e.Delta < 0 && d >= (MinValue + ValueModifyRange))
                Value = d - ValueModifyRange;
            else
                e.Handled = true;
        }
        /// <summary>
        /// Commits the typed text to Value. Also called directly from
        /// NovaNumberField_PreviewKeyDown on Enter with null args, which this method does not use.
        /// </summary>
        private void NovaNumberField_LostFocus(object sender, RoutedEventArgs e)
        {
            //回车时已更新过值了
            if (isEnter) return;
            // Removes trailing dots so that "12." parses as 12. Writing Text runs OnTextChanged,
            // which also resets isEnter.
            Text = Text.TrimEnd(new char[] { '.' });
            NovaNumberField c = sender as NovaNumberField;
            if (c != null)
            {
                decimal num;
                if (decimal.TryParse(Text, out num))
                {
                    // When VerifyMode is None, out-of-range input is clamped into both Value and
                    // Text. For example, with bounds 0..100, "150." becomes Value 100 and Text
                    // "100". In any other mode the out-of-range number is stored as typed.
                    if (num < MinValue && VerifyMode == VerifyModeEnum.None)
                    {
                        c.Value = MinValue;
                        c.Text = MinValue.ToString();
                    }
                    else if (num > MaxValue && VerifyMode == VerifyModeEnum.None)
                    {
                        c.Value = MaxValue;
                        c.Text = MaxValue.ToString();
                    }
                    else
                    {
                        c.Value = num;
                    }
                    // When IsChangeWhenNotInRange is false, VerifyMode None clamps again, and
                    // other modes only flag IsOutRange. When it is true, Value is clamped whatever
                    // the VerifyMode.
                    if (!IsChangeWhenNotInRange)
                    {
                        if (VerifyMode == VerifyModeEnum.None)
                        {
                            if (c.Value < MinValue)
                            {
                                c.Value = MinValue;
                            }
                            if (c.Value > MaxValue)
                                c.Value = MaxValue;
                        }
                        else
                        {
                            if (c.Value < MinValue || c.Value > MaxValue)
                            {
                                IsOutRange = true;
                            }
                            else
                                IsOutRange = false;
                        }
                    }
                    else
                    {
                        if (c.Value < MinValue)
                        {
                            c.Value = MinValue;
                        }
                        else if (c.Value > MaxValue)
                        {
                            c.Value = MaxValue;
                        }
                        else
                        {
                            //出现1212.e56时 执行更改数值后控件数值会改变 
                            //但是Text未改变 所以这里执行赋值
                            if (num < c.MinValue || num > c.MaxValue)
                            {
                                // Value lies within range but the parsed number did not, so Text
                                // is rewritten to match the stored Value.
                                this.Text = c.Value.ToString();
                            }
                        }
                    }
                }
                else
                {
                    // Text that does not parse leaves Value unchanged; only the out-of-range flag
                    // is raised.
                    if (!IsChangeWhenNotInRange)
                    {
                        IsOutRange = true;
                    }
                }
            }
            // Moves the caret to the end of the committed text.
            isEnter = false;
            SelectionStart = Text.Length;
        }


        /// <summary>
        /// Runs the commit logic for Return and sets isEnter only afterwards, because that logic
        /// writes Text, and each write resets isEnter through OnTextChanged. OnPreviewKeyDown never
        /// marks Return handled, so this handler receives it.
        /// </summary>
        private void NovaNumberField_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                NovaNumberField_LostFocus(sender, null);
                isEnter = true;
            }
        }
        /// <summary>
        /// Parses Text, clamps it into [MinValue, MaxValue], and writes both Value and the
        /// normalized Text. Text that does not parse leaves both unchanged.
        /// </summary>
        private void OnEnter(object sender, KeyEventArgs e)
        {
            NovaNumberField c = sender as NovaNumberField;
            if (c != null)
            {
                decimal num;
                if (decimal.TryParse(Text, out num))
                {
                    if (num < MinValue)
                    {
                        num = MinValue;
                    }

                    if (num > MaxValue)
                    {
                        num = MaxValue;
                    }
                    c.Value = num;
                    Text = num.ToString();
                }
            }
        }

        public int TxtWidth
        {
            get { return (int)GetValue(TxtWidthProperty); }
            set { SetValue(TxtWidthProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public string Heard
        {
            get { return (string)GetValue(HeardProperty); }
            set { SetValue(HeardProperty, value); }
        }
        public int TitleWidth
        {
            get { return (int)GetValue(TitleWidthProperty); }
            set { SetValue(TitleWidthProperty, value); }
        }

        public string TitleTip
        {
            get { return (string)GetValue(TitleTipProperty); }
            set { SetValue(TitleTipProperty, value); }
        }

        public Visibility TitleTipVisibility
        {
            get { return (Visibility)GetValue(TitleTipVisibilityProperty); }
            set { SetValue(TitleTipVisibilityProperty, value); }
        }

        /// <summary>
        /// Default false. Selects which branch of the LostFocus logic clamps or flags values
        /// outside [MinValue, MaxValue].
        /// </summary>
        public bool IsChangeWhenNotInRange
        {
            get { return (bool)GetValue(IsChangeWhenNotInRangeProperty); }
            set { SetValue(IsChangeWhenNotInRangeProperty, value); }
        }

        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }
       

        /// <summary>
        /// Recomputed by OnTextChanged, the MinValue/MaxValue callbacks, the Value setter under
        /// OutBoundCheck, and the LostFocus logic. Empty or unparseable text counts as out of
        /// range.
        /// </summary>
        public bool IsOutRange
        {
            get { return (bool)GetValue(IsOutRangeProperty); }
            set { SetValue(IsOutRangeProperty, value); }
        }
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
        public VerifyModeEnum VerifyMode
        {
            get { return (VerifyModeEnum)GetValue(VerifyModeProperty); }
            set { SetValue(VerifyModeProperty, value); }
        }
        public string NumberFieldDesc
        {
            get { return (string)GetValue(NumberFieldDescProperty); }
            set { SetValue(NumberFieldDescProperty, value); }
        }
        [Bindable(true)]
        [Category("NovaAttributes")]
        public EnumNumberTypes NumType
        {
            get { return (EnumNumberTypes)GetValue(NumTypeProperty); }
            set { SetValue(NumTypeProperty, value); }
        }
        [Bindable(true)]
        [Category("NovaAttributes")]
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        /// <summary>
        /// Under OutBoundCheck the setter updates IsOutRange before storing. Storing a changed
        /// value runs MetaDataValueChanged, which refreshes Text.
        /// </summary>
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set
            {
                if (VerifyMode == VerifyModeEnum.OutBoundCheck)
                {
                    if (value > MaxValue || value < MinValue)
                        IsOutRange = true;
                    else
                        IsOutRange = false;
                }
                // A whole-number decimal is rebuilt through long so its scale is dropped, for
                // example 5.00m is stored as 5 and displays as "5". A fractional value such as
                // 5.5m does not equal its truncation and is kept as it is.
                if ((decimal)(long)value == value)
                {
                    value = (long)value;
                }
                SetValue(ValueProperty, value);
            }
        }
        /// <summary>
        /// Amount used by the wheel, Up/Down keys and the add/reduce buttons; it defaults to
        /// decimal.One.
        /// </summary>
        [Bindable(true)]
        [Category("NovaAttributes")]
        public decimal ValueModifyRange
        {
            get { return (decimal)GetValue(ValueModifyRangeProperty); }
            set { SetValue(ValueModifyRangeProperty, value); }
        }
        /// <summary>
        /// Maximum total text length checked in OnPreviewKeyDown; when Text contains a dot, it is
        /// also the maximum length of the integer part.
        /// </summary>
        [Bindable(true)]
        [Category("NovaAttributes")]
        public int NumberLength
        {
            get { return (int)GetValue(NumberLengthProperty); }
            set { SetValue(NumberLengthProperty, value); }
        }
        /// <summary>
        /// Maximum number of digits after the dot that OnPreviewKeyDown lets the user type.
        /// </summary>
        [Bindable(true)]
        [Category("NovaAttributes")]
        public int PointLength
        {
            get { return (int)GetValue(PointLengthProperty); }
            set { SetValue(PointLengthProperty, value); }
        }

        public System.Windows.Visibility IsShowInching
        {
            get { return (Visibility)GetValue(IsShowInchingProperty); }
            set { SetValue(IsShowInchingProperty, value); }
        }


        /// <summary>
        /// Backspace and Return are listed so they pass the whitelist branch in OnPreviewKeyDown.
        /// </summary>
        private static readonly Key[] allowKeys = {
            Key.NumPad0,Key.NumPad1,Key.NumPad2,Key.NumPad3,Key.NumPad4, Key.Subtract, Key.OemMinus, Key.OemPeriod,Key.NumPad5,Key.NumPad6,Key.NumPad7,Key.NumPad8,Key.NumPad9,
            Key.Left,Key.Right, Key.Up, Key.Down, Key.Decimal, Key.Back,

            Key.D0,Key.D1,Key.D2,Key.D3,Key.D4,Key.D5,Key.D6,Key.D7,Key.D8,Key.D9,Key.Return
        };

        // These keys, like Ctrl shortcuts such as copy and paste, type no character, so they skip
        // the checks below and reach the TextBox.
        private static readonly Key[] editKeys = { Key.Tab, Key.Delete, Key.Home, Key.End };


        /// <summary>
        /// A single else-if chain decides whether to block the key, so only the first matching
        /// branch applies. The Up/Down stepping block after the chain runs whatever the chain
        /// decided.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Return, editKeys and Ctrl+letter shortcuts skip all filtering.
            if (e.Key != Key.Return && !editKeys.Contains(e.Key)
                && !((Keyboard.Modifiers & ModifierKeys.Control) != 0 && e.Key >= Key.A && e.Key <= Key.Z))
            {
                // Once Text reaches NumberLength, every key except Backspace is blocked unless a
                // selection exists that the keystroke would replace.
                if (e.Key != Key.Back && !(Text.Length < NumberLength))
                {
                    if (SelectionLength == 0) e.Handled = true;
                }
                else if (!allowKeys.Contains(e.Key))
                {
                    // Only keys listed in allowKeys (and editKeys, which skip this block) reach
                    // the TextBox. Any other key press is consumed here.
                    e.Handled = true;
                }
                else if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    // Decimal point rules: no dot for UINT or INT, none as the first character,
                    // and none when a dot already exists unless a selection is present. With a
                    // selection, the key is blocked only if more than one dot would remain outside
                    // it; for example, with "1.5" fully selected, 1 − 1 = 0, so the dot is
                    // allowed.
                    if (NumType == EnumNumberTypes.UINT || NumType == EnumNumberTypes.INT)
                    {
                        e.Handled = true;
                    }
                    else if (Text.Length == 0)
                    {
                        e.Handled = true;
                    }
                    else if (Text.Count(x => x == '.') > 0)
                    {
                        if (SelectionLength > 0)
                        {
                            if (Text.Count(x => x == '.') - SelectedText.Count(x => x == '.') > 1)
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                    else if (Text.Count(x => x == '.') == 0)
                    {
                        e.Handled = false;
                    }
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    // The minus key is allowed only when the caret is not at the end of the text
                    // and NumType is neither INT nor PINT. With the caret at 0 in "5" it produces
                    // "-5"; in empty text the caret is at the end, so it is blocked.
                    if (!(SelectionStart != Text.Length && NumType != EnumNumberTypes.INT) || NumType == EnumNumberTypes.PINT)
                    {
                        e.Handled = true;
                    }
                }
                else if (Text.Contains('.'))
                {
                    // Keys other than Left and Right reach this branch only when the text contains
                    // a dot. Whether the caret is before or after the dot decides which part's
                    // limit applies: the integer part against NumberLength, or the fraction
                    // against PointLength. Backspace is exempt. For example, with PointLength 2,
                    // typing after "3.14" is blocked.
                    if (e.Key != Key.Left && e.Key != Key.Right)
                    {
                        string[] Number = Text.Split('.');
                        int index = Text.IndexOf('.');
                        if (index >= SelectionStart)
                        {
                            if (Number.First().Count() >= NumberLength &&
                                e.Key != Key.Back)
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            if (Number.Last().Count() >= PointLength &&
                                e.Key != Key.Back)
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }
                else if (e.Key == Key.NumPad0 || e.Key == Key.D0)
                {
                    // Only reached when the text has no dot; stops a second zero from being added
                    // to a field that shows exactly "0".
                    if (Text.Count() == 1 && Text[0] == '0')
                    {
                        e.Handled = true;
                    }
                }
                // Up and Down step the parsed Text and consume the key. Text that does not parse,
                // such as "-", makes Convert.ToDecimal throw; the empty catch then leaves the key
                // as the chain set it.
                try
                {
                    if (e.Key == Key.Up && !string.IsNullOrWhiteSpace(Text))
                    {
                        decimal tmpNum = Convert.ToDecimal(Text);
                        SetNumAdd(tmpNum);
                        e.Handled = true;
                    }
                    if (e.Key == Key.Down && !string.IsNullOrWhiteSpace(Text))
                    {
                        decimal tmpNum = Convert.ToDecimal(Text);
                        SetNumReduce(tmpNum);
                        e.Handled = true;
                    }
                }
                catch { }
            }
            // Called even for keys marked handled, so the base TextBox class handling still runs.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Validates every text change and keeps IsOutRange up to date with the current text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Sanitizing writes Text, which runs this method again with the guard set. That nested
            // call has already done the range check and raised TextChanged for the clean text, so
            // the outer call stops here without calling base.
            if (SanitizeText())
            {
                // If sanitization changed the text, the sanitized text will be used, so further processing is not necessary
                return;
            }
            // A lone "." is allowed to stay while the user types; it fails to parse below and so
            // flags IsOutRange.
            if (Text.Length == 1 && Text[0] == '.')
            {
                e.Handled = true;
            }
            else if (useDpFlag && !string.IsNullOrEmpty(Text))
            {
                if (Text.Last() == '.' && Text.Length > 1)
                {
                    //这句确保 使用随wheel事件改变也能识别 IsChangeWhenNotInRange 控制
                    e.Handled = false;
                }
            }
            decimal rangeCheckV;
            // Empty or unparseable text counts as out of range, for example "" or "-".
            if (!string.IsNullOrEmpty(Text) && decimal.TryParse(Text, out rangeCheckV))
            {
                if (rangeCheckV < MinValue || rangeCheckV > MaxValue)
                {
                    IsOutRange = true;
                }
                else
                    IsOutRange = false;
            }
            else
                IsOutRange = true;
            // Any text change clears the Enter flag, so the LostFocus that follows a later edit
            // commits normally.
            isEnter = false;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// The template's buttons exist only after the template is applied, so they are wired here,
        /// and again each time a template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Init();
        }

        /// <summary>
        /// Shared by both MinValue and MaxValue changes. It compares the current Text against the
        /// new bounds and only updates IsOutRange; Value and Text are left unchanged.
        /// </summary>
        private static void MaxValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NovaNumberField novaNumberField = d as NovaNumberField;
            decimal rangeCheckV;
            if (!string.IsNullOrEmpty(novaNumberField.Text) && decimal.TryParse(novaNumberField.Text, out rangeCheckV))
            {
                if (rangeCheckV < novaNumberField.MinValue || rangeCheckV > novaNumberField.MaxValue)
                {
                    novaNumberField.IsOutRange = true;
                }
                else
                    novaNumberField.IsOutRange = false;
            }
            else
                novaNumberField.IsOutRange = true;
        }
        private static void MinValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MaxValueCheckProperty(d, e);
        }

        /// <summary>
        /// Guard that stops the Text assignment inside SanitizeText from sanitizing again when
        /// OnTextChanged re-enters.
        /// </summary>
        private bool _isSanitizing = false;
        /// <summary>
        /// Removes every character that IsAllowedChar rejects and returns true only if the text
        /// changed. It checks characters only, not their order or the length limits.
        /// </summary>
        private bool SanitizeText()
        {
            if (_isSanitizing || string.IsNullOrEmpty(this.Text))
            {
                return false;
            }

            // Counts the characters removed before the caret so the caret keeps its place. For
            // example, "1a2" with the caret at 3 becomes "12" with the caret at 2.
            int oldSelectionStart = this.SelectionStart;
            int charactersRemovedBeforeSelectionStart = 0;
            StringBuilder sanitizedText = new StringBuilder(this.Text.Length);

            // Remove any invalid characters
            for (int i = 0; i < this.Text.Length; i++)
            {
                char currentChar = this.Text[i];

                if (IsAllowedChar(currentChar))
                {
                    sanitizedText.Append(currentChar);
                }
                else if (i < oldSelectionStart)
                {
                    charactersRemovedBeforeSelectionStart++;
                }
            }

            string newText = sanitizedText.ToString();

            if (newText == this.Text)
            {
                return false;
            }

            // Update the text and adjust the caret position
            _isSanitizing = true;
            // Setting the guard first makes the nested OnTextChanged call skip sanitizing and run
            // its normal checks.
            this.Text = newText;
            this.SelectionStart = Math.Max(0, oldSelectionStart - charactersRemovedBeforeSelectionStart);
            _isSanitizing = false;

            return true;
        }
        private bool useDpFlag = true;


        /// <summary>
        /// The add and reduce buttons step the stored Value, not Text, so any uncommitted typing is
        /// ignored.
        /// </summary>
        private void Child_Click(object sender, RoutedEventArgs e)
        {
            SetNumAdd(Value);
        }
        private void Child_Click1(object sender, RoutedEventArgs e)
        {
            SetNumReduce(Value);
        }


        /// <summary>
        /// Same bound check as SetNumAdd, applied to the stored Value.
        /// </summary>
        private void NovaToolButton_MouseDown_Add(object sender, MouseButtonEventArgs e)
        {
            if (Value <= (MaxValue - ValueModifyRange))
            {
                Value = Value + ValueModifyRange;
            }
        }


        /// <summary>
        /// Maps the key to a character and, when the text is longer than one character and has a
        /// selection, inserts the character at SelectionStart without removing the selected text.
        /// It then parses the result straight into Value, so "123" with "2" selected and key 5
        /// gives 1523. A failed parse sets Value to 0.
        /// </summary>
        private void CheckValueKeyDown(KeyEventArgs args)
        {
            char c = ConvertKeyToChar(args.Key);
            if (allowedChars.Contains(c))
            {
                if (Text.Length > 1 && SelectionLength > 0)
                {
                    string text = Text.Insert(SelectionStart, c.ToString());

                    decimal val;
                    decimal.TryParse(text, out val);

                    Value = val;

                    args.Handled = true;

                    System.Console.WriteLine($"buffer:{text} value:{Value}");
                }
            }

        }

        /// <summary>
        /// Runs when the stored Value changes and rebuilds Text from it. Only Text receives the
        /// adjusted number; the stored Value itself is not changed by this callback.
        /// </summary>
        private static void MetaDataValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            NovaNumberField control = (NovaNumberField)dependencyObject;
            // The new value goes through its string form; if parsing fails, newValue stays 0.
            var rawNewValue = dependencyPropertyChangedEventArgs.NewValue.ToString();
            decimal newValue;
            decimal.TryParse(rawNewValue, out newValue);
            //如果是正数则取绝对值
            if (control.NumType == EnumNumberTypes.INT || control.NumType == EnumNumberTypes.PINT)
            {
                // For INT and PINT a negative value is shown as its absolute value, so -5 is
                // displayed as "5".
                newValue = Math.Abs(newValue);
            }

            //小于最小值或大于最大值时
            if (control.VerifyMode == VerifyModeEnum.None)
            {
                // Clamping applies only when VerifyMode is None; in other modes an out-of-range
                // number is shown as it is.
                if (newValue < control.MinValue)
                {
                    newValue = control.MinValue;
                }
                else if (newValue > control.MaxValue)
                {
                    newValue = control.MaxValue;
                }
                control.useDpFlag = true;
            }
            // This write runs OnTextChanged, which recomputes IsOutRange for the new text.
            control.Text = newValue.ToString();
            control.useDpFlag = true;
        }

        /// <summary>
        /// Finds the template buttons named addButton and reduceButton. Each handler is detached
        /// before it is attached, so repeated template application does not stack click handlers.
        /// </summary>
        private void Init()
        {
            List<Button> buttonList = ExtensionsHelper.GetVisualChilds<Button>(this);
            foreach (var item in buttonList)
            {
                if (item.Name == "addButton")
                {
                    item.Click -= Child_Click;
                    item.Click += Child_Click;
                }
                else if (item.Name == "reduceButton")
                {
                    item.Click -= Child_Click1;
                    item.Click += Child_Click1;
                }
            }
        }

        /// <summary>
        /// Returns the character a key types, or '*' for any other key. '*' is not in allowedChars,
        /// so callers treat the key as not allowed.
        /// </summary>
        private static char ConvertKeyToChar(Key key)
        {

            int keyId = (int)key;

            // Both ranges cover ten consecutive Key values that map onto allowedChars indices 0–9,
            // the digit characters; for example, keyId 36 gives allowedChars[2], which is '2'.
            if (34 <= keyId && keyId <= 43)
            {
                return allowedChars[keyId - 34];
            }
            if (74 <= keyId && keyId <= 83)
            {
                return allowedChars[keyId - 74];
            }
            if (key == Key.OemPeriod || key == Key.Decimal)
            {
                return '.';
            }
            if (key == Key.OemMinus || key == Key.Subtract)
            {
                return '-';
            }
            return '*';
        }
        #region IDisposable Support

        // To detect redundant calls for IDisposable
        private bool disposedValue = false;

        /// <summary>
        /// Cleanup
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes any second call do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Detaches the focus, key, wheel, mouse-enter and paste handlers that the
                    // constructor attached, then clears bindings, input captures, resources and
                    // DataContext.
                    this.LostFocus -= new RoutedEventHandler(NovaNumberField_LostFocus);
                    this.PreviewKeyDown -= new KeyEventHandler(NovaNumberField_PreviewKeyDown);
                    this.MouseWheel -= new System.Windows.Input.MouseWheelEventHandler(NovaNumberField_MouseWheel);
                    this.MouseEnter -= new MouseEventHandler(MouseEnterEvent);
                    this.GotFocus -= new RoutedEventHandler(NovaNumberField_GotFocus);
                    DataObject.RemovePastingHandler(this, new DataObjectPastingEventHandler(OnPaste));

                    // 清理绑定
                    BindingOperations.ClearAllBindings(this);
                    
                    // 清理资源
                    this.Clip = null;
                    this.ReleaseMouseCapture();
                    this.ReleaseStylusCapture();
                    this.ReleaseAllTouchCaptures();
                    
                    // 清理资源字典
                    this.Resources.Clear();
                    this.DataContext = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs the managed cleanup once through Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Properties registered without metadata take their type's default value: null for
        /// strings, 0 for numbers, false for bools, and the zero member for enums.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(NovaNumberField));
        public static readonly DependencyProperty HeardProperty = DependencyProperty.Register("Heard", typeof(string), typeof(NovaNumberField));
        public static readonly DependencyProperty TitleWidthProperty = DependencyProperty.Register("TitleWidth", typeof(int), typeof(NovaNumberField));
        public static readonly DependencyProperty TitleTipProperty = DependencyProperty.Register("TitleTip", typeof(string), typeof(NovaNumberField));
        public static readonly DependencyProperty TitleTipVisibilityProperty = DependencyProperty.Register("TitleTipVisibility", typeof(Visibility), typeof(NovaNumberField));
        public static readonly DependencyProperty IsChangeWhenNotInRangeProperty = DependencyProperty.Register("IsChangeWhenNotInRange", typeof(bool), typeof(NovaNumberField), new PropertyMetadata(false));
        public static readonly DependencyProperty TitleHorizontalAlignmentProperty = DependencyProperty.Register("TitleHorizontalAlignment", typeof(HorizontalAlignment), typeof(NovaNumberField), new PropertyMetadata(HorizontalAlignment.Right));
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(NovaNumberField));


        public static readonly DependencyProperty TxtWidthProperty = DependencyProperty.Register("TxtWidth", typeof(int), typeof(NovaNumberField));
        public static readonly DependencyProperty NumTypeProperty = DependencyProperty.Register("NumType", typeof(EnumNumberTypes), typeof(NovaNumberField));
        /// <summary>
        /// MinValue and MaxValue re-run the IsOutRange check against the current Text whenever
        /// either bound changes.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(NovaNumberField), new FrameworkPropertyMetadata(MaxValueCheckProperty));
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal), typeof(NovaNumberField), new FrameworkPropertyMetadata(MinValueCheckProperty));
        public static readonly DependencyProperty PointLengthProperty = DependencyProperty.Register("PointLength", typeof(int), typeof(NovaNumberField));
        public static readonly DependencyProperty NumberLengthProperty = DependencyProperty.Register("NumberLength", typeof(int), typeof(NovaNumberField));
        /// <summary>
        /// Value's change callback keeps Text in step with the stored number.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NovaNumberField), new FrameworkPropertyMetadata(MetaDataValueChanged));
        public static readonly DependencyProperty ValueModifyRangeProperty = DependencyProperty.Register("ValueModifyRange", typeof(decimal), typeof(NovaNumberField), new PropertyMetadata(decimal.One));
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(NovaNumberField));
        public static readonly DependencyProperty IsOutRangeProperty = DependencyProperty.Register("IsOutRange", typeof(bool), typeof(NovaNumberField));
        public static readonly DependencyProperty VerifyModeProperty = DependencyProperty.Register("VerifyMode", typeof(VerifyModeEnum), typeof(NovaNumberField));

        public static readonly DependencyProperty NumberFieldDescProperty = DependencyProperty.Register("NumberFieldDesc", typeof(string), typeof(NovaNumberField), new FrameworkPropertyMetadata((s, e) =>
        {
        }));
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(NovaNumberField));
        public static readonly DependencyProperty IsShowInchingProperty = DependencyProperty.Register(
            "IsShowInching", typeof(Visibility), typeof(NovaNumberField));
        #region 键盘波轮数值设置
        /// <summary>
        /// Adds one step only if the result cannot exceed MaxValue; otherwise nothing changes.
        /// SetNumReduce below does the same toward MinValue.
        /// </summary>
        private void SetNumAdd(decimal value)
        {
            if (value <= (MaxValue - ValueModifyRange))
            {
                Value = value + ValueModifyRange;
            }
        }
        private void SetNumReduce(decimal value)
        {
            if (value >= (MinValue + ValueModifyRange))
            {
                Value = value - ValueModifyRange;
            }
        }

        #endregion

        /// <summary>
        /// Instance handler that sees only input the class override left unhandled. Text containing
        /// a minus keeps the state it arrived with; any other text is blocked if it contains a
        /// character that is not a digit or a dot.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0 && e.Text.Contains("-"))
            { }
            else
                e.Handled = new Regex("[^0-9\\.]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Disables the input method again each time the field gains focus, in addition to the
        /// setting made in the constructor.
        /// </summary>
        private void NovaNumberField_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                InputMethod.SetIsInputMethodEnabled(textBox, false);
            }
        }
    }
}
