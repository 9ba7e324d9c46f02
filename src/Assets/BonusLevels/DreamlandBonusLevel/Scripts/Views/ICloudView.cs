/*
 * View for a single cloud. It exposes its controller and matrix id, and mirrors the controller's
 * visibility, input, open, disappear, explode and default idle calls.
 */
using System;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface ICloudView
    {
        ICloudController Controller { get; }

        Int32 CloudMatrixId { get; }

        void Hide();
        
        void Show();

        void CreateCommand();

        void DisableInput();

        void EnableInput();

        /// <summary>
        /// Parameters match ICloudController.OpenCloud: win amount, flower index, and whether the
        /// opening is fake.
        /// </summary>
        void OpenCloud(Int32 winAmount, Int32 flowerIndex, Boolean isFake);

        void DisappearCloud();

        void ExplodeCloud();

        void EnterDefaultIdleState();
    }
}
