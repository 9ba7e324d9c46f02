using System;

namespace BRIRENEX.Common.Serialization.Json
{
    /// <summary>
    /// Marks a data class that JsonMapper maps to and from JSON. Every public property and field of
    /// the class is mapped, under its JsonDataMember name or else its own name, unless it is marked
    /// with JsonDataMemberIgnore.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class JsonDataContractAttribute : Attribute
    {
    }
}
