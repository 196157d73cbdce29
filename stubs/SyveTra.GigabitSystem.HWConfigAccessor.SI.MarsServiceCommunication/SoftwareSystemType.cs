// Part of the stand-in for the Windows-message adapter to the Mars service: the tools that
// register with it.
namespace SyveTra.GigabitSystem.HWConfigAccessor.SI.MarsServiceCommunication
{
    public enum SoftwareSystemType
    {
        LCT,
    }
}
