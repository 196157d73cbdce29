namespace SendCardManager.Mode
{
    /// <summary>The 3D source a sending card is set to.</summary>
    public enum VideoSource3D
    {
        Normal,
        HD3D,
        FHD3D,
    }
}
