/*
 * Runs the Dreamland bonus round as a message-driven state machine. LaunchBonusLevel starts the
 * caterpillar's smoke, and the smoke and cloud messages then move the clouds into place and enable
 * picking. Each picked cloud is filled with the next prepared WinObject, and each revealed item
 * counts either as a mushroom strike or goes to the flower holder. When the holder reports three
 * flowers of one kind, the controller blinks them, clears the board in two timed stages and moves
 * to the next checkpoint page. InitializeCheckpoints and Subscribe must run before play, because
 * the handlers read the pages and strike limit they set.
 */
using System.Collections.Generic;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;

using cyreno.Infr.Client.Common.Slots.BonusLevel;

using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    internal class DreamlandBonusLevelController : IDreamlandBonusLevelController
    {
        /// <summary>
        /// Delay in seconds passed once, at launch, to the caterpillar's smoke state.
        /// </summary>
        private const float FirstCaterpillarSmokeDelay = 1.0f;
        /// <summary>
        /// Seconds the winning flowers blink; the flower holder also waits this long before asking
        /// its view to move to the next checkpoint.
        /// </summary>
        private const float WinFlowersBlinkingTime = 0.8f;
        /// <summary>
        /// Both transition delays count from the start of cleanup: the view leaves the transition
        /// after 0.8 s and enters the second stage after 0.9 s.
        /// </summary>
        private const float ExitCheckpointTransitionDelay = 0.8f;
        private const float ContinueToSecondTransitionStageDelay = 0.9f;
    
        /// <summary>
        /// Sentinel meaning no checkpoint win is pending; it gates both the earned-win display and
        /// the score panel update.
        /// </summary>
        private const int InvalidWinAmount = -1;

        private readonly IDreamlandBonusLevelView _view;
        private readonly IFlowerHolderController _flowerHolderController;
        private readonly ICloudManagerController _cloudManagerController;
        private readonly ICaterpillarController _caterpillarController;

        /// <summary>
        /// Strike limit from InitializeCheckpoints: once this many mushrooms open within one
        /// checkpoint, the level ends.
        /// </summary>
        private int _mashroomsForLooseCount;
        /// <summary>
        /// Mushrooms opened in the current checkpoint; it is reset only when moving to the next
        /// checkpoint.
        /// </summary>
        private int _currentCheckpointMashroomsCount;
        /// <summary>
        /// Win carried from the checkpoint message through both transition stages, then set back to
        /// InvalidWinAmount.
        /// </summary>
        private int _lastWinAmount;
        private IList<CheckpointPage> _checkpointPages;
        /// <summary>
        /// Index into _checkpointPages; it starts at 0 and rises by one for each checkpoint
        /// reached.
        /// </summary>
        private int _currentCheckpoint;
        /// <summary>
        /// Position of the next entry on the current page to hand to a picked cloud; it is reset to
        /// 0 on each checkpoint.
        /// </summary>
        private int _currentStep;

        public DreamlandBonusLevelController(IDreamlandBonusLevelView view,
                                             IFlowerHolderController flowerHolderController,
                                             ICloudManagerController cloudManagerController,
                                             ICaterpillarController caterpillarController)
        {
            _view = view;
            _flowerHolderController = flowerHolderController;
            _cloudManagerController = cloudManagerController;
            _caterpillarController = caterpillarController;
        }

        private void InitializeView()
        {
            HideUnnecessaryObjects();
        }

        private void InitializeCaterpillar()
        {
            _caterpillarController.EnterIdleState();
        }

        /// <summary>
        /// Cloud picking stays off through the intro and is turned back on only in
        /// OnAllCloudsCameToPlaces.
        /// </summary>
        private void DisableInput()
        {
            IsInputEnabled = false;
            _cloudManagerController.DisableInput();
        }

        private void EnableInput()
        {
            IsInputEnabled = true;
        }

        private void HideUnnecessaryObjects()
        {
            _flowerHolderController.HideAllFlowers();
            _cloudManagerController.HideAllClouds();
        }

        /// <summary>
        /// A zero or negative delay enters the smoke state at once; otherwise the caterpillar
        /// schedules it.
        /// </summary>
        private void TendCaterpillarSmoking(float delay = 0.0f)
        {
            if (delay <= 0.0f)
            {
                _caterpillarController.EnterSmokeState();
            }
            else
            {
                _caterpillarController.EnterSmokeStateAfterDelay(delay);
            }
        
        }

    
        /// <summary>
        /// Runs after CaterpillarView publishes SmokeIsSpreadedPayload; the payload carries no
        /// data.
        /// </summary>
        private void OnSmokeIsSpreadedPayload(SmokeIsSpreadedPayload payload)
        {
            _cloudManagerController.SetCloudsToSmokeSpreadedPosition();
        }
    
        /// <summary>
        /// Ends both the intro and each checkpoint's second stage: once the clouds have landed,
        /// picking is enabled and the view is told to leave the checkpoint transition.
        /// </summary>
        private void OnAllCloudsCameToPlaces(AllCloudsCameToPlacesPayload payload)
        {
            EnableInput();
            _cloudManagerController.EnableInput();
            _view.ExitCheckpointTransition();
        }

        /// <summary>
        /// Each pick consumes the next WinObject of the current page, in order, and fills the cloud
        /// with its win, item type and fake flag. After the strike limit is reached no entry is
        /// consumed, but the cloud's input is disabled either way, so the same cloud cannot be
        /// picked twice.
        /// </summary>
        private void OnCloudSelectedPayload(CloudSelectedPayload payload)
        {
            var selectedCloudController = payload.CloudController;

            if (!AllMashroomsWereOpened())
            {
                var winObject = GetNextWinObject();
                OpenCloud(selectedCloudController, winObject.Win, winObject.Type, winObject.IsFake);
            }
            
            selectedCloudController.DisableInput();
        }

        private void OnShowFlowerPayload(ShowFlowerPayload payload)
        {
            // Reveals that arrive during a checkpoint transition are dropped; the flag changes
            // only through the public EnterCheckpointTransition and ExitCheckpointTransition
            // methods.
            if (IsInCheckpointTransition)
            {
                return;
            }

            if (!AllMashroomsWereOpened())
            {
                if (IsMashroom(payload.FlowerIndex))
                {
                    // Example with a strike limit of 3: counts 0 and 1 give false and play the
                    // mushroom sound; count 2 gives 2 + 1 == 3, so the third mushroom ends the
                    // level. The count then reaches 3, and AllMashroomsWereOpened blocks all later
                    // reveals and picks.
                    var lastMashroomOpened = ((_currentCheckpointMashroomsCount + 1) == _mashroomsForLooseCount);
                    OpenMashroom(payload.FlowerMatrixId);


                    if (!lastMashroomOpened)
                    {
                        _currentCheckpointMashroomsCount++;
                        PlayMashroomOpenedSound();
                    }
                    else
                    {
                        _currentCheckpointMashroomsCount++;
                        LastMashroomOpened();
                    }
                }
                else
                {
                    // Any non-mushroom item goes to the flower holder, which tallies it and may
                    // publish the checkpoint message.
                    OpenFlower(payload.FlowerMatrixId, payload.WinAmount, payload.FlowerIndex, payload.IsFake);
                }
            }
        }

        /// <summary>
        /// Opened mushrooms laugh, the view is told the level is over, and the lose sound plays.
        /// </summary>
        private void LastMashroomOpened()
        {
            _flowerHolderController.TendOpenedMashroomsLaugh();
            NotifyLevelEnded();
            PlayGameOverSound();
        }
    
        private void NotifyLevelEnded()
        {
            _view.NotifyLevelEnded();
        }
    
        /// <summary>
        /// Published by the flower holder when three flowers of one kind are open. Resetting the
        /// step and advancing the page here makes the next pick read entry 0 of the next page.
        /// Cloud picking stays off until the clouds land again, and the blink call also schedules
        /// the move to the next checkpoint after WinFlowersBlinkingTime.
        /// </summary>
        private void OnCheckpointReached(DreamlandCheckpointReachedPayload payload)
        {
            _currentStep = 0;
            _currentCheckpoint++;
            _cloudManagerController.DisableInput();
            _lastWinAmount = payload.WinAmount;
            _flowerHolderController.BlinkWiningFlowers(payload.FlowerIndex, WinFlowersBlinkingTime);
            PlayTripletSound();
        }

        /// <summary>
        /// Clears the strike count before the new checkpoint, so mushrooms from earlier checkpoints
        /// do not count toward losing.
        /// </summary>
        private void OnGoToNextCheckpointPayload(GoToNextCheckpointPayload payload)
        {
            ResetOpenedMashroomsCount();
            CleanUpCheckpointTransitionStage();
        }

        private void ResetOpenedMashroomsCount()
        {
            _currentCheckpointMashroomsCount = 0;
        }

        /// <summary>
        /// First transition stage. The matrix ids are split into opened and closed before the
        /// flowers are hidden; clouds over opened items disappear and the rest explode. The earned
        /// win shows only when a checkpoint win is pending, and the two view timers for the next
        /// steps are started.
        /// </summary>
        private void CleanUpCheckpointTransitionStage()
        {
            _view.EnterCheckpointTransition();
        
            var openedFlowerIndexes = _flowerHolderController.GetMatrixIdsOfOpenedItems();
            var closedFlowerIndexes = _flowerHolderController.GetMatrixIdsOfClosedItems();

            _flowerHolderController.HideAllFlowers();
            PlayCheckpointSound();
        
            _cloudManagerController.DisappearCloudsWithMatrixIds(openedFlowerIndexes);
            _cloudManagerController.ExplodeCloudsWithMatrixIds(closedFlowerIndexes);

            if (_lastWinAmount != InvalidWinAmount)
            {
                ShowEarnedWinAmount(_lastWinAmount);
            }
        
            _view.ExitCheckpointTransitionAfterDelay(ExitCheckpointTransitionDelay);
            LoadNextItemsCheckpointTransitionStage();
        }

        private void ShowEarnedWinAmount(int winAmount)
        {
            _view.ShowEarnedWinAmount(winAmount);
        }
    
        /// <summary>
        /// Second transition stage, for which LoadNextItemsCheckpointTransitionStage requests the
        /// delay from the view. It resets the flowers to no opened item, restarts the clouds from
        /// the centre, and passes the pending win to the score panel. The win is then cleared so
        /// that a later transition without a new win does not reuse it. Flying the clouds out leads
        /// back to OnAllCloudsCameToPlaces.
        /// </summary>
        public void ContinueSecondCheckpointTransitionStage()
        {
            _flowerHolderController.ResetFlowerControllersToDefault();
        
            _cloudManagerController.SetCloudsToCenterIdlePosition();
            _cloudManagerController.ShowAllCloudsInDefaultIdleState();

            if (_lastWinAmount != InvalidWinAmount)
            {
                _view.UpdateScorePanel(_lastWinAmount);
                _lastWinAmount = InvalidWinAmount;
            }
        
            _cloudManagerController.TendCloudsToFlyFromCenterToPositions();
        }

        private void LoadNextItemsCheckpointTransitionStage()
        {
            _view.ContinueToSecondTransitionStateAfterDelay(ContinueToSecondTransitionStageDelay);
        }

        public void EnterCheckpointTransition()
        {
            IsInCheckpointTransition = true;
        }

        public void ExitCheckpointTransition()
        {
            IsInCheckpointTransition = false;
        }

        private void OpenMashroom(int mashroomMatrixId)
        {
            _flowerHolderController.OpenMashroom(mashroomMatrixId);
        }

        private void OpenFlower(int flowerMatrixId, int winAmount, int flowerIndex, bool isFake)
        {
            PlayFlowerSound(flowerIndex);
            _flowerHolderController.OpenFlower(flowerMatrixId, winAmount, flowerIndex, isFake);
        }

        private void OpenCloud(ICloudController cloud, int winAmount, int flowerIndex, bool isFake)
        {
            cloud.OpenCloud(winAmount, flowerIndex, isFake);
        }

        /// <summary>
        /// Each sound method publishes a SlotBonusPlaySoundPayload with a clip name through the
        /// shared messenger; the background call differs from the others only in its flags.
        /// </summary>
        private void PlayBackgroundSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("background", true, true, true, 0u), false);
        }

        private void PlayGameOverSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_lose", false, true, false, 0u), false);
        }

        private void PlayMashroomOpenedSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_mushroom", false, true, false, 0u), false);
        }

        private void PlayCheckpointSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_smoke", false, true, false, 0u), false);
        }

        /// <summary>
        /// Each flower plays its own clip. Mushrooms and any other index play nothing here.
        /// </summary>
        private void PlayFlowerSound(int flowerIndex)
        {
            switch (flowerIndex)
            {
                case DreamlandLevelItemsIndexes.BlueFlower:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win1", false, true, false, 0u), false);
                    break;
                case DreamlandLevelItemsIndexes.DeisyFlower:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win2", false, true, false, 0u), false);
                    break;
                case DreamlandLevelItemsIndexes.LionFlower:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win3", false, true, false, 0u), false);
                    break;
                case DreamlandLevelItemsIndexes.PurpleFlower:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win4", false, true, false, 0u), false);
                    break;
                case DreamlandLevelItemsIndexes.RoseFlower:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win5", false, true, false, 0u), false);
                    break;
                default:
                    break;
            }
        }

        private void PlayTripletSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win_triplet", false, true, false, 0u), false);
        }

        /// <summary>
        /// Reads entry _currentStep of the current page and then advances the step.
        /// InitializeCheckpoints must have run, and the page must hold an entry for every pick made
        /// before the checkpoint is reached.
        /// </summary>
        private WinObject GetNextWinObject()
        {
            var checkpoint = _checkpointPages[_currentCheckpoint];
            return checkpoint[_currentStep++];
        }

        /// <summary>
        /// True once the strike count meets or passes the limit; a limit of 0 makes it true from
        /// the start, so no cloud or flower ever opens.
        /// </summary>
        private bool AllMashroomsWereOpened()
        {
            return (_currentCheckpointMashroomsCount >= _mashroomsForLooseCount);
        }

        private bool IsMashroom(int flowerIndex)
        {
            return flowerIndex == DreamlandLevelItemsIndexes.Mashroom;
        }

        private bool IsInputEnabled { get; set; }
        /// <summary>
        /// Set and cleared only by EnterCheckpointTransition and ExitCheckpointTransition;
        /// OnShowFlowerPayload ignores reveals while it is true.
        /// </summary>
        private bool IsInCheckpointTransition { get; set; }

        /// <summary>
        /// Must run before LaunchBonusLevel and before any pick, because it sets the page list, the
        /// strike limit and the no-pending-win sentinel. The list is stored by reference.
        /// </summary>
        public void InitializeCheckpoints(IList<CheckpointPage> checkpointPages, int strikesCount)
        {
            _mashroomsForLooseCount = strikesCount;
            _checkpointPages = checkpointPages;
            _lastWinAmount = InvalidWinAmount;
        }

        /// <summary>
        /// Starts the intro: background sound, picking off, all flowers and clouds hidden,
        /// caterpillar idle, then smoke after one second. Everything after that is driven by
        /// messages.
        /// </summary>
        public void LaunchBonusLevel()
        {
            PlayBackgroundSound();
            DisableInput();
            InitializeView();
            InitializeCaterpillar();
        
            TendCaterpillarSmoking(FirstCaterpillarSmokeDelay);
        }

        /// <summary>
        /// Registers all six message handlers on the shared messenger; it must run before launch,
        /// or the smoke message that starts the clouds gets no handler.
        /// </summary>
        public void Subscribe()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<AllCloudsCameToPlacesPayload>(OnAllCloudsCameToPlaces, null, false);
            Singleton<IMessenger, Messenger>.Default.Subscribe<SmokeIsSpreadedPayload>(OnSmokeIsSpreadedPayload, null, false);
            Singleton<IMessenger, Messenger>.Default.Subscribe<CloudSelectedPayload>(OnCloudSelectedPayload, null, false);
            Singleton<IMessenger, Messenger>.Default.Subscribe<ShowFlowerPayload>(OnShowFlowerPayload, null, false);
            Singleton<IMessenger, Messenger>.Default.Subscribe<DreamlandCheckpointReachedPayload>(OnCheckpointReached, null, false);
            Singleton<IMessenger, Messenger>.Default.Subscribe<GoToNextCheckpointPayload>(OnGoToNextCheckpointPayload, null, false);
        }
    }
}
