using System.Windows.Controls;

namespace Nova.SampleFrameWork.UI.Wpf.Controls
{
    /// <summary>
    /// A check box of the chip screens.
    /// </summary>
    public class NovaCheckBox : CheckBox
    {
    }
}
