using Common.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon.Helper
{
    /// <summary>
    /// Sets the state and limits of a number field of a chip's frequency page; a field not found
    /// (null) is left alone.
    /// </summary>
    public static class NovaNumFiledControlOperation
    {
        public static void SetControlEnableValue(this NovaNumberField control, bool isEnabled)
        {
            if (control != null)
            {
                control.IsEnabled = isEnabled;
            }
        }

        public static void SetControlMaxValue(this NovaNumberField control, decimal maxValue)
        {
            if (control != null)
            {
                control.MaxValue = maxValue;
            }
        }

        public static void SetControlMinValue(this NovaNumberField control, decimal minValue)
        {
            if (control != null)
            {
                control.MinValue = minValue;
            }
        }
    }
}
