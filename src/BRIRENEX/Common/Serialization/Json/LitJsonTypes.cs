// JsonData, JsonType and JsonException are LitJson's own types (NuGet package LitJson). They are
// aliased for every file here, because the files that use them import only
// BRIRENEX.Common.Serialization.Json, whose JsonMapper would clash with LitJson's if the whole
// LitJson namespace were imported. The members that LitJson's JsonData lacks come from
// JsonDataExtensions, imported for every file too, as they would be members of JsonData itself.
global using JsonData = LitJson.JsonData;
global using JsonType = LitJson.JsonType;
global using JsonException = LitJson.JsonException;
global using static BRIRENEX.Common.Serialization.Json.JsonDataExtensions;
