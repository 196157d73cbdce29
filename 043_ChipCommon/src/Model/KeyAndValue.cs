namespace ChipCommon.Model
{
    /// <summary>
    /// 记录下列表选项对应的值  为了减少数据和数量 现在统一用它来记录 无论是idriver 还是 M2.. 这种与下拉列表项相对应的值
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
