namespace ChipCommon.Interfaces
{
    using ChipCommon.Model;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// UCProperty更新
    /// </summary>
    public interface IUCPropertyNotify
    {
        /// <summary>
        /// UCProperty更新委托
        /// </summary>
        Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

        /// <summary>
        /// 设置控件值
        /// </summary>
        /// <param name="register"></param>
        void SetUCPropertyValue(Register register);

        /// <summary>
        /// 设置全部寄存器为标准模式
        /// </summary>
        /// <param name="registers"></param>
        void SetAllRegisterToNormalMode(List<Register> registers);

        /// <summary>
        /// 从接收卡更新数据
        /// </summary>
        void UpdateDataFromRecvcard();
    }
}
