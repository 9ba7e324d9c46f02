/*
 * Options menu dialog: toggles sound effects and music, opens the about and support pages, sends
 * the player to the store review page, and switches between social login and logout. Awake wires
 * each button to its handler, sets the two toggles from the stored sound settings, builds the
 * version text drawn by OnGUI and shows one of the login or logout buttons. About, support and
 * logout do their work through a deferred action kept in _onDismissAction, which OnDismissDialog
 * runs after DismissDialog. Rate-us and social login dismiss first and then publish directly.
 */
using System;
using System.Globalization;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using UnityEngine;
using BRIRENEX.Common.DataSettings;

namespace cyreno.SlotsClub.Assets.Dialogs.Menu.Scripts
{
    public class MenuDialog : BaseDismissibleDialog
    {
        /// <summary>
        /// Scene colliders whose game objects receive the button commands; Awake dereferences every
        /// one of them, so all must be assigned.
        /// </summary>
        public Collider SoundFxButton;
        public Collider MusicButton;
        public Collider AboutButton;
        public Collider SupportButton;
        public Collider RateUsButton;
        public Collider LogoutButton;
        public Collider FbLoginButton;

        /// <summary>
        /// Toggle commands whose Checked flag means the channel is off, the inverse of the stored
        /// setting.
        /// </summary>
        private ToggleButtonCommand _soundButtonOnCommand;
        private ToggleButtonCommand _musicButtonOnCommand;
        /// <summary>
        /// Deferred work set by a button handler just before DismissDialog and run by
        /// OnDismissDialog; null until about, support or logout is pressed.
        /// </summary>
        private Action _onDismissAction;
        /// <summary>
        /// Filled in Awake and joined into the label drawn on each OnGUI call.
        /// </summary>
        string _versionStr = string.Empty;
        string _changeset = string.Empty;

        protected override void Awake()
        {
            base.Awake();

            _soundButtonOnCommand = (ToggleButtonCommand)ButtonCommandExtentions.CreateToggleButtonCommand(SoundFxButton.gameObject, OnSoundButton, SceneTextureContainers.OptionsMenu, true);
            _musicButtonOnCommand = (ToggleButtonCommand)ButtonCommandExtentions.CreateToggleButtonCommand(MusicButton.gameObject, OnMusicButton, SceneTextureContainers.OptionsMenu, true);

            AboutButton.gameObject.CreateGenericButtonCommand(OnAboutButton, SceneTextureContainers.DialogButton);
            SupportButton.gameObject.CreateGenericButtonCommand(OnSupportButton, SceneTextureContainers.DialogButton);
            RateUsButton.gameObject.CreateGenericButtonCommand(OnRateUsButton, SceneTextureContainers.DialogButton);
            LogoutButton.gameObject.CreateGenericButtonCommand(OnLogoutButton, SceneTextureContainers.DialogButton);
            FbLoginButton.gameObject.CreateButtonCommand(OnFbLogin, SceneTextureContainers.GenericAssets);

            ILocalSoundSettings localSoundSettings = Resolve<ILocalSoundSettings>();
            bool isSoundOn = localSoundSettings.IsSoundOn;
            bool isMusicOn = localSoundSettings.IsMusicOn;
            // Checked is the inverse of the setting: with sound on the toggle is unchecked, and
            // with it off the toggle is checked.
            _soundButtonOnCommand.Checked = !isSoundOn;
            _musicButtonOnCommand.Checked = !isMusicOn;

            IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
            _versionStr = "Version: " + configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
            // The changeset number is formatted with the invariant culture, so it reads the same
            // under every device locale.
            _changeset = configurationManager.ConfigurationData.AppConfigParameters.Changeset.ToString(CultureInfo.InvariantCulture);

            var accountManager = Resolve<IAccountManager>();
            bool isSocialAvailable = accountManager.SocialManager.IsSocialFeatureAvailable();
            // Exactly one of the two buttons is shown: social login when the social feature is
            // unavailable, logout when it is available.
            FbLoginButton.gameObject.SetActive(!isSocialAvailable);
            LogoutButton.gameObject.SetActive(isSocialAvailable);
        }

