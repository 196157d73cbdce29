using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon.Helper
{
    /// <summary>
    /// Enables or disables a drop-down list of a chip's frequency page; a list not found (null) is
    /// left alone.
    /// </summary>
    public static class ComboxControlOperation
    {
        public static void SetControlEnableValue(this ComboBox control, bool isEnabled)
        {
            if (control != null)
            {
                control.IsEnabled = isEnabled;
            }
        }
    }
}
