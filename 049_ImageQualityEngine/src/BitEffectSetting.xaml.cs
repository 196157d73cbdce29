using System.Windows;
using Common.ImageQuality.CommonData;
using ImageQualityEngine.MVVM;

namespace ImageQualityEngine
{
    /// <summary>
    /// The 22bit+ effect settings dialog of a mode (bit width and depth, low-gray setting,
    /// airspace and phase jitter).
    /// </summary>
    public partial class BitEffectSetting : Window
    {
        public BitEffectSetting(ImageQualityRight_VM imageQualityRight_VM, ModelCommonParam modelCommonParam)
        {
            InitializeComponent();
            DataContext = new BitEffectSettingVM(imageQualityRight_VM, modelCommonParam);
        }
    }
}
