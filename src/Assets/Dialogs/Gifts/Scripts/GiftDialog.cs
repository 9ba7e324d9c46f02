/*
 * Shows either a messages tab or a gifts tab inside a dismissible dialog, and closes the dialog
 * when either tab raises DismissNeeded. Awake builds one command for each tab button, and
 * Initialize reads the payload flag to choose the first tab through the same handlers the buttons
 * call. Each handler disables the button of the tab it shows and enables the other one, so only
 * the hidden tab can be picked. OnEnable and OnDisable attach and detach the tabs' dismiss
 * handler, so the dialog reacts only while it is enabled.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
    /// <summary>
    /// Used to control the Gift dialog.
    /// </summary>
    public class GiftDialog : BaseDismissibleDialog
    {
        public Collider MessagesButton;
        public Collider SendGiftsButton;

        public MessagesTab MessagesTab;
        public GiftsTab GiftsTab;

        private IDelegateCommand _messagesButtonCommand;
        private IDelegateCommand _giftsButtonCommand;

        protected override void Awake()
        {
            base.Awake();

            // The commands are created here because Initialize and both button handlers set
            // IsEnabled on them, so they must exist before any tab is shown.
            _messagesButtonCommand = MessagesButton.gameObject.CreateGenericButtonCommand(OnMessagesButton, SceneTextureContainers.DialogButton, true);
            _giftsButtonCommand = SendGiftsButton.gameObject.CreateGenericButtonCommand(OnSendGiftsButton, SceneTextureContainers.DialogButton, true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Removing the handler before adding it leaves each tab with a single subscription, so
            // one dismissal request calls DismissDialog once.
            MessagesTab.DismissNeeded -= OnDismissNeeded;
            GiftsTab.DismissNeeded -= OnDismissNeeded;

            MessagesTab.DismissNeeded += OnDismissNeeded;
            GiftsTab.DismissNeeded += OnDismissNeeded;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            MessagesTab.DismissNeeded -= OnDismissNeeded;
            GiftsTab.DismissNeeded -= OnDismissNeeded;
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // The cast assumes the dialog is always opened with a GiftsOpenDialogPayload; any
            // other payload type throws InvalidCastException here.
            GiftsOpenDialogPayload giftsOpenDialogPayload = (GiftsOpenDialogPayload)openDialogPayload;

            if (giftsOpenDialogPayload.IsMessagesTab)
            {
                OnMessagesButton();
            }
            else
            {
                OnSendGiftsButton();
            }
        }

        public override void Subscribe()
        {
            Subscribe<FacebookGifts>(OnFacebookGiftsResponse);
        }

        private void OnFacebookGiftsResponse(FacebookGifts facebookGifts)
        {
        }

        private bool IsThereIncomingMessages()
        {
            IMessagesAndGiftsManager messagesAndGiftsManager = Resolve<IMessagesAndGiftsManager>();

            // A null pending set counts as zero gifts, so the result is then false.
            FacebookGifts facebookGifts = messagesAndGiftsManager.PendingFacebookGifts;

            int totalGiftsCount = 0;

            if (facebookGifts != null)
            {
                totalGiftsCount = facebookGifts.TotalGiftsCount;
            }

            return totalGiftsCount > 0;
        }

        private void OnMessagesButton()
        {
            _messagesButtonCommand.IsEnabled = false;
            _giftsButtonCommand.IsEnabled = true;

            // The outgoing tab is deactivated before the incoming one is activated.
            GiftsTab.DeactivateTab();
            MessagesTab.ActivateTab();
        }

        private void OnSendGiftsButton()
        {
            _messagesButtonCommand.IsEnabled = true;
            _giftsButtonCommand.IsEnabled = false;

            MessagesTab.DeactivateTab();
            GiftsTab.ActivateTab();
        }

        private void OnDismissNeeded(object sender, EventArgs e)
        {
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
        }
    }
}
