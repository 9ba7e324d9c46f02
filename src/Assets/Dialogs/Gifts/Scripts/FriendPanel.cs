/*
 * One selectable friend row in a list. An advanced toggle command links the panel and its check
 * button. The panel's checked and enabled state mirrors a SocialFriendDataObject loaded through
 * Initialize or UpdateData. Clicking the panel flips the check and publishes a
 * FriendCheckedPayload, but Check, Uncheck and UpdateData change the state without publishing.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
    public class FriendPanel : MonoBehaviorBase
    {
        public BitMapLabel FriendNameLabel;
        public Collider PanelButton;
        public Collider CheckButton;

        private Vector2 _size;
        private AdvancedToggleButtonCommand _panelToggleButtonCommand;

        public Vector2 Size
        {
            get
            {
                // Measured once and then cached. The collider is enabled briefly because a
                // disabled Unity collider reports empty bounds, then left as it was. A zero size
                // remeasures on every call.
                if (_size == default(Vector2))
                {
                    bool wasEnabled = PanelButton.enabled;
                    PanelButton.enabled = true;
                    _size = PanelButton.bounds.size;
                    PanelButton.enabled = wasEnabled;
                }

                return _size;
            }
        }

        /// <summary>
        /// Set by Initialize even when the friend passed in is null and UpdateData ignored it.
        /// </summary>
        public bool IsInitialized { get; private set; }
        public SocialFriendDataObject FriendData { get; private set; }

        public bool IsPanelChecked
        {
            get
            {
                return _panelToggleButtonCommand.IsChecked;
            }

            set
            {
                _panelToggleButtonCommand.IsChecked = value;
                // Also writes into FriendData, so it needs a non-null friend set through
                // UpdateData first.
                FriendData.IsChecked = value;
            }
        }

        public bool IsPanelEnabled
        {
            get
            {
                return _panelToggleButtonCommand.IsEnabled;
            }

            set
            {
                _panelToggleButtonCommand.IsEnabled = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // The command is created in Awake, so the IsPanelChecked and IsPanelEnabled accessors
            // work only after Awake has run.
            _panelToggleButtonCommand = (AdvancedToggleButtonCommand)PanelButton.gameObject.CreateAdvancedToggleButtonCommand(OnPanelButton, SceneTextureContainers.DialogButton, true);
            // Adds the check button as a second toggle component, so it shows the same checked
            // state as the panel.
            _panelToggleButtonCommand.AddToggleComponent(CheckButton, SceneTextureContainers.MemberBonusDialog);
        }

        public void Initialize(SocialFriendDataObject friendData)
        {
            UpdateData(friendData);
            IsInitialized = true;
        }

        public void UpdateData(SocialFriendDataObject friendData)
        {
            // A null friend keeps the previous FriendData and label unchanged.
            if (friendData == null)
            {
                return;
            }

            FriendData = friendData;
            FriendNameLabel.text = friendData.Name;
            // Assigning through the property also writes the value back into friendData.IsChecked,
            // which here is the value it already holds.
            IsPanelChecked = friendData.IsChecked;
            IsPanelEnabled = friendData.IsEnabled;
        }

        public void Check()
        {
            IsPanelChecked = true;
        }

        public void Uncheck()
        {
            IsPanelChecked = false;
        }

        private void OnPanelButton()
        {
            IsPanelChecked = !IsPanelChecked;
            // Only a user click publishes, and the payload carries the new checked state.
            Singleton<IMessenger, Messenger>.Default.Publish(new FriendCheckedPayload(IsPanelChecked), false);
        }
    }
}
