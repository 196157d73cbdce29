/*
 * Bindable register holding channel values R, G and B plus a value V, with an index and
 * per-channel descriptions for display. Setting R, G, B or V to a new value stores it through
 * ViewModelBase.Set and then calls ActionValue. While IsUpdate is true, it then also calls
 * ActionValue2 and ActionValue3, in that order. The three callbacks are excluded from JSON, so a
 * deserialized register has none attached until a caller sets them again.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;

namespace ChipCommon.Model
{
    /// <summary>
    /// Register(寄存器对象)
    /// </summary>
    [Serializable]
    public class Register : ViewModelBase
    {
        /// <summary>
        /// 当 R G B V 发生变化时候触发
        /// </summary>
        [JsonIgnore]
        public Action<Register> ActionValue;

        /// <summary>
        /// 当 R G B V 发生变化时候触发
        /// </summary>
        [JsonIgnore]
        public Action<Register> ActionValue2;
        /// <summary>
        /// 当R G B V 发生变化时候触发
        /// </summary>
        [JsonIgnore]
        public Action<Register> ActionValue3 { get; set; }

        int index;
        public int Index
        {
            get { return index; }
            set
            {
                Set(() => Index, ref index, value);
                // IndexMsg is refreshed after the Set so it reads the new Index as a decimal
                // string; writing IndexMsg directly does not change Index.
                IndexMsg = Index.ToString();
            }
        }

        string indexMsg;
        public string IndexMsg
        {
            get { return indexMsg; }
            set
            {
                Set(() => IndexMsg, ref indexMsg, value);
            }
        }               
       
        //99999为无效值，防止和默认值（0）冲突
        uint r=99999;
        /// <summary>
        /// R, G and B start at 99999, so a first assignment of 0 still counts as a change and fires
        /// the callbacks, whereas V starts at 0 and a first assignment of 0 fires nothing.
        /// </summary>
        public uint R
        {
            get
            {            
                return r;
            }
            set
            {
                // An equal value returns before Set, so it raises no PropertyChanged and calls no
                // callback.
                if (value == r)
                    return;
                Set(() => R, ref r, value);
                // ActionValue fires even when IsUpdate is false; clearing IsUpdate suppresses only
                // ActionValue2 and ActionValue3.
                ActionValue?.Invoke(this);
                if (IsUpdate)
                {
                    ActionValue2?.Invoke(this);
                    ActionValue3?.Invoke(this);
                }
            }
        }
        //99999为无效值，防止和默认值（0）冲突
        uint g = 99999;
        public uint G
        {
            get
            {
                return g;
            }
            set
            {
                if (value == g)
                    return;
                Set(() => G, ref g, value);
                ActionValue?.Invoke(this);

                if (IsUpdate)
                {
                    ActionValue2?.Invoke(this);
                    ActionValue3?.Invoke(this);
                }
            }
        }
        //99999为无效值，防止和默认值（0）冲突
        uint b = 99999;
        public uint B
        {
            get
            {
                return b;
            }
            set
            {
                if (value == b)
                    return;
                Set(() => B, ref b, value);
                ActionValue?.Invoke(this);
                if (IsUpdate)
                {
                    ActionValue2?.Invoke(this);
                    ActionValue3?.Invoke(this);
                }
            }
        }
        uint v = 0;
        public uint V
        {
            get
            {
                return v;
            }
            set
            {
                if (value == v)
                    return;
                Set(() => V, ref v, value);
                ActionValue?.Invoke(this);
                if (IsUpdate)
                {
                    ActionValue2?.Invoke(this);
                    ActionValue3?.Invoke(this);
                }
            }
        }
        /// <summary>
        /// Fires only ActionValue, without changing any value and regardless of IsUpdate.
        /// </summary>
        public void Action()
        {
            ActionValue?.Invoke(this);
        }
        bool isShowInUI = true;
        public bool IsShowInUI
        {
            get { return isShowInUI; }
            set
            {
                Set(() => IsShowInUI, ref isShowInUI, value);
            }
        }

        string _RDesc;
        public string RDesc
        {
            get
            {               
                return _RDesc;
            }
            set
            {
                Set(() => RDesc, ref _RDesc, value);
            }
        }
        string _GDesc;
        public string GDesc
        {
            get
            {
                return _GDesc;
            }
            set
            {
                Set(() => GDesc, ref _GDesc, value);
            }
        }
        string _BDesc;
        public string BDesc
        {
            get
            {
                return _BDesc;
            }
            set
            {
                Set(() => BDesc, ref _BDesc, value);
            }
        }

        /// <summary>
        /// IsUpdate is a plain auto-property that defaults to true, so toggling it raises no
        /// PropertyChanged and only affects callbacks on later value changes.
        /// </summary>
        public bool IsUpdate { get; set; } = true;
        /// <summary>
        /// 扫描周期内点乘梯形图时用到此变量
        /// </summary>
        public bool IsScan02Reg { get; set; } = false;
    }
}
