/*
 * Payload holding one checked state, which is set at construction and read through IsChecked.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads {
    public class FriendCheckedPayload : BaseInGamePayload {
        public FriendCheckedPayload(bool isChecked)
        {
            IsChecked = isChecked;
        }

        public bool IsChecked { get; private set; }
    }
}
