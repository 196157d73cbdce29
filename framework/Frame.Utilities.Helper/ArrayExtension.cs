using System;

namespace Frame.Utilities.Helper
{
    public static class ArrayExtension
    {
        /// <summary>
        /// The elements from start to the end of the array, as a new array.
        /// </summary>
        public static T[] Slice<T>(this T[] source, int start)
        {
            T[] result = new T[source.Length - start];
            Array.Copy(source, start, result, 0, result.Length);
            return result;
        }
    }
}
