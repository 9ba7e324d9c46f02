using System;
using BRIRENEX.Common.Serialization.Json;

namespace BRIRENEX.Common.Logger.Messages
{
    /// <summary>
    /// An error entry; with an exception it also carries the exception's type, text and stack
    /// trace.
    /// </summary>
    [JsonDataContract]
    public class ErrorLogMessage : BaseLogMessage
    {
        public ErrorLogMessage(string source, string message, Exception exception)
            : base(source, message)
        {
            if (exception != null)
            {
                Exception = exception.ToString();
            }
        }

        [JsonDataMember(Name = "Exception")]
        public string Exception { get; set; }
    }
}
