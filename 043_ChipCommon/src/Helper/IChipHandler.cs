/*
 * Declares how chip register data is sent: TriggerChipEvent takes one tuple or a list of them, and
 * OnChipEvent hands subscribers lists of the same tuple shape.
 */
using System;
using System.Collections.Generic;

namespace ChipCommon.Helper
{
    public interface IChipHandler
    {
        /// <summary>
        /// 芯片处理函数
        /// <para>传入参数为Tuple（寄存器地址，数据列表，数据长度）</para>
        /// </summary>
        event Action<List<Tuple<uint, byte[], int>>> OnChipEvent;

        /// <summary>
        /// 驱动芯片发送接口
        /// <para>传入参数为Tuple（寄存器地址，数据列表，数据长度）</para>
        /// </summary>
        void TriggerChipEvent(List<Tuple<uint, byte[], int>> data);

        /// <summary>
        /// 驱动芯片发送接口
        /// <para>传入参数为Tuple（寄存器地址，数据列表，数据长度）</para>
        /// </summary>
        void TriggerChipEvent(Tuple<uint, byte[], int> data);
    }
}
