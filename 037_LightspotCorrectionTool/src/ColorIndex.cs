namespace LightspotCorrectionTool
{
    /// <summary>The colour being corrected (m_iColor); White is all three at once.</summary>
    public enum ColorIndex
    {
        Red,
        Green,
        Blue,
        White,
    }
}
