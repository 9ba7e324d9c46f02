/*
 * Adds a close button that publishes the dismiss request and marks the dialog as dismissible.
 */
namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
    using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
    using UnityEngine;

    public abstract class BaseDismissibleDialog : BaseDialog
    {
        public Collider CloseButton;

        protected override void Awake()
        {
            base.Awake();
            // CloseButton must be assigned, because Awake wires it unconditionally to
            // DismissDialog.
            CloseButton.gameObject.CreateButtonCommand(DismissDialog, SceneTextureContainers.CloseDialog, true);
        }

        public override bool IsDismissible()
        {
            return true;
        }
    }
}
