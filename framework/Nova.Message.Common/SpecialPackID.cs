namespace Nova.Message.Common
{
    /// <summary>Marks of special packages (PackageRequestWrite.Reserved2).</summary>
    public enum SpecialPackID : byte
    {
        /// <summary>Makes the sending cards store their parameters in flash.</summary>
        SAVE_PARAMS_ID = 1,
    }
}
