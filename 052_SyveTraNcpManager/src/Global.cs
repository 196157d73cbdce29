namespace Nova.Lct.Framework.Global
{
    /// <summary>State the whole program shares.</summary>
    public static class Global
    {
        /// <summary>True while a cabinet (NCP) firmware update runs.</summary>
        public static bool IsNCPUpdate { get; set; }
    }
}
