/*
 * A DatePicker that takes its look from a default style keyed to its own type. Once the template
 * is applied, it wires optional named buttons in that template to step DisplayDate by a year or a
 * month, or to toggle the drop-down.
 */
using System.Windows.Controls;
using Common.Public.Enums;
using System.Windows;

namespace Common.Controls
{
    public class NovaDatePicker : DatePicker
    {
        static NovaDatePicker()
        {
            // Overriding the default style key makes WPF look up a theme style keyed to
            // NovaDatePicker instead of reusing DatePicker's own style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaDatePicker), new FrameworkPropertyMetadata(typeof(NovaDatePicker)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each `as` cast gives null when a part is absent or is not a Button, and the null
            // checks below then skip that button, so a template may contain any subset of these
            // parts. Handlers are attached to the buttons of whichever template is being applied.
            Button previousYearButton = GetTemplateChild("PART_PreviousYearButton") as Button;
            Button nextYearButton = GetTemplateChild("PART_NextYearButton") as Button;
            Button previousMonthButton = GetTemplateChild("PART_PreviousMonthButton") as Button;
            Button nextMonthButton = GetTemplateChild("PART_NextMonthButton") as Button;
            Button monthYearButton = GetTemplateChild("PART_MonthYearButton") as Button;

            if (previousYearButton != null)
                previousYearButton.Click += (s, e) => DisplayDate = DisplayDate.AddYears(-1);
            if (nextYearButton != null)
                nextYearButton.Click += (s, e) => DisplayDate = DisplayDate.AddYears(1);
            if (previousMonthButton != null)
                previousMonthButton.Click += (s, e) => DisplayDate = DisplayDate.AddMonths(-1);
            if (nextMonthButton != null)
                nextMonthButton.Click += (s, e) => DisplayDate = DisplayDate.AddMonths(1);
            if (monthYearButton != null)
                monthYearButton.Click += (s, e) => IsDropDownOpen = !IsDropDownOpen;
        }

    }
}
