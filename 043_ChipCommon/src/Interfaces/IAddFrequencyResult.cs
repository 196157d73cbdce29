/*
 * Exposes a settable callback that receives a bool flag together with an AddFrequencyModel preset.
 */
using ChipCommon.Model;
using System;

namespace ChipCommon.Interfaces
{
    public interface IAddFrequencyResult
    {
        /// <summary>
        /// 帧频预设返回结果委托
        /// </summary>
        Action<bool, AddFrequencyModel> ReturnResult { get; set; }
    }
}
