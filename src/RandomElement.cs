using UnityEngine;

namespace Ice.Extensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// One element picked with UnityEngine.Random.
        /// </summary>
        public static T RandomElement<T>(this T[] array)
        {
            return array[Random.Range(0, array.Length)];
        }
    }
}
