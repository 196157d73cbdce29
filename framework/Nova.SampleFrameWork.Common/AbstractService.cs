namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// A process-wide service, under the name some parts import: the same singleton as
    /// Singleton.AbstractService&lt;T&gt; (T.Instance and NormalSingleton&lt;T&gt;.Instance reach
    /// one object).
    /// </summary>
    public abstract class AbstractService<T> : Singleton.AbstractService<T> where T : class
    {
    }
}
