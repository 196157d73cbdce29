using System;

namespace Singleton
{
    /// <summary>
    /// One shared instance of T per process, made on first use. Classes derive from it
    /// (SelectedEquipmentManager.Instance) or name it directly (NormalSingleton&lt;T&gt;.Instance);
    /// both reach the same object.
    /// </summary>
    public class NormalSingleton<T> where T : class
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
