namespace ChipCommon.Model
{
    /// <summary>
    /// 记录下列表选项对应的值  为了减少数据和数量 现在统一用它来记录 无论是idriver 还是 M2.. 这种与下拉列表项相对应的值
    /// (the entry is Common.Public.Models.KeyAndValue, which the image-quality model shares)
    /// </summary>
    public class KeyAndValue : Common.Public.Models.KeyAndValue
    {
    }

}
