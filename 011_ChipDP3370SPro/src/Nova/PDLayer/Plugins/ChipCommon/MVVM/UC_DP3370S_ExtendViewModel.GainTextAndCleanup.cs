/*
 * Part of the extension view model that turns register bits and a gain level into two-decimal gain
 * text, and that drops the model's references when it is released.
 */
using System.Windows;
using ChipCommon.Interfaces;
using Common.Controls;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;

namespace Nova.PDLayer.Plugins.ChipCommon.MVVM
{
    public partial class UC_DP3370S_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
    {
        /// <summary>
        /// 更新RG的增益
        /// </summary>
        /// <param name="IRFE"></param>
        /// <param name="Lagin"></param>
        /// <returns></returns>
        private static string UpdateGainRG(ushort IRFE, byte Lagin)
        {
            ushort gai_h = IRFE.GetBitsValue(6, 6);
            ushort gai_l = IRFE.GetBitsValue(5, 0);

            // Example: bit 6 = 1, bits 5..0 = 20 and Lagin = 1 give (61 + 20 + 36) × 1 / 160 =
            // 0.73125, shown as "0.73" in the current culture's format.
            float curgai = ((61 * gai_h + gai_l + 36) * ((Lagin - 1) * 0.8f + 1)) / 160;

            return curgai.ToString("F2");
        }

        public void ClearReferences()
        {
            RegisterList = null;
            UCPropertyNotify = null;
            _receiverCard = null;
            // The static SwitchLanguage event keeps a reference to this instance until the handler
            // is removed.
            Common.Params.ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
        }
    }

}
