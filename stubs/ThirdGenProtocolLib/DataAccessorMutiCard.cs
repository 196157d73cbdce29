// Stand-in for the third-generation data accessor of the anti-jam (multi-card) controllers: the
// controller's transport differs, the cards it reaches are the same stand-in device.
using Stubs.Device;

namespace ThirdGenProtocolLib
{
    public class DataAccessorMutiCard : DataAccessor
    {
        public DataAccessorMutiCard()
        {
        }

        public DataAccessorMutiCard(DeviceStore store)
            : base(store)
        {
        }
    }
}
