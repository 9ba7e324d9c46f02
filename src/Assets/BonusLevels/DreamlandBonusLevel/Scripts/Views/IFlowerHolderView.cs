/*
 * View for the flower holder. It exposes its controller and moves on to the next checkpoint after
 * a delay.
 */
using System;

using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface IFlowerHolderView
    {
        IFlowerHolderController Controller { get; }

        void GoToNextCheckpointAfterDelay(Single delay);
    }
}
