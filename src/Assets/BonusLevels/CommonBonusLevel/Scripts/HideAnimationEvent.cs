using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    /// <summary>
    /// Contains methods to be called from animation events
    /// </summary>
    public class HideAnimationEvent : MonoBehaviour
    {
        /// <summary>
        /// Called by an animation event by name, so renaming it breaks the event.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
