/*
 * Coordinates the cloud controllers passed to SetCloudControllers as a group. It hides or shows
 * them all, toggles their input, and moves them between spread, center-idle and fly-to-place
 * positions.
 */
using System;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface ICloudManagerController
    {
        void HideAllClouds();

        void ShowAllCloudsInDefaultIdleState();

        /// <summary>
        /// Clouds are chosen by the matrix ids passed in, not by list position; the explode
        /// overload below selects the same way.
        /// </summary>
        void DisappearCloudsWithMatrixIds(IEnumerable<Int32> ids);

        void ExplodeCloudsWithMatrixIds(IEnumerable<Int32> ids);

        void SetCloudControllers(IList<ICloudController> controllers);

        void SetCloudsToSmokeSpreadedPosition();

        void SetCloudsToCenterIdlePosition();

        void TendCloudsToFlyFromCenterToPositions();

        void EnableInput();

        void DisableInput();
    }
}
