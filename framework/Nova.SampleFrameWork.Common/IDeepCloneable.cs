namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// An object that makes a full copy of itself.
    /// </summary>
    public interface IDeepCloneable<T>
    {
        T Clone();
    }
}
