namespace DistributeLoadProgram
{
    /// <summary>
    /// Tags of this page's requests: the page's frame tag, "_", then the interface string that
    /// names the request (and is its key in the language table).
    /// </summary>
    public static class StaticTag
    {
        public const string FrmTag = "LoadProPage";

        private const char Separator = '_';

        public const string LoadProPage_ReadDistributeModle = FrmTag + "_ReadDistributeModle";
        public const string LoadProPage_ReadDistributeAppFPGAVer = FrmTag + "_ReadDistributeAppFPGAVer";
        public const string LoadProPage_ReadDistributeFPGADescription = FrmTag + "_ReadDistributeFPGADescription";
        public const string LoadProPage_ReadDistributeGlodenFPGAVer = FrmTag + "_ReadDistributeGlodenFPGAVer";
        public const string LoadProPage_SendDistributeFPGAProgramFile = FrmTag + "_SendDistributeFPGAProgramFile";
        public const string LoadProPage_SetDistributeSaveFPGAToApp = FrmTag + "_SetDistributeSaveFPGAToApp";
        public const string LoadProPage_SetDistributeSaveFPGAToGloden = FrmTag + "_SetDistributeSaveFPGAToGloden";

        /// <summary>The frame tag of a tag: what stands before the first separator ("" when there is none).</summary>
        public static string GetFrmTagFromTag(string tag)
        {
            int at = tag == null ? -1 : tag.IndexOf(Separator);
            return at < 0 ? "" : tag.Substring(0, at);
        }

        /// <summary>The interface string of a tag: what follows the first separator (the whole tag when there is none).</summary>
        public static string GetInterfaceStringFromTag(string tag)
        {
            int at = tag == null ? -1 : tag.IndexOf(Separator);
            return at < 0 ? tag : tag.Substring(at + 1);
        }
    }
}
