// Stand-in for the controller hardware (see DeviceStore): the kinds of card it holds.
namespace Stubs.Device
{
    public enum DeviceKind
    {
        SendingCard,
        ReceivingCard,
        FunctionCard,
        Distributor,
    }
}
