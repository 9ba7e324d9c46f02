/*
 * Switches the top-bar social slot between a button and the user's profile picture, depending on
 * whether the account's social manager reports social features as available. When they are not
 * available, the button is shown, and a click publishes a dialog-open payload. When they are, the
 * picture and its frame are shown with the profile texture, if one is loaded. Picture-update
 * messages swap in a new texture whenever one arrives.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{    
    public class FacebookFeaturesIcon : MonoBehaviorBase
    {
        #region public members
        public GameObject FacebookButton;
        public GameObject FacebookUserPicture;
        public GameObject FacebookUserPictureFrame;

        #endregion

        #region private members

        /// <summary>
        /// Read once in Awake; the objects are not re-toggled here if availability changes later.
        /// </summary>
        private bool _isWithSocialFeatures;

        /// <summary>
        /// Cached even when social features are off, so picture-update messages can still set the
        /// texture.
        /// </summary>
        private Renderer _userPictureRenderer;

        #endregion

        #region unity members

        protected override void Awake()
        {
            base.Awake();

            Subscribe();            
            
            //register button to button command
            FacebookButton.CreateButtonCommand(OnFacebookButton, SceneTextureContainers.GeneralGraphics);

            //getting all data from social service
            IAccountManager accountManager = IocManager.Default.Resolve<IAccountManager>();
            _isWithSocialFeatures = accountManager.SocialManager.IsSocialFeatureAvailable();

            //setting components usage
            FacebookButton.SetActive(!_isWithSocialFeatures);
            // The button and the picture pair are opposites: exactly one side is active.
            FacebookUserPicture.SetActive(_isWithSocialFeatures);
            FacebookUserPictureFrame.SetActive(_isWithSocialFeatures);

            _userPictureRenderer = FacebookUserPicture.GetComponent<Renderer>();
            
            //setting texture of player profile
            if (_isWithSocialFeatures)
            {
                Texture2D profilePicture = accountManager.UserProfilePicture;

                // A null picture leaves the material's current texture until an update message
                // brings one.
                if (profilePicture != null)
                {
                    // Renderer.material gives this renderer its own material instance, so the
                    // texture change does not reach other objects sharing the material.
                    _userPictureRenderer.material.mainTexture = profilePicture;
                }
            }
        }

        

        #endregion

        private void Subscribe()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<UserPictureUpdatedPayload>(OnUserPictureUpdatedEvent);
        }

        private void OnUserPictureUpdatedEvent(UserPictureUpdatedPayload userPictureUpdatedPayload)
        {
            // Null pictures in update messages are ignored and keep the current texture.
            if (userPictureUpdatedPayload.UserPicture != null)
            {                
                _userPictureRenderer.material.mainTexture = userPictureUpdatedPayload.UserPicture;
            }
        }
        
        /// <summary>
        /// handler for onButton event
        /// </summary>
        private void OnFacebookButton()
        {
            // Published with the base dialog payload type and a false second argument, as the
            // experience bar's dialogs are.
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal), false);
        }
    }    
}
