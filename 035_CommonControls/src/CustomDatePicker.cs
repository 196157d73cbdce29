/*
 * A DatePicker that, whenever its selected date changes, works out the Sunday-to-Saturday week
 * containing that date and publishes that week's first and last days through the StartDate and
 * EndData dependency properties, so bindings can follow the whole week. The static helper
 * GetCurrentWeekDaysFromSundayToSaturday does the date arithmetic and can also be called on its
 * own. CustomCalendarStyle and GoToTodayCommand are bindable slots that this class only stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Common.Controls
{
    public class CustomDatePicker : DatePicker
    {
        public DatePickerTextBox textBox;
        Popup popup;

        public CustomDatePicker() 
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();  
        }

        void GoToday_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedDate = DateTime.Now;
            this.popup.IsOpen = false;
        }

        /// <summary>
        /// The DateTime.Now default is evaluated once, when the type's static fields initialise, so
        /// every instance starts from that same moment until a selection or a binding sets the
        /// value; EndData below behaves the same way.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime), typeof(CustomDatePicker), new PropertyMetadata(DateTime.Now));
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        public static readonly DependencyProperty EndDataProperty = DependencyProperty.Register("EndData", typeof(DateTime), typeof(CustomDatePicker), new PropertyMetadata(DateTime.Now));
        public DateTime EndData
        {
            get { return (DateTime)GetValue(EndDataProperty); }
            set { SetValue(EndDataProperty, value); }
        }

        public static readonly DependencyProperty CustomCalendarStyleProperty = DependencyProperty.Register("CustomCalendarStyle", typeof(Style), typeof(CustomDatePicker), new FrameworkPropertyMetadata(null));
        public Style CustomCalendarStyle
        {
            get { return (Style)GetValue(CustomCalendarStyleProperty); }
            set { SetValue(CustomCalendarStyleProperty, value); }
        }

        /// <summary>
        /// The base call raises the control's own selection events first, and then the week is
        /// recomputed. When the selection is cleared, the helper returns null, so StartDate and
        /// EndData keep their previous values.
        /// </summary>
        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            List<DateTime> dates = GetCurrentWeekDaysFromSundayToSaturday(this.SelectedDate);
            if (dates == null || dates.Count < 7)
            {
                return;
            }
            // Index 0 is always the Sunday and index 6 the Saturday, because the helper builds
            // exactly seven consecutive days starting from Sunday.
            StartDate = dates[0];
            EndData = dates[6];
        }
        private ImageButton goToday = new ImageButton();
        public static readonly DependencyProperty GoToTodayCommandProperty = DependencyProperty.Register("GoToTodayCommand", typeof(ICommand), typeof(CustomDatePicker), new PropertyMetadata(null));

        public ICommand GoToTodayCommand
        {
            get { return (ICommand)GetValue(GoToTodayCommandProperty); }
            set { SetValue(GoToTodayCommandProperty, value); }
        }

        /// <summary>
        /// 获取当前日期所在的周计数（周日到周六）
        /// </summary>
        /// <param name="day">当前日期</param>
        /// <returns>DateTime List</returns>
        public static List<DateTime> GetCurrentWeekDaysFromSundayToSaturday(DateTime? day)
        {
            // A null date or default(DateTime) yields null instead of a list, so callers must
            // check for null before indexing.
            if (day == null || day == default(DateTime))
            {
                return null;
            }

            // DayOfWeek counts Sunday as 0 up to Saturday as 6, so d is the number of days since
            // that week's Sunday.
            int? d = (int?)day?.DayOfWeek;

            if (d == null)
            {
                return null;
            }

            // Stepping back d days lands on Sunday: for a Wednesday, d is 3, so the start is three
            // days earlier and the loop then yields Sunday through Saturday. AddDays throws if the
            // result falls outside DateTime's range, which can happen for dates in the first or
            // last days of that range.
            DateTime? startDate = day?.AddDays(-d.Value);

            if (startDate == null)
            {
                return null;
            }

            List<DateTime> dts = new List<DateTime>();
            for (int i = 0; i < 7; i++)
            {
                DateTime? dt = startDate?.AddDays(i);
                if (dt == null)
                {
                    return null;
                }

                dts.Add(dt.Value);
            }
            return dts;
        }
    }
}
