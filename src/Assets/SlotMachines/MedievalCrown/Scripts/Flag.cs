/*
 * Gives the flag cloth a push each time a spin stops. OnSpinStoppedSlotPayload triggers
 * StopForceStrengh, applied as a velocity change, so mass is ignored, around ForcePosition within
 * StopForceRadius.
 */
using BRIRENEX.Common.Core;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;

namespace cyreno.SlotsClub.Assets.SlotMachines.MedievalCrown.Scripts
{
    public class Flag : ViewModel
    {
        public InteractiveCloth FlagCloth;

        public Transform ForcePosition;

        public Vector3 StopForceStrengh;

        public float StopForceRadius;

        public override void Subscribe()
        {
            Subscribe<OnSpinStoppedSlotPayload>(OnSpinStopped);
        }

        private void OnSpinStopped(OnSpinStoppedSlotPayload spinStoppedEvent)
        {
            FlagCloth.AddForceAtPosition(StopForceStrengh,ForcePosition.position,StopForceRadius, ForceMode.VelocityChange);
        }
    }
}
