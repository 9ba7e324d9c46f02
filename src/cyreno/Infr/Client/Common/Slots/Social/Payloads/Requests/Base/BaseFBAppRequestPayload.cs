/*
 * Holds the fields of an app request as an abstract payload that subclasses fill once through the
 * protected constructor, since every property has a private setter.
 */
using System.Collections.Generic;
using System.Linq;

namespace cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base
{
    public abstract class BaseFBAppRequestPayload : BaseFBRequestPayload
    {
        /// <summary>
        /// Only the message is required; recipients, filters, exclusions and the limit default to
        /// null, while data and title default to empty strings rather than null.
        /// </summary>
        protected BaseFBAppRequestPayload(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
        {
            Message = message;
            To = to;
            Filters = filters;
            ExcludeIds = excludeIds;
            MaxRecipients = maxRecipients;
            Data = data;
            Title = title;
        }

        //In order to shield the Payload from change these are readonly properties
        public string Message { get; private set; }
        public string[] To { get; private set; }
        public List<object> Filters { get; private set; }
        public string[] ExcludeIds { get; private set; }
        /// <summary>
        /// Nullable, so null marks that the caller gave no recipient limit.
        /// </summary>
        public int? MaxRecipients { get; private set; }
        public string Data { get; private set; }
        public string Title { get; private set; }
        

    }
}
