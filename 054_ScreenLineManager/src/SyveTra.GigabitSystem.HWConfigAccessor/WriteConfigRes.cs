/*
 * Outcome of a redundancy configuration write, given to SendReduInfo's callback.
 */
namespace SyveTra.GigabitSystem.HWConfigAccessor
{
    public enum WriteConfigRes
    {
        Success,
        Fail,
    }
}
