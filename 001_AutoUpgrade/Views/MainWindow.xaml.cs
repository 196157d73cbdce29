using System.Windows;

namespace AutoUpgrade.Views
{
    /// <summary>
    /// 升级主界面 (AutoUpgradeVM)
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
