/*
 * Holds the chip's extended settings control and binds it to a new view model.
 */
using ChipCommon.Interfaces;
using Common.Log;
using Common.Params;
using Chip_FM6565E_ND_Pro.ExtendProperties;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SILayer.HardwareWrapper;
using SmartSetting.Service;
using System.Windows;
using System.Windows.Controls;
using ChipCommon.UIResource;

namespace Chip_FM6565E_ND_Pro.ViewModel
{
    public partial class UC_FM6565E_ND_Extend : UserControl
    {
        public UC_FM6565E_ND_Extend()
        {
            InitializeComponent();
            // Each control instance gets its own view model, which all its XAML bindings resolve
            // against.
            this.DataContext = new UC_FM6565E_ND_ExtendViewModel();
        }
    }
}
