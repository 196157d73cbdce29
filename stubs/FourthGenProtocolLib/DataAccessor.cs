// Stand-in for the fourth-generation protocol library's data accessor: packets go to the
// stand-in device (DeviceStore) by tag and offset, mapped as StoreDataAccessor.V4Address says.
using Stubs.Device;

namespace FourthGenProtocolLib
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
