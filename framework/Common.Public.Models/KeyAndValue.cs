namespace Common.Public.Models
{
    /// <summary>
    /// A list entry: the index in its list, the value it stands for and the name shown
    /// (ChipCommon.Model.KeyAndValue is the same entry for the chip pages).
    /// </summary>
    public class KeyAndValue
    {
        /// <summary>
        /// 具体的值
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 记录的下拉列表的索引
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// 显示的值
        /// </summary>
        public string DispalyName { get; set; }

        /// <summary>
        /// List controls show DispalyName through this; a null name shows as blank text.
        /// </summary>
        public override string ToString()
        {
            return DispalyName;
        }
    }
}
