/*
 * Gives a zombie a random reaction when it shows a win. Half the time it plays a shot animation
 * with one of three shot sounds. Otherwise it plays a blow animation with the kill sound and
 * becomes unclickable until ResetZombie runs 1.5 seconds later. Both branches then show the win
 * value through the BonusTextEffects reference.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts
{
    using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Messaging;
    using UnityEngine;

    /// <summary>
    /// the brains zombie manager.
    /// </summary>
    public class ZombieManager : MonoBehaviour
    {
        /// <summary>
        /// bonus text object.
        /// </summary>
        public BonusTextEffects Text;

        /// <summary>
        /// animation controller.
        /// </summary>
        public Animator AnimationController;

        /// <summary>
        /// is zombie clickable.
        /// </summary>
        public bool IsClickable = true;

        /// <summary>
        /// shot animation trigger.
        /// </summary>
        private const string ShotTrigger = "Shot";

        /// <summary>
        /// blow animation trigger.
        /// </summary>
        private const string BlowTrigger = "Blow";

        /// <summary>
        /// reset animation trigger.
        /// </summary>
        private const string ResetTrigger = "Reset";

        /// <summary>
        /// Delay in seconds before ResetZombie, passed to Invoke.
        /// </summary>
        private const float TimeBetweenResets = 1.5f;

        /// <summary>
        /// shows win values.
        /// </summary>
        /// <param name="winValue">The win value.</param>
        public void ShowWin(int winValue)
        {
            // The int overload excludes the upper bound, so the result is 0 or 1 and each branch
            // has an equal chance.
            int isKill = Random.Range(0, 2);
            if (isKill == 0)
            {
                this.AnimationController.SetTrigger(ShotTrigger);
                // The result is 0, 1 or 2, and each value picks one shot sound.
                int random = Random.Range(0, 3);
                switch (random)
                {
                    case 0:
                        Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_shot1"), false);
                        break;
                    case 1:
                        Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_shot2"), false);
                        break;
                    case 2:
                        Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_shot3"), false);
                        break;
                }
            }
            else
            {
                Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_kill"), false);
                this.AnimationController.SetTrigger(BlowTrigger);
                // Only the blow branch makes the zombie unclickable, and the shot branch leaves
                // IsClickable unchanged.
                this.IsClickable = false;
                // Invoke finds the method by name, so the string must match ResetZombie.
                this.Invoke("ResetZombie", TimeBetweenResets);
            }

            // The value is shown for either outcome. ToString without a culture follows the
            // current culture's formatting.
            this.Text.UpdateWinText(winValue.ToString());
            this.Text.ShowWinText(true);
        }

        /// <summary>
        /// resets the zombie and icon.
        /// </summary>
        private void ResetZombie()
        {
            // Clicks become possible again only after the reset trigger has been sent.
            this.AnimationController.SetTrigger(ResetTrigger);
            this.IsClickable = true;
        }
    }
}
