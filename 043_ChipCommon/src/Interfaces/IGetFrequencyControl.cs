/*
 * Exposes a settable lookup that returns a UI control for a preset group and a string key.
 */
using ChipCommon.Enums;
using System;
using System.Windows.Controls;

namespace ChipCommon.Interfaces
{
    public interface IGetFrequencyControl
    {
        /// <summary>
        /// 获取控件委托
        /// </summary>
        Func<FreqyencyGroupEnum, string, Control> FindControl { get; set; }
    }
}
