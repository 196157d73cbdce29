/*
 * Index and RegisterValue both store through ViewModelBase.Set, which raises PropertyChanged only
 * when the new value differs from the stored one, so bound views refresh only on real changes.
 */
using GalaSoft.MvvmLight;

namespace ChipCommon.Model
{
    /// <summary>
    /// 用于记录源码的寄存器，相当于Index与Value的二元组
    /// </summary>
    public class CodeRegister : ViewModelBase
    {
        /// <summary>
        /// 寄存器的序号
        /// </summary>
        private int index;
        /// <summary>
        /// 寄存器的值
        /// </summary>
        private int registerValue;

        public int Index
        {
            get { return index; }
            set
            {
                this.Set(() => this.Index, ref index, value);
            }
        }

        public int RegisterValue
        {
            get { return registerValue; }
            set
            {
                this.Set(() => this.RegisterValue, ref registerValue, value);
            }
        }
    }
}
