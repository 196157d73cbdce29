using System;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Arrays joined and cut into new arrays (the items themselves are not copied).
    /// </summary>
    public static class ArrayUtils
    {
        public static byte[] Append(byte[] first, byte[] second)
        {
            return AppendRefrence(first ?? new byte[0], second ?? new byte[0]);
        }

        public static T[] AppendRefrence<T>(T[] array, T item)
        {
            return AppendRefrence(array, new[] { item });
        }

        public static T[] AppendRefrence<T>(T[] first, T[] second)
        {
            T[] result = new T[first.Length + second.Length];
            Array.Copy(first, result, first.Length);
            Array.Copy(second, 0, result, first.Length, second.Length);
            return result;
        }

        public static T[] CopyRefrence<T>(T[] array)
        {
            return (T[])array.Clone();
        }

        /// <summary>A copy of the array (null stays null).</summary>
        public static T[] Copy<T>(this T[] array)
        {
            return (T[])array?.Clone();
        }

        /// <summary>The items from start (included) to end (excluded; the array's end when omitted).</summary>
        public static T[] SliceRefrence<T>(T[] array, int start, int end = -1)
        {
            int stop = end < 0 ? array.Length : end;
            T[] result = new T[stop - start];
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }
    }
}
