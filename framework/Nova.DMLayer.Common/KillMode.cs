namespace Nova.DMLayer.Common
{
    /// <summary>
    /// A receiving card's display: on, or black (0xFF).
    /// </summary>
    public enum KillMode
    {
        Normal = 0,
        Kill = 0xFF,
    }
}
