/*
 * Links a register user control to a list of Register objects, so that edits in the control are
 * written into register bit fields. The control's DataContext must implement IUCPropertyNotify.
 * Its UCPropertyNotify event feeds UCPropertyNotifyEvent, and AddRegister gives each register the
 * context's SetUCPropertyValue so values can flow back to the control. Init, AddUCNotify,
 * RemoveUCNotify and ClearReference attach or detach that handler, and ClearReference also
 * releases the control's visual tree. UC_Resister should be set before Init or AddRegister, and
 * Registers must be assigned before any event or AddRegister call.
 */
using ChipCommon.Interfaces;


using Newtonsoft.Json;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Commom.Helper;
using Nova.SampleFrameWork.Common;
using Nova.DMLayer.Common;
using Common.Controls;

namespace ChipCommon.Model
{
    /// <summary>
    /// 寄存器模型
    /// 【添加寄存器】
    /// 1、添加一个寄存器模型
    /// 2、在此模型的配置中初始化寄存器模型的寄存器集合
    /// </summary>
    [Serializable]
    public class RegisterModel
    {
        /// <summary>
        /// Unsubscribes before subscribing, so repeated calls leave a single handler attached
        /// instead of stacking duplicates that would apply each change several times.
        /// </summary>
        public void Init()
        {
            if (UC_Resister!=null)
            {
                // The hard cast throws InvalidCastException if the DataContext does not implement
                // IUCPropertyNotify; a null DataContext gives null and a NullReferenceException on
                // the next line.
                IUCPropertyNotify ucBase = (IUCPropertyNotify)UC_Resister.DataContext;
                ucBase.UCPropertyNotify -= UCPropertyNotifyEvent;
                IUCPropertyNotify ucBaseV2 = (IUCPropertyNotify)UC_Resister.DataContext;
                ucBaseV2.UCPropertyNotify += UCPropertyNotifyEvent;
            }
          
        }
        public void RemoveUCNotify()
        {
            if (UC_Resister != null)
            {
                IUCPropertyNotify ucBase = (IUCPropertyNotify)UC_Resister.DataContext;
                ucBase.UCPropertyNotify -= UCPropertyNotifyEvent;
            }
        }
        /// <summary>
        /// Has no duplicate guard: calling it twice attaches the handler twice, so pair each call
        /// with RemoveUCNotify.
        /// </summary>
        public void AddUCNotify()
        {
            if (UC_Resister != null)
            {
                IUCPropertyNotify ucBase = (IUCPropertyNotify)UC_Resister.DataContext;
                ucBase.UCPropertyNotify += UCPropertyNotifyEvent;
            }
        }

        /// <summary>
        /// 点击切换UI通知监听
        /// </summary>
        public void ClearReference()
        {
            var ucCommon = UC_Resister;
            if (ucCommon == null)
            {
                return ;
            }
            // Returns quietly when the DataContext is null or of another type, unlike the hard
            // casts in the other methods.
            if (!(ucCommon.DataContext is IUCPropertyNotify ucBase))
            {
                return;
            }
            ucBase.UCPropertyNotify -= UCPropertyNotifyEvent;

            // Every FrameworkElement descendant is released first, and then the control itself.
            var listChildren = ucCommon.GetVisualChilds<FrameworkElement>();
            foreach (var c in listChildren)
            {
                c.ReleseElement();
            }
            ucCommon.ReleseElement();
        }
        public RegisterModel() { }
        /// <summary>
        /// 寄存器UC
        /// </summary>
        [JsonIgnore]
        public UserControl UC_Resister { set; get; }
        /// <summary>
        /// 寄存器集合
        /// </summary>
        /// <value> regsiters.</value>
        public List<Register> Registers { set; get; }

        /// <summary>
        /// UC属性改变通知事件
        /// </summary>
        void UCPropertyNotifyEvent(List<ChipCommon.Interfaces.UCPropertyNotifyModel> register)
        {
            // Null or empty batches are ignored.
            if (register == null || register.Count == 0) return;
            foreach (var r in register)
            {
                // An index past the end returns from the whole method, so later entries in the
                // same batch are not applied. With an empty Registers list every index returns
                // here, while a negative index passes this check and throws in the indexer below.
                if(r.Index> Registers.Count-1)
                {
                    return;
                }
                // Each channel case writes r.Value into bits StartBitIndex..EndBitIndex of that
                // channel. The value is cast to ushort before it is widened to uint, so only
                // values that fit in 16 bits pass through unchanged.
                if (r.RGBType == RGBType.R)
                {
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].R = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].R, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
                else if (r.RGBType == RGBType.G)
                {
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].G = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].G, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
                else if (r.RGBType == RGBType.B)
                {
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].B = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].B, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
                else if (r.RGBType == RGBType.V)
                {
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].V = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].V, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
                else if (r.RGBType == RGBType.None)
                {
                    // None carries no bit data and runs the register's Action instead.
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].Action();
                    }
                }
                else if (r.RGBType == RGBType.RGB)
                {
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].R = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].R, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                        Registers[r.Index].G = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].G, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                        Registers[r.Index].B = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].B, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
                else
                {
                    // Any other RGBType writes all four channels, V included.
                    if (r.Index < Registers.Count)
                    {
                        Registers[r.Index].R = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].R, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                        Registers[r.Index].G = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].G, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                        Registers[r.Index].B = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].B, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                        Registers[r.Index].V = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(Registers[r.Index].V, (byte)r.StartBitIndex, (byte)r.EndBitIndex, (uint)(ushort)r.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 添加寄存器到集合中
        /// </summary>
        public void AddRegister( Register r)
        {
            // Without a control, the register's ActionValue is left as it was.
            if (UC_Resister != null)
            {
                r.ActionValue = ((IUCPropertyNotify)UC_Resister.DataContext).SetUCPropertyValue;
            }
            // Throws if Registers was never assigned, because the parameterless constructor does
            // not create the list.
            Registers.Add(r);
        }
    }
}
