using BRIRENEX.Common.Serialization.Json;

namespace BRIRENEX.Common.Logger.Messages
{
    [JsonDataContract]
    public class TraceLogMessage : BaseLogMessage
    {
        public TraceLogMessage(string source, string message)
            : base(source, message)
        {
        }
    }
}
