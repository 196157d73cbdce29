namespace LCT.Global.Global
{
    /// <summary>Load work mode of a sending card.</summary>
    public enum CurWorkMode
    {
        Unknown,
        thinLEDWork,
    }
}
