/*
 * Holds one pickable element of the SlotFather game: its type, text effects, animator, click state
 * and a missed-object marker.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts
{
    public class SlotFatherElement : MonoBehaviour 
    {
        public SlotFatherBonusManager.ElementType ElementType;

        public BonusTextEffects Text;

        public Animator Animation;

        public GameObject MissedObject;

        public bool IsClickable = true;

        /// <summary>
        /// Moves MissedObject to this element's x and y, keeping the marker's own z, and shows it.
        /// </summary>
        public void ShowMissedObject()
        {
            var position = this.transform.position;
            var newPosition = new Vector3(position.x, this.transform.position.y, MissedObject.transform.position.z);
            MissedObject.transform.position = newPosition;
            MissedObject.SetActive(true);
        }
    }
}
