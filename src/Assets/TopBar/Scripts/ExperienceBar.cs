/*
 * Drives the top-bar experience display by reading the user's level and in-level experience from
 * injected services and passing them to the level label, text label and fill bar. UpdateExperience
 * marks the bar stale and, if animated, shows a popup labelled with the experience gained since
 * the last refresh. Update waits until that popup's Animation has stopped, then refreshes the
 * components and hides the popup. Every refresh also checks the game manager for a pending
 * level-up object; if one exists, a coroutine disables buttons, waits a second and publishes
 * level-up messages.
 */
using System.Collections;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class ExperienceBar : MonoBehaviorBase
    {
        #region Public members

        public GameObject ExperienceAnimation;
        public Animator ExperienceAnimator;

        public ExperienceBarFill ExperienceBarFill;
        public ExperienceBarLevel ExperienceBarLevel;
        public ExperienceBarText ExperienceBarText;

        public ExperienceFontAnimator ExperienceFontAnimation;

        #endregion

        #region Private members

        /// <summary>
        /// Total user experience at the last refresh; the popup shows the new total minus this,
        /// e.g. 1500 stored and 1800 passed in shows a gain of 300.
        /// </summary>
        private long _currentXpAmount;
        /// <summary>
        /// Set by UpdateExperience and cleared by Update before refreshing, so one request leads to
        /// one refresh.
        /// </summary>
        private bool _isXpNeedsUpdate;
        private Animation _experienceAnimationComp;

        #endregion

        #region Protected methods

        protected override void Awake()
        {
            base.Awake();

            _experienceAnimationComp = ExperienceAnimation.GetComponent<Animation>();

            // Fills level and experience straight away so the bar is correct before any update
            // request arrives.
            UpdateData();
        }

        protected void Update()
        {
            // While the popup animation plays the refresh waits; if nothing is playing, the
            // refresh runs on the next frame.
            if (!_experienceAnimationComp.isPlaying)
            {
                if (_isXpNeedsUpdate)
                {
                    _isXpNeedsUpdate = false;
                    UpdateXpComponents();
                    ExperienceAnimation.SetActive(false);
                }
            }
        }

        #endregion

        #region Public method

        /// <summary>
        /// Level comes from user data here; UpdateExperience never changes the level, only this
        /// method and UpdateLevel do.
        /// </summary>
        public void UpdateData()
        {
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            UpdateLevel(userData.BasicUserData.UserCurrentLevel);
            UpdateXpComponents();
        }

        public void UpdateLevel(int newLevel)
        {
            ExperienceBarLevel.SetNewLevelValue(newLevel);
        }

        /// <summary>
        /// The amount passed in only feeds the popup's gain; the bar is later refreshed from the
        /// experience manager, not from this argument.
        /// </summary>
        public void UpdateExperience(long newExperienceAmount, bool isWithAnimation)
        {
            _isXpNeedsUpdate = true;
            if (isWithAnimation)
            {
                DoXpUpAnimation(newExperienceAmount);
            }
        }

        #endregion

        #region Private methods

        private void DoXpUpAnimation(long newXpAmount)
        {
            long diffXpAmount = newXpAmount - _currentXpAmount;

            ExperienceAnimation.SetActive(true);
            BitMapLabel expAnimationLabel = ExperienceAnimation.GetComponentInChildren<BitMapLabel>();
            expAnimationLabel.text = Singleton<StringFormatter>.Default.FormatExperienceAnimationString(diffXpAmount);
            // While this Animation is playing, Update holds the refresh back.
            _experienceAnimationComp.Play();

            ExperienceFontAnimation.ShowExpUpText();

        }

        private void UpdateXpComponents()
        {
            IExperienceManager experienceManager = IocManager.Default.Resolve<IExperienceManager>();
            long newXpInLevel = experienceManager.GetUserExperienceInLevel();
            long totalXpInLevel = experienceManager.GetTotalExperienceInLevel();
            // Evaluated before the components are set so the fill knows whether to run to full
            // first; it also starts the level-up coroutine when a level-up is pending.
            bool isLevelUp = CheckLevelUpCase();

            ExperienceBarText.SetNewExpValue(newXpInLevel, totalXpInLevel);
            ExperienceBarFill.UpdateUserExperience(newXpInLevel, totalXpInLevel, isLevelUp);
            // Stores the overall total, not the in-level amount, as the baseline for the next
            // popup gain.
            _currentXpAmount = experienceManager.GetTotalUserExperience();
        }

        private bool CheckLevelUpCase()
        {
            IGameManager gameManager = IocManager.Default.Resolve<IGameManager>();
            LevelUpBonusObj levelUpObj = gameManager.LevelUpObj;
            // A non-null LevelUpObj on the game manager is taken as a pending level-up; this
            // method only reads it.
            bool isLevelUpCase = levelUpObj != null;

            if (isLevelUpCase)
            {
                StartCoroutine(StartLevelUpWithDelay(levelUpObj));

            }
            return isLevelUpCase;
        }

        private IEnumerator StartLevelUpWithDelay(LevelUpBonusObj levelUpObj)
        {
            // The button-state payload with false goes out before the one-second wait, and the
            // level-up messages go out after it.
            Singleton<IMessenger, Messenger>.Default.Publish(new UpdateButtonsStatePayload(false), false);
            yield return new WaitForSeconds(1f);
            IGameManager gameManager = IocManager.Default.Resolve<IGameManager>();
            // The level-up dialog is published only when CurrentMachineId is not -1, while the
            // top-bar level-up payload is published in both cases.
            if (gameManager.CurrentMachineId != -1)
            {
                Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new LevelUpOpenDialogPayload(levelUpObj, DialogPriority.Normal),false);
            }
            Singleton<IMessenger, Messenger>.Default.Publish(new TopBarLevelUpPayload(levelUpObj.Level), false);

        }

        #endregion
    }
}
