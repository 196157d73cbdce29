using System.Collections.Concurrent;

namespace FrameWork.GlobalCommon.CommonMethods
{
    public static class ConcurrentDictionaryExtension
    {
        /// <summary>
        /// Adds the value under key, or replaces the value already there.
        /// </summary>
        public static TValue AddOrUpdate<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            return dictionary.AddOrUpdate(key, value, (k, old) => value);
        }
    }
}
