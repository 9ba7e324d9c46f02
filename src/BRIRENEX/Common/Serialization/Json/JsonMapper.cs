using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using cyreno.Unity.Infrastructure.Extensions;
using LitJson;

namespace BRIRENEX.Common.Serialization.Json
{
    /// <summary>
    /// Maps JSON text to objects and back. Text is read and written by LitJson; objects are mapped
    /// through their public properties and fields, each under its JsonDataMember name or else its
    /// own name, skipping those marked JsonDataMemberIgnore. Numbers are converted to the member's
    /// type where they fit (an int into a long, float or double, a double into a float), and a
    /// numeric string into a number. A DateTime is written as ISO 8601 text. Keys missing from the
    /// JSON leave the member as the constructor set it; keys with no member are skipped.
    /// </summary>
    public class JsonMapper : IJsonMapper
    {
        private const int MaxNestingDepth = 100;

        private static readonly IJsonMapper DefaultMapper = new JsonMapper();

        private readonly object _syncRoot = new object();

        /// <summary>
        /// Mapped members by type, each with its JSON key, built on the type's first use.
        /// </summary>
        private readonly IDictionary<Type, IList<KeyValuePair<string, MemberInfo>>> _membersByType = new Dictionary<Type, IList<KeyValuePair<string, MemberInfo>>>();

        private readonly IDictionary<Type, Action<object, JsonWriter>> _exporters = new Dictionary<Type, Action<object, JsonWriter>>();

        /// <summary>
        /// Importers by the JSON value's type, then by the member's type.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<Type, Func<object, object>>> _importers = new Dictionary<Type, IDictionary<Type, Func<object, object>>>();

        public static IJsonMapper Default
        {
            get
            {
                return DefaultMapper;
            }
        }

        #region IJsonMapper

        public string ToJson(object obj)
        {
            var writer = new JsonWriter();
            WriteValue(obj, writer, 0);

            return writer.ToString();
        }

        /// <summary>
        /// Parses an object or an array. Empty text gives a JsonData of type None; malformed text
        /// throws JsonException.
        /// </summary>
        public JsonData ToObject(string json)
        {
            return global::LitJson.JsonMapper.ToObject(json);
        }

        /// <summary>
        /// Empty text gives default(T), so null for a class.
        /// </summary>
        public T ToObject<T>(string json)
        {
            return ToObject<T>(ToObject(json));
        }

        public T ToObject<T>(JsonData jsonData)
        {
            return (T)ReadValue(typeof(T), jsonData, 0);
        }

        /// <summary>
        /// From now on, values of type T are written by the exporter instead of member by member.
        /// </summary>
        public void RegisterExporter<T>(ExporterFunc<T> exporter)
        {
            lock (_syncRoot)
            {
                _exporters[typeof(T)] = (obj, writer) => exporter((T)obj, writer);
            }
        }

        /// <summary>
        /// From now on, a JSON value read as TJson (string, int, long, double or bool) is turned
        /// into a TValue member by the importer.
        /// </summary>
        public void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            lock (_syncRoot)
            {
                IDictionary<Type, Func<object, object>> importersByValueType;
                if (!_importers.TryGetValue(typeof(TJson), out importersByValueType))
                {
                    importersByValueType = new Dictionary<Type, Func<object, object>>();
                    _importers[typeof(TJson)] = importersByValueType;
                }

                importersByValueType[typeof(TValue)] = value => importer((TJson)value);
            }
        }

        #endregion

        #region Reading

        private object ReadValue(Type type, JsonData json, int depth)
        {
            if (depth > MaxNestingDepth)
            {
                throw new JsonException("Max allowed object depth reached while trying to import to type " + type);
            }

            if (type == typeof(JsonData))
            {
                return json;
            }

            if (json == null || json.GetJsonType() == JsonType.None)
            {
                return DefaultValue(type);
            }

            var valueType = Nullable.GetUnderlyingType(type) ?? type;
            var typeWrapper = valueType.GetTypeWrapper();

            if (json.IsArray)
            {
                return ReadArray(valueType, typeWrapper, json, depth);
            }

            if (json.IsObject)
            {
                return ReadObject(valueType, typeWrapper, json, depth);
            }

            return ReadPrimitive(valueType, typeWrapper, json);
        }

        private object ReadPrimitive(Type type, ITypeWrapper typeWrapper, JsonData json)
        {
            var value = json.GetPrimitiveValue();
            var jsonValueType = value.GetType();

            var importer = GetImporter(jsonValueType, type);
            if (importer != null)
            {
                return importer(value);
            }

            if (type == typeof(object) || typeWrapper.IsAssignableFrom(jsonValueType))
            {
                return value;
            }

