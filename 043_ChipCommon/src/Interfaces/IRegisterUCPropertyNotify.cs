using System;

namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 寄存器UCProperty更新
    /// </summary>
    public interface IRegisterUCPropertyNotify
    {
        /// <summary>
        /// UCProperty更新委托
        /// </summary>
        Action<object[]> RegNormalUCPropertyNotify { get; set; }
    }
}
