using System;

namespace BRIRENEX.Common.Serialization.Json
{
    /// <summary>
    /// Keeps a property or field out of JSON: it is neither read from nor written to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class JsonDataMemberIgnoreAttribute : Attribute
    {
    }
}
