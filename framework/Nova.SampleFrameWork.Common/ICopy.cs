namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// An object that copies its values into another of its kind.
    /// </summary>
    public interface ICopy
    {
        bool CopyTo(object obj);
    }
}
