namespace Nova.DMLayer.Object
{
    /// <summary>
    /// How a frame-rate preset gives its rate: one fixed value, or a range.
    /// </summary>
    public enum FrequencyTypeEnum
    {
        Fixed,
        FFCChip
    }
}
