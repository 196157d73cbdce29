using FourthGenProtocolLib;

namespace Nova.DMLayer.Common.Data
{
    /// <summary>
    /// A chip's data as the fourth-generation protocol sends it: the bytes, the tag (parameter
    /// block) and offset they go to, and the pauses around the send.
    /// </summary>
    public class PackageRequest : PackageRequestV4
    {
    }
}
