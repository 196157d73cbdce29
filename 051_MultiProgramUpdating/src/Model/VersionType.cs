/*
 * Version kinds Mainline and Custom, fixed to 1 and 2.
 */
namespace MultiProgramUpdating.Model
{
    public enum VersionType
    {
        Mainline = 1,
        Custom = 2,
    }
}