            try
            {
                if (typeWrapper.IsEnum)
                {
                    return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
                }

                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, jsonValueType, type), e);
            }
        }

        private object ReadArray(Type type, ITypeWrapper typeWrapper, JsonData json, int depth)
        {
            if (type == typeof(object))
            {
                return json;
            }

            Type elementType;
            IList list;

            if (typeWrapper.IsArray)
            {
                elementType = type.GetElementType();
                list = new List<object>();
            }
            else if (type.IsInterface && type.IsGenericType && type.GetGenericArguments().Length == 1 &&
                     typeWrapper.IsAssignableFrom(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0])))
            {
                // IList<T>, ICollection<T>, IEnumerable<T> and the like are filled as a List<T>.
                elementType = type.GetGenericArguments()[0];
                list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            }
            else
            {
                var listInterface = typeWrapper.GetInterface("System.Collections.Generic.IList`1", false);
                if (listInterface == null || typeWrapper.GetInterface("System.Collections.IList", false) == null)
                {
                    throw new JsonException(string.Format("Type {0} can't act as an array", type));
                }

                elementType = listInterface.GetGenericArguments()[0];
                list = (IList)Activator.CreateInstance(type, true);
            }

            foreach (var item in json.GetArray())
            {
                list.Add(ReadValue(elementType, item, depth + 1));
            }

            if (typeWrapper.IsArray)
            {
                var array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);

                return array;
            }

            return list;
        }

        private object ReadObject(Type type, ITypeWrapper typeWrapper, JsonData json, int depth)
        {
            if (type == typeof(object))
            {
                return json;
            }

            var dictionaryInterface = type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)
                ? type
                : typeWrapper.GetInterface("System.Collections.Generic.IDictionary`2", false);

            if (dictionaryInterface != null)
            {
                return ReadDictionary(type, dictionaryInterface, json, depth);
            }

            if (type == typeof(string) || type.IsPrimitive || typeWrapper.IsEnum || type.IsAbstract || type.IsInterface)
            {
                throw new JsonException(string.Format("Type {0} can't act as an object", type));
            }

            var instance = Activator.CreateInstance(type, true);

            foreach (var member in GetMembers(type))
            {
                if (!json.ContainsKey(member.Key) || !CanWrite(member.Value))
                {
                    continue;
                }

                var value = ReadValue(GetMemberType(member.Value), json[member.Key], depth + 1);
                SetMemberValue(member.Value, instance, value);
            }

            return instance;
        }

        private object ReadDictionary(Type type, Type dictionaryInterface, JsonData json, int depth)
        {
            var typeArguments = dictionaryInterface.GetGenericArguments();
            var keyType = typeArguments[0];
            var valueType = typeArguments[1];

            var dictionary = type.IsInterface
                ? (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType))
                : (IDictionary)Activator.CreateInstance(type, true);

            foreach (DictionaryEntry entry in json.Map)
            {
                var keyText = (string)entry.Key;
                var key = keyType == typeof(string)
                    ? keyText
                    : keyType.IsEnum ? Enum.Parse(keyType, keyText) : Convert.ChangeType(keyText, keyType, CultureInfo.InvariantCulture);

                dictionary[key] = ReadValue(valueType, (JsonData)entry.Value, depth + 1);
            }

            return dictionary;
        }

        private Func<object, object> GetImporter(Type jsonValueType, Type valueType)
        {
            lock (_syncRoot)
            {
                IDictionary<Type, Func<object, object>> importersByValueType;
                Func<object, object> importer;
                if (_importers.TryGetValue(jsonValueType, out importersByValueType) && importersByValueType.TryGetValue(valueType, out importer))
                {
                    return importer;
                }

                return null;
            }
        }

        private static object DefaultValue(Type type)
        {
            if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return Activator.CreateInstance(type);
            }

            return null;
        }

        #endregion

        #region Writing

        private void WriteValue(object obj, JsonWriter writer, int depth)
        {
            if (depth > MaxNestingDepth)
            {
                throw new JsonException("Max allowed object depth reached while trying to export from type " + (obj == null ? "null" : obj.GetType().ToString()));
            }

            if (obj == null)
            {
                writer.Write(null);
                return;
            }

            var jsonData = obj as JsonData;
            if (jsonData != null)
            {
                jsonData.ToJson(writer);
                return;
            }

            var type = obj.GetType();

            Action<object, JsonWriter> exporter;
            lock (_syncRoot)
            {
                _exporters.TryGetValue(type, out exporter);
            }

            if (exporter != null)
            {
                exporter(obj, writer);
                return;
            }

            if (WritePrimitive(obj, type, writer))
            {
                return;
            }

            var dictionary = obj as IDictionary;
            if (dictionary != null)
            {
                writer.WriteObjectStart();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(entry.Value, writer, depth + 1);
                }
                writer.WriteObjectEnd();
                return;
            }

            var enumerable = obj as IEnumerable;
            if (enumerable != null)
            {
                writer.WriteArrayStart();
                foreach (var item in enumerable)
                {
                    WriteValue(item, writer, depth + 1);
                }
                writer.WriteArrayEnd();
                return;
            }

            writer.WriteObjectStart();
            foreach (var member in GetMembers(type))
            {
                if (!CanRead(member.Value))
                {
                    continue;
                }

                writer.WritePropertyName(member.Key);
                WriteValue(GetMemberValue(member.Value, obj), writer, depth + 1);
            }
            writer.WriteObjectEnd();
        }

        private static bool WritePrimitive(object obj, Type type, JsonWriter writer)
        {
            if (obj is string)
            {
                writer.Write((string)obj);
            }
            else if (obj is bool)
            {
                writer.Write((bool)obj);
            }
            else if (obj is int || obj is short || obj is ushort || obj is byte || obj is sbyte)
            {
                writer.Write(Convert.ToInt32(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is long || obj is uint)
            {
                writer.Write(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is ulong)
            {
                writer.Write((ulong)obj);
            }
            else if (obj is double)
            {
                writer.Write((double)obj);
            }
            else if (obj is float)
            {
                writer.Write((float)obj);
            }
            else if (obj is decimal)
            {
                writer.Write((decimal)obj);
            }
            else if (obj is char)
            {
                writer.Write(obj.ToString());
            }
            else if (obj is DateTime)
            {
                // ISO 8601, which reads back into a DateTime member.
                writer.Write(((DateTime)obj).ToString("o", CultureInfo.InvariantCulture));
            }
            else if (type.GetTypeWrapper().IsEnum)
            {
                writer.Write(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Members

        /// <summary>
        /// The public instance properties (indexers aside) and fields of the type, with their JSON
        /// keys. A member hidden by a derived one of the same key gives way to it.
        /// </summary>
        private IList<KeyValuePair<string, MemberInfo>> GetMembers(Type type)
        {
            lock (_syncRoot)
            {
                IList<KeyValuePair<string, MemberInfo>> members;
                if (_membersByType.TryGetValue(type, out members))
                {
                    return members;
                }

                var membersByKey = new Dictionary<string, MemberInfo>();
                var keys = new List<string>();
                var typeWrapper = type.GetTypeWrapper();

                foreach (var property in typeWrapper.GetProperties())
                {
                    var accessor = property.GetGetMethod(true) ?? property.GetSetMethod(true);
                    if (property.GetIndexParameters().Length > 0 || accessor.IsStatic)
                    {
                        continue;
                    }

                    AddMember(property, membersByKey, keys);
                }

                foreach (var field in typeWrapper.GetFields())
                {
                    if (field.IsStatic || field.IsLiteral)
                    {
                        continue;
                    }

                    AddMember(field, membersByKey, keys);
                }

                members = new List<KeyValuePair<string, MemberInfo>>();
                foreach (var key in keys)
                {
                    members.Add(new KeyValuePair<string, MemberInfo>(key, membersByKey[key]));
                }

                _membersByType[type] = members;

                return members;
            }
        }

        private static void AddMember(MemberInfo member, IDictionary<string, MemberInfo> membersByKey, IList<string> keys)
        {
            if (Attribute.IsDefined(member, typeof(JsonDataMemberIgnoreAttribute), true))
            {
                return;
            }

            var memberAttribute = (JsonDataMemberAttribute)Attribute.GetCustomAttribute(member, typeof(JsonDataMemberAttribute), true);
            var key = memberAttribute == null || string.IsNullOrEmpty(memberAttribute.Name) ? member.Name : memberAttribute.Name;

            MemberInfo existing;
            if (membersByKey.TryGetValue(key, out existing))
            {
                if (member.DeclaringType.IsSubclassOf(existing.DeclaringType))
                {
                    membersByKey[key] = member;
                }

                return;
            }

            membersByKey[key] = member;
            keys.Add(key);
        }

        private static bool CanRead(MemberInfo member)
        {
            var property = member as PropertyInfo;

            return property == null || property.GetGetMethod() != null;
        }

        private static bool CanWrite(MemberInfo member)
        {
            var property = member as PropertyInfo;
            if (property != null)
            {
                return property.GetSetMethod(true) != null;
            }

            return !((FieldInfo)member).IsInitOnly;
        }

        private static Type GetMemberType(MemberInfo member)
        {
            var property = member as PropertyInfo;

            return property != null ? property.PropertyType : ((FieldInfo)member).FieldType;
        }

        private static object GetMemberValue(MemberInfo member, object obj)
        {
            var property = member as PropertyInfo;

            return property != null ? property.GetValue(obj, null) : ((FieldInfo)member).GetValue(obj);
        }

        private static void SetMemberValue(MemberInfo member, object obj, object value)
        {
            var property = member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(obj, value, null);
            }
            else
            {
                ((FieldInfo)member).SetValue(obj, value);
            }
        }

        #endregion
    }
}
