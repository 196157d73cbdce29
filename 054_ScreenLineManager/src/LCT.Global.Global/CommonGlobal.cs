namespace LCT.Global.Global
{
    /// <summary>State the control commands share.</summary>
    public static class CommonGlobal
    {
        /// <summary>Work mode read at the last screen configuration of a two-million-pixel card.</summary>
        public static CurWorkMode TwoMillionMode { get; set; }
    }
}
