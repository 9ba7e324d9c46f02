/*
 * View side of the Dreamland level. It runs the checkpoint transition stages, shows the earned win
 * and score, and announces that the level has ended.
 */
using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface IDreamlandBonusLevelView
    {
        void EnterCheckpointTransition();
        
        void ExitCheckpointTransition();

        void ExitCheckpointTransitionAfterDelay(Single delay);

        /// <summary>
        /// This overload takes no delay; the next one takes a Single delay.
        /// </summary>
        void ContinueToSecondTransitionStateAfterDelay();

        void ContinueToSecondTransitionStateAfterDelay(Single delay);

        void ShowEarnedWinAmount(Int32 winAmount);

        void UpdateScorePanel(Int32 winAmount);

        void NotifyLevelEnded();
    }
}
