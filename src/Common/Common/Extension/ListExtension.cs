using System.Collections.Generic;

namespace SYLERO.CarManager.ServiceHost.Common.Extension
{
    /// <summary>
    /// List扩展
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// 是否为空
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            // Both null and zero count are treated as empty; a list holding only null items is not
            // empty.
            return (null == list || 0 == list.Count);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            // The concrete-type overloads are the more specific match for List, array and
            // Dictionary receivers; all of them behave the same.
            return (null == list || 0 == list.Count);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            // Arrays use Length; ApiResultCodeHelper calls this on the FieldInfo array.
            return (null == array || 0 == array.Length);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        /// <typeparam name="TK"></typeparam>
        /// <typeparam name="TV"></typeparam>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<TK, TV>(this IDictionary<TK, TV> dic)
        {
            // A dictionary with keys but null values is not empty.
            return (null == dic || 0 == dic.Count);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        /// <typeparam name="TK"></typeparam>
        /// <typeparam name="TV"></typeparam>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<TK, TV>(this Dictionary<TK, TV> dic)
        {
            return (null == dic || 0 == dic.Count);
        }
    }
}
