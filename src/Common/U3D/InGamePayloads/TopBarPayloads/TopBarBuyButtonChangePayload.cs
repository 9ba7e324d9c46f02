/*
 * Carries a reference to a Unity GameObject to use as the top bar's buy button. The payload holds
 * the object itself, not a copy.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class TopBarBuyButtonChangePayload : BaseInGamePayload
    {
        public TopBarBuyButtonChangePayload(GameObject newBuyButton) : base()
        {
            NewBuyButton = newBuyButton;
        }

        public GameObject NewBuyButton { get; private set; }
    }
}
