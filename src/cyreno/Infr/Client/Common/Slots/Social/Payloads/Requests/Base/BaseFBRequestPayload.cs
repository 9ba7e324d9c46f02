namespace cyreno.Infr.Client.Common.Slots.Social.Payloads.Requests.Base
{
    /// <summary>
    /// Base top level class that should be extended by the various Payloads to the Dispatcher 
    /// </summary>
    public abstract class BaseFBRequestPayload 
    {
        /// <summary>
        /// Protected and empty, so payloads share only a common type and no state.
        /// </summary>
        protected BaseFBRequestPayload()
        {
        }  
    }
}
