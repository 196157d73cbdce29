using System;

namespace GrayScaleInfo
{
    /// <summary>
    /// One row of an OE table. OEFileCreator keeps a list of them and reads no member.
    /// </summary>
    [Serializable]
    public class OETableItem
    {
    }
}
