using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests
{
    /// <summary>
    /// Base for timed requests; each instance gets its own id at construction.
    /// </summary>
    public class TimeoutRequest : BaseInGamePayload
    {
        public TimeoutRequest(float timeoutSecs)
        {
            // A fresh Guid per request distinguishes requests with equal timeouts.
            TimeoutId = Guid.NewGuid();
            TimeoutSecs = timeoutSecs;
            // Params starts empty and is never null; add entries after construction.
            Params = new Dictionary<string, object>();
        }

        public float TimeoutSecs { get; private set; }

        public Guid TimeoutId { get; private set; }

        public IDictionary<string, object> Params { get; private set; }
    }
}
