/*
 * Declares a generic capability update taking any arguments and returning an untyped object.
 */
namespace ChipCommon.Interfaces
{
    public interface IUpdateCapability
    {
        object UpdateCapability<T>(params object[] param);
    }
}
