/*
 * Holds the flower views set in the inspector. Awake creates a FlowerHolderController, and Start
 * passes it every flower's controller, after each flower's Awake has built one.
 * GoToNextCheckpointAfterDelay schedules a step, by method name, that tells the winning flowers to
 * stop blinking and then publishes GoToNextCheckpointPayload on the shared messenger.
 */
#region Usings

using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    internal class FlowerHolderView : MonoBehaviour, IFlowerHolderView
    {
        private IFlowerHolderController _controller;

        [SerializeField]
        private List<FlowerView> _flowers;

        public void Awake()
        {
            _controller = new FlowerHolderController(this);
        }

        public void Start()
        {
            // This runs in Start rather than Awake so that every FlowerView.Awake has already
            // created the controller read here.
            SetFlowerControllers();
        }

        private void SetFlowerControllers()
        {
            IFlowerView flowerView = null;
            List<IFlowerController> flowerControllers = new List<IFlowerController>();
            for (int i = 0; i < _flowers.Count; i++)
            {
                flowerView = _flowers[i];
                flowerControllers.Add(flowerView.Controller);
            }

            _controller.SetFlowerControllers(flowerControllers);
        }

        #region IFlowerHolderView implementation

        /// <summary>
        /// Schedules GoToNextCheckpoint, which stops the blinking and then publishes
        /// GoToNextCheckpointPayload.
        /// </summary>
        public void GoToNextCheckpointAfterDelay(float delay)
        {
            Invoke("GoToNextCheckpoint", delay);
        }

        private void GoToNextCheckpoint()
        {
            // The stop-blinking request goes out before the payload, so listeners that advance to
            // the next checkpoint act after the flowers were told to go idle.
            _controller.StopBlinkingWiningFlowers();

            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            var payload = new GoToNextCheckpointPayload();

            messenger.Publish(payload, false);
        }

        public IFlowerHolderController Controller
        {
            get
            {
                return _controller;
            }
        }

        #endregion
    }
}
