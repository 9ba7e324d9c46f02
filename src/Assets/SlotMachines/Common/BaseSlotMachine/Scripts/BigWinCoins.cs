/*
 * Drives the big-win celebration view, made of a coin fountain particle system and an optional
 * share button. Awake reads the fountain duration from configuration. It sets up the share button
 * only when the social feature is available. Update adds up elapsed time and keeps the particles
 * playing until that duration is reached. OnDisable clears the particles and resets the timer, so
 * each new enabling replays the whole fountain. Pressing share disables the command, plays the
 * disappear clip and sends a big-win share with the current machine id and spin winnings; OnEnable
 * re-enables the command for the next showing.
 */
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class BigWinCoins : ViewModel
    {
        private const string ShareButtonAppearState = "BW_btn_appear";
        private const string ShareButtonDisappearState = "BW_btn_disappear";

        public GameObject ShareButton;
        public Animator ShareButtonAnimator;
        public ParticleSystem CoinsFountainParticles;

        /// <summary>
        /// Seconds the fountain has run since the last enable; OnDisable resets it to zero.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Fountain duration in seconds, read once in Awake from the game parameters.
        /// </summary>
        private float _coinsTime;
        /// <summary>
        /// Stays null when the social feature is unavailable, which is why OnEnable checks it
        /// before use.
        /// </summary>
        private DelegateCommand _shareButtonCommand;

        protected override void Awake()
        {
            base.Awake();

            IConfigurationManager configurationManager = Resolve<IConfigurationManager>();
            _coinsTime = configurationManager.ConfigurationData.AppGameParameters.BigWinCoinsTime;

            InitShareButton();
        }

        protected void Update()
        {
            // Once the configured time is reached, the particles are stopped on every frame and
            // the timer no longer grows. For example, with a 3 s duration the fountain stops on
            // the first frame where the accumulated time is at least 3.
            if (_timer >= _coinsTime)
            {
                CoinsFountainParticles.Stop();
                return;
            }

            // Restarts the emitter whenever it is found stopped while time remains, including
            // after OnDisable has stopped it.
            if (CoinsFountainParticles.isStopped)
            {
                CoinsFountainParticles.Play();
            }

            _timer += Time.deltaTime;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_shareButtonCommand != null)
            {
                _shareButtonCommand.IsEnabled = true;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Clearing removes particles already emitted, so a reused object does not come back
            // with leftover coins.
            CoinsFountainParticles.Clear();
            CoinsFountainParticles.Stop();

            _timer = 0;
        }

        private void InitShareButton()
        {
            var accountManager = Resolve<IAccountManager>();
            bool isSocialFeatureExists = accountManager.SocialManager.IsSocialFeatureAvailable();
            // The button and its animator object are hidden together when sharing is unavailable,
            // and no command is created.
            ShareButton.SetActive(isSocialFeatureExists);
            ShareButtonAnimator.gameObject.SetActive(isSocialFeatureExists);

            if (!isSocialFeatureExists)
            {
                return;
            }

            _shareButtonCommand = (DelegateCommand)ShareButton.CreateButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2, true);

            ShareButtonAnimator.Play(ShareButtonAppearState);
        }

        private void OnShareButton()
        {
            // Disabled at once so that repeated presses during the disappear clip cannot send
            // duplicate shares; OnEnable turns it back on.
            _shareButtonCommand.IsEnabled = false;
            ShareButtonAnimator.Play(ShareButtonDisappearState);

            SendShareAction();
        }

        private void SendShareAction()
        {
            IAccountManager accountManager = Resolve<IAccountManager>();

            var accessToken = accountManager.SocialManager.GetAccessToken();
            
            IGameManager gameManager = Resolve<IGameManager>();
            int gameId = gameManager.CurrentMachineId;
            // TotalWon is truncated to int, so any fractional part is dropped.
            int amount = (int) gameManager.SpinResultObj.TotalWon;
            var data = new ShareActionData(ShareAction.BigWin, accessToken, amount, null, gameId);
            data.DialogTrigger = "Big Win";
            data.TriggerAction = "Share Button";

            accountManager.SocialManager.ShareUserActivity(data);
        }
    }
}
