using BRIRENEX.Common.Serialization.Json;

namespace BRIRENEX.Common.Logger.Messages
{
    /// <summary>
    /// One entry of a log file, written as a JSON object. The logger fills in the time stamp and
    /// the client's version and platform when it writes the entry.
    /// </summary>
    [JsonDataContract]
    public abstract class BaseLogMessage
    {
        protected BaseLogMessage(string source, string message)
        {
            Source = source;
            Message = message;
        }

        [JsonDataMember(Name = "TimeStamp")]
        public string TimeStamp { get; set; }

        [JsonDataMember(Name = "ClientVersion")]
        public string ClientVersion { get; set; }

        [JsonDataMember(Name = "ClientPlatform")]
        public string ClientPlatform { get; set; }

        /// <summary>
        /// What the entry is about, for example the operation type.
        /// </summary>
        [JsonDataMember(Name = "Source")]
        public string Source { get; set; }

        [JsonDataMember(Name = "Message")]
        public string Message { get; set; }
    }
}