        /// <summary>
        /// Starts a social logout with the relogin flag set, under a progress-bar loader; the flag
        /// is set before LogoutSocialPayload is published, so it is already true when the logout
        /// goes out.
        /// </summary>
        private void OnFbLogin()
        {
            DismissDialog();
            Publish(new ShowLoaderPayload(LoaderType.ProgressBar, true));

            var accountManager = Resolve<IAccountManager>();
            accountManager.IsReloginToFacebook = true;

            Publish(new LogoutSocialPayload());
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
        }

        /// <summary>
        /// Runs whatever deferred action a button handler stored; with none stored, dismissal does
        /// nothing more here.
        /// </summary>
        public override void OnDismissDialog()
        {
            if (_onDismissAction != null)
            {
                _onDismissAction.Invoke();
            }
        }

        /// <summary>
        /// Requests the opposite of the stored sound setting by publishing SoundOn or SoundOff,
        /// without writing the setting here, and sets the toggle to match. For example, with sound
        /// on, shouldBeOn is false, so the toggle becomes checked and SoundOff is published.
        /// </summary>
        private void OnSoundButton()
        {
            ILocalSoundSettings localSoundSettings = Resolve<ILocalSoundSettings>();
            bool isCurrentlyOn = localSoundSettings.IsSoundOn;
            bool shouldBeOn = !isCurrentlyOn;

            CommonSoundActionEventType soundActionEventType = CommonSoundActionEventType.SoundOn;
            if (shouldBeOn)
            {
                _soundButtonOnCommand.Checked = false;
            }
            else
            {
                soundActionEventType = CommonSoundActionEventType.SoundOff;
                _soundButtonOnCommand.Checked = true;
            }

            Publish(new CommonSoundActionPayload(soundActionEventType));
        }

        /// <summary>
        /// Same flow as OnSoundButton for music: with music off, shouldBeOn is true, so the toggle
        /// is unchecked and MusicOn is published.
        /// </summary>
        private void OnMusicButton()
        {
            ILocalSoundSettings localSoundSettings = Resolve<ILocalSoundSettings>();
            bool isCurrentlyOn = localSoundSettings.IsMusicOn;
            bool shouldBeOn = !isCurrentlyOn;

            CommonSoundActionEventType soundActionEventType = CommonSoundActionEventType.MusicOn;

            if (shouldBeOn)
            {
                _musicButtonOnCommand.Checked = false;
            }
            else
            {
                soundActionEventType = CommonSoundActionEventType.MusicOff;
                _musicButtonOnCommand.Checked = true;
            }

            Publish(new CommonSoundActionPayload(soundActionEventType));
        }

        private void OnAboutButton()
        {
            // The URL lookup and OpenURL wait until the dialog has been dismissed and
            // OnDismissDialog runs this action.
            _onDismissAction = () =>
            {
                IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
                string aboutUrl = configurationManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName("AboutDoc");

                Application.OpenURL(aboutUrl);
            };

            DismissDialog();
        }

        private void OnSupportButton()
        {
            _onDismissAction = () =>
            {
                IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
                IUserData userData = Resolve<IUserData>();
                var gameManager = Resolve<IGameManager>();

                float clientVersion = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
                string supportUrl = configurationManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName("Support");
                // Appends the user id, client version and signature as query parameters; for user
                // 42, version 2 and signature abc the suffix is ?cid=42&version=2&sig=abc.
                supportUrl += string.Format("?cid={0}&version={1}&sig={2}", userData.UserId, clientVersion, userData.SignatureId);

                Application.OpenURL(supportUrl);
            };

            DismissDialog();
        }

        /// <summary>
        /// Dismisses and publishes the store transition at once, with no deferred action.
        /// </summary>
        private void OnRateUsButton()
        {
            this.DismissDialog();
            this.Publish(new TransitToAppStorePagePayload(TransitToAppStorePagePayload.AppStoreAction.Review, LoaderType.Particle));
        }

        private void OnLogoutButton()
        {
            // Unlike OnFbLogin, no loader is shown and the relogin flag is not set; the logout is
            // published only after dismissal.
            _onDismissAction = () =>
            {
                Publish(new LogoutSocialPayload());
            };

            DismissDialog();
        }

        /// <summary>
        /// Draws the version, changeset and engine version in a 200 by 30 box near the bottom-left
        /// corner; on a screen 1080 pixels high the box starts at y 1050.
        /// </summary>
        public void OnGUI()
        {
            GUI.Label(new Rect(10, Screen.height - 30, 200, 30), _versionStr + " " + _changeset + " (" + Application.unityVersion + ")");
        }
    }
}
