namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// How an icon fits its place: Clip draws it at its size, cut to the row.
    /// </summary>
    public enum ImageScaleMode
    {
        Clip
    }
}
