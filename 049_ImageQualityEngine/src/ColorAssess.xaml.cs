using System.Windows;
using ImageQualityEngine.MVVM;

namespace ImageQualityEngine
{
    /// <summary>
    /// The colour assessment window: its view model measures the 24 patches and closes it.
    /// </summary>
    public partial class ColorAssess : Window
    {
        public ColorAssess()
        {
            InitializeComponent();
            DataContext = new ColorAssess_VM { window = this };
        }
    }
}
