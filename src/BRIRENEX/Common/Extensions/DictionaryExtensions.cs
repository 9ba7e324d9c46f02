using System.Collections.Generic;
using System.Linq;

namespace BRIRENEX.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The pair at the given position in the dictionary's enumeration order.
        /// </summary>
        public static KeyValuePair<TKey, TValue> GetElementAt<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, int index)
        {
            return dictionary.ElementAt(index);
        }

        /// <summary>
        /// The value stored under key, or the type's default (null for classes) when the key is
        /// missing.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return key != null && dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
