using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads
{
    /// <summary>
    /// Published once the store engine has answered its initialization, with the outcome.
    /// </summary>
    public class BillingEngineInitializedPayload : BaseInGamePayload
    {
        public BillingEngineInitializedPayload(bool isInitializedSuccesfully)
        {
            IsInitializedSuccesfully = isInitializedSuccesfully;
        }

        public bool IsInitializedSuccesfully { get; private set; }
    }
}
