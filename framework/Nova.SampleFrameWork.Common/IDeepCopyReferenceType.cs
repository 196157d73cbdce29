namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// An object that copies all its values into another instance of T.
    /// </summary>
    public interface IDeepCopyReferenceType<T>
    {
        bool CopyTo(T obj);
    }
}
