namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// The single instance of T, under the name the chip code imports; the same instance as
    /// Singleton.NormalSingleton&lt;T&gt;.
    /// </summary>
    public class NormalSingleton<T> : Singleton.NormalSingleton<T> where T : class, new()
    {
    }
}
