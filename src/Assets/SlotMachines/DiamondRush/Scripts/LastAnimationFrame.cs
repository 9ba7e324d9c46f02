/*
 * Offers a single public method that deactivates the GameObject it sits on.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
    public class LastAnimationFrame : MonoBehaviour
    {
        public void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
