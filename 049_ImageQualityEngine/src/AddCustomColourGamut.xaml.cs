using System.ComponentModel;
using System.Windows;
using Common.Public.Models;
using ImageQualityEngine.MVVM;

namespace ImageQualityEngine
{
    /// <summary>
    /// The dialog that adds or edits a custom target gamut. It closes once its view model hands
    /// the gamut back (AddItem).
    /// </summary>
    public partial class AddCustomColourGamut : Window
    {
        public AddCustomColourGamut_VM vm { get; } = new AddCustomColourGamut_VM();

        public AddCustomColourGamut()
        {
            InitializeComponent();
            DataContext = vm;
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(AddCustomColourGamut_VM.AddItem) && IsVisible)
                    Close();
            };
        }

        /// <summary>
        /// Lists the collected gamut and the standard gamuts; targetColor, when given, is the
        /// gamut to start from (an imported gamut).
        /// </summary>
        public void SetOriginalColorGamut(KeyAndValue originalColorGamut, bool isEdit, KeyAndValue targetColor)
        {
            vm.isEdit = isEdit;
            vm.SetOriginalColorGamut(originalColorGamut, targetColor);
        }
    }
}
