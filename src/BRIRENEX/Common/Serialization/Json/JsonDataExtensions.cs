using System;
using System.Collections;
using System.Collections.Generic;

namespace BRIRENEX.Common.Serialization.Json
{
    /// <summary>
    /// The members that the code calls on JsonData and LitJson's JsonData does not have.
    /// </summary>
    public static class JsonDataExtensions
    {
        extension(JsonData data)
        {
            /// <summary>
            /// The object's keys and values as a non-generic dictionary. Enumerating it gives
            /// DictionaryEntry items, each with a string key and a JsonData value (null for a JSON
            /// null). Reading it on an array or a primitive throws InvalidOperationException.
            /// </summary>
            public IDictionary Map
            {
                get
                {
                    return (IDictionary)data;
                }
            }
        }

        /// <summary>
        /// The elements of a JSON array, in order.
        /// </summary>
        /// <exception cref="InvalidOperationException">The data is not an array.</exception>
        public static IList<JsonData> GetArray(this JsonData data)
        {
            if (!data.IsArray)
            {
                throw new InvalidOperationException("Instance of JsonData is not an array");
            }

            var items = new List<JsonData>(data.Count);
            for (var i = 0; i < data.Count; i++)
            {
                items.Add(data[i]);
            }

            return items;
        }

        /// <summary>
        /// The boxed value of a primitive: a string, an int (numbers that fit in 32 bits), a long,
        /// a double or a bool. An object or an array has no primitive value and gives null.
        /// </summary>
        public static object GetPrimitiveValue(this JsonData data)
        {
            if (data.IsString)
            {
                return (string)data;
            }

            if (data.IsInt)
            {
                return (int)data;
            }

            if (data.IsLong)
            {
                return (long)data;
            }

            if (data.IsDouble)
            {
                return (double)data;
            }

            if (data.IsBoolean)
            {
                return (bool)data;
            }

            return null;
        }
    }
}
