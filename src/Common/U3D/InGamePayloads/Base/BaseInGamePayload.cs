namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.Base
{
    /// <summary>
    /// Base of the payloads the game publishes on the message bus. A deep link builds its payload
    /// with the parameterless constructor and then Init(args), with args the link's data part.
    /// </summary>
    public abstract class BaseInGamePayload
    {
        /// <summary>
        /// Takes what the payload needs from args; this base ignores args. Returns the payload.
        /// </summary>
        public virtual BaseInGamePayload Init(string args)
        {
            return this;
        }
    }
}
