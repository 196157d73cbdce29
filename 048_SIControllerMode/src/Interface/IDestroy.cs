/*
 * Contract for objects that release their own resources through DestroySelf.
 */
namespace SI.ControllerMode.Interface
{
    public interface IDestroy
    {
        void DestroySelf();
    }
}
