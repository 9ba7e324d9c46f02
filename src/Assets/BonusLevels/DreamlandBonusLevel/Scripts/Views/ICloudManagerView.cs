/*
 * View for the cloud group. It exposes the manager controller and starts the group animations:
 * center idle, idle before spreading, flight to place, and flight from the center to places.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface ICloudManagerView
    {
        ICloudManagerController Controller { get; }
        
        void InitializeView();

        void Hide();
        
        void Show();

        void TransiteToCenterIdleBeforeSpreadAnimation();

        void TransiteToIdleBeforeSpreadAnimation();

        /// <summary>
        /// The AfterDelay variants take a float delay and otherwise match their undelayed
        /// counterparts.
        /// </summary>
        void TransiteToCloudFlightToPlaceAnimationAfterDelay(float delay);

        void TransiteToCloudFlightToPlaceAnimation();

        void TransiteToCloudsFlightFromCenterToPlacesAnimation();

        void TransiteToCloudsFlightFromCenterToPlacesAnimationAfterDelay(float delay);
    }
}
