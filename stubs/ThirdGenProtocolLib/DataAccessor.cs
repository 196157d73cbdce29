// Stand-in for the third-generation protocol library's data accessor: packets go to the
// stand-in device (DeviceStore) at their card address (see Stubs.Device.StoreDataAccessor).
using Stubs.Device;

namespace ThirdGenProtocolLib
{
    public class DataAccessor : StoreDataAccessor
    {
        public DataAccessor()
            : this(DeviceStore.Instance)
        {
        }

        public DataAccessor(DeviceStore store)
            : base(store)
        {
        }
    }
}
