/*
 * Plays the outcome for one soldier target in the Swords of Glory bonus. ShowWin runs the defeat
 * animation, a random win sound and the win text. After 3 seconds it brings the soldier back and
 * makes it clickable again, unless BonusOver has been set. ShowLose and ShowMissed only trigger
 * the miss animation or show the lose text.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.SwordsOfGloryBonusLevel.Scripts
{
    public class SoldierManager : MonoBehaviorBase
    {

        #region StringConstants

        private const string AppearAnimationKey = "Appear";
        private const string DefeatAnimationKey = "Defeat";
        private const string MissAnimationKey = "Miss";

        #endregion

        #region PublicVariables

        public BonusTextEffects TextEffect;
        public Animator SoldierAnimation;

        /// <summary>
        /// Once true, the soldier is no longer made clickable again after a win.
        /// </summary>
        public bool BonusOver = false;

        public bool Clickable = true;

        #endregion

        #region PublicMethods

        public void ShowLose()
        {
            SoldierAnimation.SetTrigger(MissAnimationKey);
        }

        public void ShowWin()
        {
            SoldierAnimation.SetTrigger(DefeatAnimationKey);

            // Integer Random.Range excludes 3, so each of the three win sounds is equally likely.
            var v = Random.Range(0, 3);

            switch (v)
            {
                case 0:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win1", false, true, false));
                    break;
                case 1:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win2", false, true, false));
                    break;
                case 2:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win3", false, true, false));
                    break;
                default:
                    break;
            }

            TextEffect.ShowWinText(true, false);
            StartCoroutine(RestartSoldier());
        }

        public void ShowMissed()
        {
            TextEffect.ShowLoseText(false);
        }

        #endregion

        #region Coroutines

        IEnumerator RestartSoldier()
        {
            // The soldier stays defeated for 3 seconds before the return sound and the appear
            // animation.
            yield return new WaitForSeconds(3.0f);
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_return", false, true, false));
            SoldierAnimation.SetTrigger(AppearAnimationKey);
            ResetClickable();
        }

        #endregion

        #region PrivateMethods

        void ResetClickable()
        {
            // Checked after the wait, so setting BonusOver during those 3 seconds still keeps the
            // soldier unclickable.
            if (BonusOver == true)
            {
                return;
            }
            Clickable = true;
        }

        #endregion
    }
}
