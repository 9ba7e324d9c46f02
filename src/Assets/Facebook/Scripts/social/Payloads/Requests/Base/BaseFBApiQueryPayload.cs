using System.Linq;

namespace cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Requests.Base
{
    public abstract class BaseFBApiQueryPayload : cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base.BaseFBRequestPayload
    {
        protected BaseFBApiQueryPayload(string query)
        {
            // Stored as given with no check, so a null or empty query passes through.
            Query = query;
        }

        //In order to shield the Payload from change this is a readonly property
        public string Query { get; private set; }
    }
}
