namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Waiting helpers.
    /// </summary>
    public static class ThreadUtils
    {
    }
}
