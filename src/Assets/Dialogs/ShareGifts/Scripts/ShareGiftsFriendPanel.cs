/*
 * Shows one friend in the share-gifts list with a name, a downloaded picture and a check toggle.
 * Initialize binds a ShareGiftsData and copies its checked state onto the toggle. Each click flips
 * the state on both and publishes a FriendCheckedPayload through the shared messenger, so the
 * dialog can update its count.
 */
#region

using UnityEngine;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Interfaces;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.ShareGifts.Scripts
{
    public class ShareGiftsFriendPanel : MonoBehaviorBase
    {
        #region Inspector

        public BitMapLabel FriendNameLabel;

        public Collider PanelButton;
        public Collider CheckButton;
        public GameObject Picture;

        #endregion

        #region Public Properties

        public ShareGiftsData ShareGiftsData { get; private set; }

        /// <summary>
        /// Keeps the toggle command and the bound data in step; setting it before Initialize has
        /// assigned ShareGiftsData would dereference null.
        /// </summary>
        public bool IsPanelChecked
        {
            get { return _panelToggleButtonCommand.IsChecked; }
            set
            {
                _panelToggleButtonCommand.IsChecked = value;
                ShareGiftsData.IsChecked = value;
            }
        }

        #endregion

        #region Private Properties

        private AdvancedToggleButtonCommand _panelToggleButtonCommand;

        private Renderer _pictureRenderer;

        #endregion

        #region Public Methods

        protected override void Awake()
        {
            base.Awake();
            _panelToggleButtonCommand = (AdvancedToggleButtonCommand) PanelButton.gameObject.CreateAdvancedToggleButtonCommand(OnPanelButton, SceneTextureContainers.DialogButton);
            // CheckButton is attached to the same toggle command that was created for PanelButton.
            _panelToggleButtonCommand.AddToggleComponent(CheckButton, SceneTextureContainers.MemberBonusDialog);
        }

        public void Initialize(ShareGiftsData shareGiftsData)
        {
            ShareGiftsData = shareGiftsData;
            FriendNameLabel.text = shareGiftsData.ClubFriendObj.FullName;
            // Set through the property, so no FriendCheckedPayload is published here; only clicks
            // in OnPanelButton change the dialog's count.
            IsPanelChecked = shareGiftsData.IsChecked;

            _pictureRenderer = Picture.GetComponent<Renderer>();
            var networkClientCore = IocManager.Default.Resolve<INetworkClientCore>();
            networkClientCore.SendPictureRequest(shareGiftsData.ClubFriendObj.ImageUrl, gameObject,
                PictureRequestCallback, true);
        }

        #endregion

        #region Private Methods

        private void PictureRequestCallback(Texture2D downloadedPicture)
        {
            _pictureRenderer.material.mainTexture = downloadedPicture;
            // The picture object is made visible only once a texture has arrived.
            Picture.SetActive(true);
        }

        private void OnPanelButton()
        {
            IsPanelChecked = !IsPanelChecked;

            // Publishes the state after the flip, and the dialog adds or subtracts one based on
            // that state.
            Singleton<IMessenger, Messenger>.Default.Publish(new FriendCheckedPayload(IsPanelChecked));
        }

        #endregion
    }
}
