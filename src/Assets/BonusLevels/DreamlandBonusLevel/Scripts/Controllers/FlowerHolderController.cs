/*
 * Owns the board's flower controllers, keyed by matrix id, and counts opened flowers per kind.
 * Each opened flower is recorded in a five-slot tally; when any kind reaches three, the holder
 * publishes DreamlandCheckpointReachedPayload with that kind and a stored win, then zeroes the
 * tally. The level controller then calls the blink, id-split, hide and reset methods to run the
 * checkpoint transition. SetFlowerControllers must fill the dictionary before any open call.
 */
using UnityEngine;
using System.Collections.Generic;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;

using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    internal class FlowerHolderController : IFlowerHolderController
    {
        /// <summary>
        /// Three opened flowers of one kind reach a checkpoint.
        /// </summary>
        private const int FlowersCountForNextCheckpoint = 3;
        /// <summary>
        /// Marks a slot with no opened item after a reset; the value differs from every flower
        /// index and from the mushroom index.
        /// </summary>
        private const int DefaultInvalidFlowerIndex = -1;

        private readonly IFlowerHolderView _view;
        private readonly IDictionary<int, IFlowerController> _flowerControllers;
        /// <summary>
        /// Opened-flower count per kind, indexed by flower index 0 to 4; mushrooms are never
        /// counted here.
        /// </summary>
        private int[] _flowersStatistics = new int[5];

        public FlowerHolderController(IFlowerHolderView view)
        {
            _view = view;
            _flowerControllers = new Dictionary<int, IFlowerController>();
        }

        /// <summary>
        /// Precondition: flowerIndex is 0 to 4. Example: opening blue, rose, blue, blue gives
        /// counts 2,0,0,0,1 and then 3,0,0,0,1. Index 0 matches, the message is published, and
        /// every count, including rose's 1, returns to 0. Since each hit clears the whole tally,
        /// only the kind just incremented can be at 3.
        /// </summary>
        private void DoFloferCalculations(int winAmount, int flowerIndex, bool isFake)
        {
            _flowersStatistics[flowerIndex]++;

            for (var i = 0; i < _flowersStatistics.Length; ++i)
            {
                if (_flowersStatistics[i] == FlowersCountForNextCheckpoint)
                {
                    var checkpointReachedFlowerController = GetFirstFlowerControllerWithFlowerIndex(i);

                    Debug.Log(">>>>> FlowerController::LastWinAmount = " + checkpointReachedFlowerController.LastWinAmount);
                    var payload = new DreamlandCheckpointReachedPayload(i, checkpointReachedFlowerController.LastWinAmount);
                    Singleton<IMessenger, Messenger>.Default.Publish(payload, false);

                    ResetFlowerCalculations();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first matching opened controller in the dictionary's enumeration order, or
        /// null when none matches; its LastWinAmount becomes the checkpoint win.
        /// </summary>
        private IFlowerController GetFirstFlowerControllerWithFlowerIndex(int flowerIndex)
        {
            foreach (var flowerController in _flowerControllers.Values)
            {
                if (flowerController.OpenedFlowerIndex != DefaultInvalidFlowerIndex && flowerController.OpenedFlowerIndex == flowerIndex && flowerController.IsFlowerOpened)
                {
                    return flowerController;
                }
            }
            return null;
        }

        private void ResetFlowerCalculations()
        {
            for (var i = 0; i < _flowersStatistics.Length; ++i)
            {
                _flowersStatistics[i] = 0;
            }
        }

        /// <summary>
        /// The ids are the dictionary keys, and this list and the closed list together cover every
        /// controller exactly once.
        /// </summary>
        public IEnumerable<int> GetMatrixIdsOfOpenedItems()
        {
            var indexes = new List<int>();

            foreach (var kv in _flowerControllers)
            {
                var index = kv.Key;
                var controller = kv.Value;
            
                if (controller.IsFlowerOpened)
                {
                    indexes.Add(index);
                }
            }
        
            return indexes;
        }

        public IEnumerable<int> GetMatrixIdsOfClosedItems()
        {
            var indexes = new List<int>();

            foreach (var kv in _flowerControllers)
            {
                var index = kv.Key;
                var controller = kv.Value;

                if (!controller.IsFlowerOpened)
                {
                    indexes.Add(index);
                }
            }
        
            return indexes;
        }

        /// <summary>
        /// Only opened flowers of the winning kind blink, but the view is asked to move to the next
        /// checkpoint after blinkingTime seconds in every case.
        /// </summary>
        public void BlinkWiningFlowers(int winFlower, float blinkingTime)
        {
            foreach (var flowerController in _flowerControllers.Values)
            {
                if (flowerController.IsFlowerOpened && (flowerController.OpenedFlowerIndex == winFlower))
                {
                    flowerController.Blink();
                }
            }

            _view.GoToNextCheckpointAfterDelay(blinkingTime);
        }

        public void StopBlinkingWiningFlowers()
        {
            foreach (var flowerController in _flowerControllers.Values)
            {
                if (flowerController.IsBlinking)
                {
                    flowerController.StopBlinking();
                }
            }
        }

        /// <summary>
        /// The matrix id must be a key from SetFlowerControllers, or the dictionary throws
        /// KeyNotFoundException. A second open of the same slot is ignored, so a flower cannot be
        /// counted twice.
        /// </summary>
        public void OpenFlower(int flowerMatrixId, int winAmount, int flowerIndex, bool isFake)
        {
            var flowerController = _flowerControllers[flowerMatrixId];
        
            if (flowerController.IsFlowerOpened)
            {
                return;
            }

            flowerController.Open(winAmount, flowerIndex, isFake);
        
            DoFloferCalculations(winAmount, flowerIndex, isFake);
        }

        /// <summary>
        /// Mushrooms open without touching the tally, and a slot that is already open is skipped.
        /// </summary>
        public void OpenMashroom(int mashroomMatrixId)
        {
            var mashroomController = _flowerControllers[mashroomMatrixId];
        
            if (mashroomController.IsFlowerOpened)
            {
                return;
            }

            mashroomController.OpenMashroom();
        }

        public void TendOpenedMashroomsLaugh()
        {
            foreach (var flowerController in _flowerControllers.Values)
            {
                if (flowerController.IsFlowerOpened && IsMashroom(flowerController.OpenedFlowerIndex))
                {
                    flowerController.LaughMashroom();
                }

            }
        }

        private bool IsMashroom(int flowerIndex)
        {
            return (flowerIndex == DreamlandLevelItemsIndexes.Mashroom);
        }

        /// <summary>
        /// Replaces the whole set. A repeated FlowerMatrixId makes Dictionary.Add throw
        /// ArgumentException, which leaves the dictionary partly filled.
        /// </summary>
        public void SetFlowerControllers(IList<IFlowerController> controllers)
        {
            _flowerControllers.Clear();
            foreach (var controller in controllers)
            {
                _flowerControllers.Add(controller.FlowerMatrixId, controller);
            }
        }

        public void HideAllFlowers()
        {
            foreach (var controller in _flowerControllers.Values)
            {
                controller.HideFlower();
            }
        }

        /// <summary>
        /// Sets each slot's opened index to DefaultInvalidFlowerIndex, which
        /// GetFirstFlowerControllerWithFlowerIndex excludes.
        /// </summary>
        public void ResetFlowerControllersToDefault()
        {
            foreach (var controller in _flowerControllers.Values)
            {
                controller.ResetOpenedFlowerInformation(DefaultInvalidFlowerIndex);
            }
        }
    }
}
