namespace Common.Public.Enums
{
    /// <summary>
    /// Where a cabinet's parameters are read from: the card (or an rcfgx file), or an rcfgx2 file.
    /// </summary>
    public enum ImportFileType
    {
        RcfgxFile,
        Rcfgx2File,
    }
}
