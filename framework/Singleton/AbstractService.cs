namespace Singleton
{
    /// <summary>
    /// Base of the program's services: each service is a process-wide singleton.
    /// </summary>
    public abstract class AbstractService<T> : NormalSingleton<T> where T : class
    {
    }
}
