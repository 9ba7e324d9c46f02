/*
 * Top-level Dreamland bonus level contract. Checkpoints are set up from CheckpointPage data and a
 * stroke count; it also subscribes, launches the level, and drives checkpoint transitions in
 * stages.
 */
using System;
using System.Collections.Generic;

using cyreno.Infr.Client.Common.Slots.BonusLevel;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface IDreamlandBonusLevelController
    {
        void InitializeCheckpoints(IList<CheckpointPage> checkpointPages, Int32 strokesCount);

        void LaunchBonusLevel();

        void Subscribe();

        void EnterCheckpointTransition();

        void ExitCheckpointTransition();

        void ContinueSecondCheckpointTransitionStage();
    }
}
