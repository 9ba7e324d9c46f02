/*
 * JSON mapping contract built on LitJson. It serializes and deserializes, either untyped to
 * JsonData or typed, and registers custom exporters and importers.
 */
using LitJson;

namespace BRIRENEX.Common.Serialization.Json
{
    public interface IJsonMapper
    {
        string ToJson(object obj);
        JsonData ToObject(string json);
        T ToObject<T>(string json);
        T ToObject<T>(JsonData jsonData);
        void RegisterExporter<T>(ExporterFunc<T> exporter);
        void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer);
    }
}
