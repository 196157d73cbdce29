// Stand-in for InteractiveDataDisplay.WPF.Chart (the chart library is not served): a content
// control that holds the plot area's extent; it draws no axes.
using System.Windows.Controls;

namespace InteractiveDataDisplay.WPF
{
    public class Chart : ContentControl
    {
        public double PlotWidth { get; set; } = 1;

        public double PlotHeight { get; set; } = 1;

        /// <summary>Whether the plot area follows the data (PlotWidth and PlotHeight are then set by the caller).</summary>
        public bool IsAutoFitEnabled { get; set; } = true;
    }
}
