using System.Collections.Generic;

using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Holds the cloud controllers keyed by matrix id and moves the clouds as one group. Every
    /// flight ends with the manager's animation reporting that all clouds came to their places.
    /// </summary>
    internal class CloudManagerController : ICloudManagerController
    {
        /// <summary>
        /// Seconds the clouds stay in the smoke before they fly out.
        /// </summary>
        private const float CloudFlightDelay = 0.5f;

        private readonly ICloudManagerView _view;
        private readonly IDictionary<int, ICloudController> _cloudControllers;

        public CloudManagerController(ICloudManagerView view)
        {
            _view = view;
            _cloudControllers = new Dictionary<int, ICloudController>();
        }

        public void HideAllClouds()
        {
            foreach (var controller in _cloudControllers.Values)
            {
                controller.Hide();
            }
        }

        public void ShowAllCloudsInDefaultIdleState()
        {
            foreach (var controller in _cloudControllers.Values)
            {
                controller.Show();
                controller.EnterDefaultIdleState();
            }
        }

        /// <summary>
        /// Unknown ids are skipped.
        /// </summary>
        public void DisappearCloudsWithMatrixIds(IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                ICloudController controller;
                if (_cloudControllers.TryGetValue(id, out controller))
                {
                    controller.DisappearCloud();
                }
            }
        }

        public void ExplodeCloudsWithMatrixIds(IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                ICloudController controller;
                if (_cloudControllers.TryGetValue(id, out controller))
                {
                    controller.ExplodeCloud();
                }
            }
        }

        /// <summary>
        /// Replaces every controller. Two controllers with the same CloudMatrixId make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public void SetCloudControllers(IList<ICloudController> controllers)
        {
            _cloudControllers.Clear();
            foreach (var controller in controllers)
            {
                _cloudControllers.Add(controller.CloudMatrixId, controller);
            }
        }

        /// <summary>
        /// The first stage: the clouds come out of the caterpillar's smoke and fly to their
        /// places.
        /// </summary>
        public void SetCloudsToSmokeSpreadedPosition()
        {
            ShowAllCloudsInDefaultIdleState();
            _view.TransiteToIdleBeforeSpreadAnimation();
            _view.TransiteToCloudFlightToPlaceAnimationAfterDelay(CloudFlightDelay);
        }

        public void SetCloudsToCenterIdlePosition()
        {
            _view.TransiteToCenterIdleBeforeSpreadAnimation();
        }

        public void TendCloudsToFlyFromCenterToPositions()
        {
            _view.TransiteToCloudsFlightFromCenterToPlacesAnimationAfterDelay(CloudFlightDelay);
        }

        public void EnableInput()
        {
            foreach (var controller in _cloudControllers.Values)
            {
                controller.EnableInput();
            }
        }

        public void DisableInput()
        {
            foreach (var controller in _cloudControllers.Values)
            {
                controller.DisableInput();
            }
        }
    }
}
