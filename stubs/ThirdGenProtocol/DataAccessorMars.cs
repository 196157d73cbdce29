// Stand-in for the third-generation data accessor of the Mars link service: packets reach the
// stand-in device (Stubs.Device.DeviceStore) as through ThirdGenProtocolLib.DataAccessor; a bin
// fetched from a controller is split back into its packets.
using System.Collections.Generic;
using ProtocalLibComomon;
using Stubs.Device;
using ThirdGenProtocolLib;

namespace ThirdGenProtocol
{
    public class DataAccessorMars : DataAccessor
    {
        public DataAccessorMars()
        {
        }

        public DataAccessorMars(DeviceStore store)
            : base(store)
        {
        }

        /// <summary>The packets of an "RCCB" bin, one per record; empty when the data is not one.</summary>
        public List<IPackage> ChangeBinToPackages(byte[] bin)
        {
            var packages = new List<IPackage>();
            List<(uint Address, byte[] Data)> records;
            if (TryParseBin(bin, out records))
            {
                records.ForEach(r => packages.Add(new PackageRequestV3 { ScanboardAddr = r.Address, DataThree = r.Data }));
            }
            return packages;
        }
    }
}
