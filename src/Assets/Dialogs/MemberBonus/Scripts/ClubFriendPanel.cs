/*
 * Drives one friend slot on the member bonus dialog, which is either empty with an add-friend
 * button or filled with a friend's picture, name and bonus. Awake caches the original colours and
 * starts the slot empty. Initialize fills the slot, requests the picture over the network and dims
 * the slot when the bonus is not positive. The download callback then puts the texture on the
 * picture's material. SetActiveFriend switches between the two looks and is also used by the page
 * to clear slots before they are reused.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.MemberBonus.Scripts
{
    public class ClubFriendPanel : MonoBehaviorBase
    {
        public GameObject PanelStructure;
        public GameObject Picture;
        public BitMapLabel BonusAmountLabel;
        public BitMapLabel FriendNameLabel;
        public GameObject AddFriendButton;

        private IDelegateCommand _addNewMemberCommand;

        /// <summary>
        /// Captured once in Awake, before any tinting, so Initialize can restore them when a reused
        /// slot gets a friend with a positive bonus.
        /// </summary>
        private Color _pictureOriginalColor;
        private Color _bonusAmountLabelOriginalColor;
        private Color _friendNameLabelOriginalColor;

        /// <summary>
        /// Multiplies red, green and blue by 0.8 and keeps alpha, so white (1,1,1,1) becomes
        /// (0.8,0.8,0.8,1).
        /// </summary>
        private static readonly Vector4 TintVector = new Vector4(0.8f, 0.8f, 0.8f, 1.0f);

        private Renderer _pictureRenderer;

        protected override void Awake()
        {
            base.Awake();

            _addNewMemberCommand = AddFriendButton.CreateGenericButtonCommand(AddNewMember, SceneTextureContainers.MemberBonusDialog);
            _pictureRenderer = Picture.GetComponent<Renderer>();
            _pictureOriginalColor = _pictureRenderer.material.color;
            _bonusAmountLabelOriginalColor = BonusAmountLabel.color;
            _friendNameLabelOriginalColor = FriendNameLabel.color;
            SetActiveFriend(false);
        }

        /// <summary>
        /// Both branches end by publishing a dismiss payload, so the dialog closes whether the
        /// invite request or the social-feature dialog is published.
        /// </summary>
        private void AddNewMember()
        {
            var accountManager = IocManager.Default.Resolve<IAccountManager>();

            bool hasFbPermission = accountManager.SocialManager.IsSocialFeatureAvailable();
            if (hasFbPermission)
            {
                var metricsData = IocManager.Default.Resolve<IMetricsData>();
                metricsData.InviteFriendsDialogTrigger = "Club Friend Panel"; 

                Singleton<IMessenger, Messenger>.Default.Publish(new RequestInviteFriendsSocialPayload());
            }
            else
            {
                Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal));
            }

            Singleton<IMessenger, Messenger>.Default.Publish(new BaseDismissDialogPayload());
        }

        public void SetActiveFriend(bool isActive)
        {
            PanelStructure.SetActive(isActive);
            Picture.SetActive(isActive);
            BonusAmountLabel.gameObject.SetActive(isActive);
            FriendNameLabel.gameObject.SetActive(isActive);
            AddFriendButton.SetActive(!isActive);
            if (!isActive)
            {
                // Clears the old texture so that a slot emptied and later reused does not keep the
                // previous friend's picture.
                _pictureRenderer.material.mainTexture = null;
            }
        }

        public void Initialize(string picUrl, string friendName, long bonusAmount)
        {
            var networkClient = IocManager.Default.Resolve<INetworkClientCore>();
            // The picture is delivered later through PictureRequestCallback rather than returned
            // here, while the labels and colours below are set right away.
            networkClient.SendPictureRequest(picUrl, gameObject,
                    new Action<Texture2D>(PictureRequestCallback));

            BonusAmountLabel.text = Singleton<StringFormatter>.Default.FormatMoney(bonusAmount, true);
            FriendNameLabel.text = friendName;

            // Friends with a zero or negative bonus are drawn dimmed; the others get the original
            // colours back, since a page's panels are reused for other friends.
            if (bonusAmount <= 0)
            {
                _pictureRenderer.material.color = _pictureOriginalColor * TintVector;
                BonusAmountLabel.color = _bonusAmountLabelOriginalColor * TintVector;
                FriendNameLabel.color = _friendNameLabelOriginalColor * TintVector;
            }
            else
            {
                _pictureRenderer.material.color = _pictureOriginalColor;
                BonusAmountLabel.color = _bonusAmountLabelOriginalColor;
                FriendNameLabel.color = _friendNameLabelOriginalColor;
            }

            SetActiveFriend(true);
        }

        /// <summary>
        /// Puts the downloaded texture on the picture material and makes the picture visible.
        /// </summary>
        private void PictureRequestCallback(Texture2D downloadedPicture)
        {
            _pictureRenderer.material.mainTexture = downloadedPicture;
            Picture.SetActive(true);
        }
    }
}
