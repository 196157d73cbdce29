namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The kinds of point (LED) detection a receiving card supports.
    /// </summary>
    public enum HWDetectPointType
    {
        Agold,
        Bgold,
        Cgold,
        Wei,
    }
}
