/*
 * Shows the loyalty-program rank-up dialog. Awake resolves the user data and configuration, picks
 * the card sprites and reward row from the user's current rank, and writes the reward values into
 * bitmap labels. It then wires the Great button to dismiss the dialog and sets up a share toggle
 * whose starting state depends on whether the social feature is available. Pressing the toggle
 * only flips its state; the share request is sent from OnDismissDialog, and only if the toggle is
 * still checked at that moment.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoyaltyProgram.Scripts
{
    public class MemberRankUpDialog : BaseDismissibleDialog
    {
        /// <summary>
        /// Both sprite arrays are indexed by rank minus two (see Awake), so each needs an entry for
        /// every rank this dialog can show.
        /// </summary>
        public Sprite[] FrontCards;
        public Sprite[] BackCards;
        public SpriteRenderer FrontRenderer;
        public SpriteRenderer BackRenderer;
        public BitMapLabel HourlyBonus;
        public BitMapLabel GiftSpinBet;
        public BitMapLabel StatusPointMultiplier;
        public BitMapLabel CoinPackageMultiplier;
        public GameObject ShareButton;
        public GameObject GreatButton;

        /// <summary>
        /// Created in InitShareButton and read again at dismissal, so Awake must have run before
        /// OnDismissDialog.
        /// </summary>
        private ToggleButtonCommand _shareButtonCommand;

        protected override void Awake()
        {
            base.Awake();
            // A failure while reading rank data, such as an index outside Rewards or the sprite
            // arrays, is only logged. The buttons below are still wired, so the dialog can still
            // be dismissed.
            try
            {
                var userData = Resolve<IUserData>();
                var configurationManager = Resolve<IConfigurationManager>();

                var moneyMultiplier = configurationManager.ConfigurationData.RemoteAppDataConfig.MoneyMultiplier;
                // Example: Rank 3 gives oldRank 2, so the reward row is Rewards[2] and the sprites
                // are FrontCards[1] and BackCards[1].
                var oldRank = (userData.RankStatus.Rank) - 1;

                RankRewardsObj rankReward = userData.RankLadder.Rewards[oldRank];

                FrontRenderer.sprite = FrontCards[oldRank - 1];
                BackRenderer.sprite = BackCards[oldRank - 1];
                // A nonzero hourly bonus of 25 becomes "+25%", and zero shows "-".
                HourlyBonus.text = rankReward.HourlyBonus != 0 ? "+" + CheckForValue(rankReward.HourlyBonus, 0, true) : "-";
                // The gift spin bet is scaled by the remote money multiplier first, so 10 × 100
                // shows "1000", and a product of zero shows "-".
                GiftSpinBet.text = CheckForValue(rankReward.GiftSpinBet * moneyMultiplier, 0, false);
                StatusPointMultiplier.text = rankReward.StatusPointMultiplier != 0 ? rankReward.StatusPointMultiplier.ToString() : "-";
                CoinPackageMultiplier.text = rankReward.CoinPackageMultiplier != 0 ? rankReward.CoinPackageMultiplier.ToString() : "-";
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            GreatButton.CreateGenericButtonCommand(OnGreatButton, SceneTextureContainers.DialogButton);
            InitShareButton();
        }

        /// <summary>
        /// Returns "-" when the value equals the comparison value, otherwise the number, with a
        /// trailing percent sign if requested.
        /// </summary>
        string CheckForValue(int valueToCheck, int valueToCompare, bool addPercentSign)
        {
            if (valueToCheck == valueToCompare)
                return "-";

            if (addPercentSign)
                return valueToCheck + "%";

            return valueToCheck.ToString();
        }

        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2);

            var accountManager = Resolve<IAccountManager>();

            bool hasFbPermission = accountManager.SocialManager.IsSocialFeatureAvailable();

            // With the social feature available, the toggle starts checked, so sharing happens on
            // dismissal unless the player unchecks it; otherwise the toggle is deactivated.
            if (hasFbPermission)
            {
                _shareButtonCommand.Checked = true;
            }
            else
            {
                _shareButtonCommand.IsActive = false;
            }
        }

        private void OnShareButton()
        {
            _shareButtonCommand.Checked = !_shareButtonCommand.Checked;
        }

        private void SendShareAction()
        {
            if (!_shareButtonCommand.Checked)
                return;

            var accountManager = Resolve<IAccountManager>();

            string accessToken = accountManager.SocialManager.GetAccessToken();

            var actionData = new ShareActionData(ShareAction.MemberRankUp,
                accessToken);

            actionData.DialogTrigger = "Level Up";
            actionData.TriggerAction = "Dismiss Dialog";

            accountManager.SocialManager.ShareUserActivity(actionData);
        }

        private void OnGreatButton()
        {
            DismissDialog();
        }

        /// <summary>
        /// Left empty because everything shown comes from services resolved in Awake, not from the
        /// payload.
        /// </summary>
        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
        }

        public override void OnDismissDialog()
        {
            SendShareAction();
        }
    }
}
