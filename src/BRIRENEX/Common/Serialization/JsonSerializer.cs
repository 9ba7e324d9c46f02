using BRIRENEX.Common.Serialization.Json;

namespace BRIRENEX.Common.Serialization
{
    /// <summary>
    /// Entry points for turning server text into data objects and objects into JSON text, all
    /// through JsonMapper.Default.
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// Parses an object or an array. Malformed text throws JsonException.
        /// </summary>
        public static JsonData CreateDataObj(string json)
        {
            return JsonMapper.Default.ToObject(json);
        }

        /// <summary>
        /// Maps the text onto a new T. Empty text gives null for a class. Malformed text, or a value
        /// that can't go into its member, throws JsonException.
        /// </summary>
        public static T CreateDataObj<T>(this string json)
        {
            return JsonMapper.Default.ToObject<T>(json);
        }

        /// <summary>
        /// Maps already parsed data, such as one element of an array, onto a new T.
        /// </summary>
        public static T CreateDataObj<T>(JsonData jsonData)
        {
            return JsonMapper.Default.ToObject<T>(jsonData);
        }

        public static string CreateJson(object obj)
        {
            return JsonMapper.Default.ToJson(obj);
        }
    }
}
