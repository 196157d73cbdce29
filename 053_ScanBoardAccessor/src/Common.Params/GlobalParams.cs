namespace Common.Params
{
    /// <summary>
    /// Program-wide flags of the current session.
    /// </summary>
    public static class GlobalParams
    {
        /// <summary>Whether the card in use was imported from another program's file.</summary>
        public static bool ImportFromOther { get; set; }
    }
}
