/*
 * Requests the SessionDialogue prefab and carries the ClientSessionObj it was given. IsForceQueue
 * keeps the base default of false, because only the two-argument base constructor is called.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class ClientSessionOpenDialogPayload : BaseOpenDialogPayload
    {
        public ClientSessionOpenDialogPayload(DialogPriority priority, ClientSessionObj clientSessionObj)
                : base(DialogNames.SessionDialogue, priority)
        {
            ClientSessionObj = clientSessionObj;
        }

        public ClientSessionObj ClientSessionObj { get; private set; }
    }
}
