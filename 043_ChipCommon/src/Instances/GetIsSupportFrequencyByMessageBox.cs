/*
 * Asks the user with an OK/Cancel dialog whether field-frequency adaptation is supported and
 * returns true for OK; chipName is ignored, so every chip gets the same question.
 */
using ChipCommon.Interfaces;
using Controls.MessageBox;
using System.Windows;

namespace ChipCommon.Instances
{
    /// <summary>
    /// 弹出对话框实现获取是否支持跟频算法
    /// </summary>
    public class GetIsSupportFrequencyByMessageBox : IGetIsSupportFrequency
    {
        /// <summary>
        /// 点击确定时返回true，取消时返回false
        /// </summary>
        /// <param name="chipName"></param>
        /// <returns></returns>
        public bool GetIsSupportFrequency(string chipName)
        {
            return NovaMessageBox.Show("请选择", "是否支持场频自适应？\r\n 确定支持，取消不支持", MessageBoxButton.OKCancel);
        }
    }
}
