using System.Collections.Generic;
using ScanBoardAccessor.Opration;

namespace ThirdGenProtocolLib.Common
{
    /// <summary>
    /// Third-generation packets merged into one bin (the "RCCB" bundle BinOperate builds), to be
    /// sent with IDataAccessor.SendBinData.
    /// </summary>
    public static class PackageRequestV3Extension
    {
        public static PackageRequestV3 ToBinPackage(this List<PackageRequestV3> packages)
        {
            return new BinOperate().GetPackageV3Bin(packages);
        }
    }
}
