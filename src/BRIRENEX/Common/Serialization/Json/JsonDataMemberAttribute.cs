using System;

namespace BRIRENEX.Common.Serialization.Json
{
    /// <summary>
    /// Gives the JSON key of a property or field. Keys are matched case-sensitively, so
    /// Name = "Coins" and Name = "coins" are different keys.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class JsonDataMemberAttribute : Attribute
    {
        public JsonDataMemberAttribute()
        {
        }

        public JsonDataMemberAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The JSON key. When null or empty, the member's own name is the key.
        /// </summary>
        public string Name { get; set; }
    }
}
