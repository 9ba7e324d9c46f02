/*
 * Base for tabs that toggle themselves, keeping IsTabActive in step with the GameObject's active
 * state on every activate or deactivate.
 */
using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
    public abstract class BaseTab : ViewModel
    {
        protected BaseTab()
        {
        }

        public bool IsTabActive { get; protected set; }

        public virtual void ActivateTab()
        {
            IsTabActive = true;
            gameObject.SetActive(true);
        }

        public virtual void DeactivateTab()
        {
            IsTabActive = false;
            gameObject.SetActive(false);
        }
    }
}
