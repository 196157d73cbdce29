namespace LightspotCorrectionTool
{
    /// <summary>How LEDs are picked in the simulation view.</summary>
    public enum SelectType
    {
        None,
        /// <summary>A click picks (or drops) one LED.</summary>
        Point,
        /// <summary>The click mode as the click and move handlers name it.</summary>
        Single = Point,
        Rect,
        Circle,
    }
}
