// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

using System.Collections.Generic;

namespace Facebook
{
    /// <summary>
    /// An app request (gift or invite) that FB.AppRequest sent, as FB.AppRequests keeps it.
    /// </summary>
    public class AppRequestRecord
    {
        public AppRequestRecord(string requestId, string message, IList<string> to, string data, string title)
        {
            RequestId = requestId;
            Message = message;
            To = to;
            Data = data;
            Title = title;
        }

        public string RequestId { get; private set; }

        public string Message { get; private set; }

        public IList<string> To { get; private set; }

        public string Data { get; private set; }

        public string Title { get; private set; }
    }
}
