/*
 * Outcome of a background save, passed to the save callback.
 */
namespace SyveTra.GigabitSystem.CommonInfoAccessor
{
    public enum CommonInfoCompeleteResult
    {
        OK,
        Fail,
    }
}
