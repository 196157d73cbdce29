using System.Collections.Generic;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Lists made from arrays.
    /// </summary>
    public static class ListUtils
    {
        public static List<T> ToList<T>(T[] array)
        {
            return new List<T>(array ?? new T[0]);
        }
    }
}
