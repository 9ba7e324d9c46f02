/*
 * Runs the Heaven and Hell demon-picking bonus. Initialize gives each of six demons a click
 * command and an animation index, subscribes to their events, hides them, and starts a coroutine
 * that brings them up one after another. Each click on an enabled demon pays the next WinningsList
 * entry and strikes that demon with lightning. Once the list is used up, the next click makes that
 * demon angry, freezes the rest and stops respawns. A demon's CompletelyDied event brings it back
 * after 0.3 seconds while respawns are on, and the first RageWasShown event ends the round.
 */
using System.Collections;
using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts
{
    public class HeavenAndHellBonusLevelManager : BonusLevelManager
    {
        private MovableDeamonControllerBehaviour[] _movableDeamonControllers;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon1;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon2;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon3;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon4;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon5;

        [SerializeField]
        private MovableDeamonControllerBehaviour _daemon6;

        [SerializeField]
        private float _deamonsAppearanceDelay = 1.0f;

        /// <summary>
        /// Pause between consecutive demons; with the defaults the six appear at 1.0, 1.1, and so
        /// on up to 1.5 seconds after the coroutine starts.
        /// </summary>
        private float _eachDeamonAppearanceDelay = 0.1f;

        private int _gameStepsNum;
        private int _currentStepNum;

        /// <summary>
        /// Cleared on the losing click so that demons which finish dying are not brought back.
        /// </summary>
        private bool _produceNewDeamons;

        public override void Initialize()
        {
            base.Initialize();

            InitBonusLevel();
        }

        private void InitBonusLevel()
        {
            _gameStepsNum = WinningsList.Count;
            _produceNewDeamons = true;

            InitializeCommandsAndIndexesForAllDeamons();
            SubscribeOnDeamonEvents();

            HideAllDeamons();
            StartCoroutine(MakeDeamonsJumpFromHole());
        }

        private void InitializeCommandsAndIndexesForAllDeamons()
        {
            _movableDeamonControllers = new[]
            {
                _daemon1,
                _daemon2,
                _daemon3,
                _daemon4,
                _daemon5,
                _daemon6
            };

            for (int i = 0; i < _movableDeamonControllers.Length; i++)
            {
                MovableDeamonControllerBehaviour movableDeamon = _movableDeamonControllers[i];
                var command = movableDeamon.TargetGameObject.CreateCommand<DeamonControllerBehaviour>(OnDeamonClicked);
                command.CommandParameter = movableDeamon.ControllerBehaviour;

                // Indexes start at 1, so the demons use move triggers suffixed 1 through 6.
                movableDeamon.SetMovableIndex(i + 1);
            }
        }

        private void SubscribeOnDeamonEvents()
        {
            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                // Removing before adding keeps each handler attached only once, even if this runs
                // again.
                movableDeamon.ControllerBehaviour.DeamonCompletlyDied -= OnDeamonCompletelyDied;
                movableDeamon.ControllerBehaviour.DeamonCompletlyDied += OnDeamonCompletelyDied;

                movableDeamon.ControllerBehaviour.DeamonsRageWasShown -= OnDeamonsRageWasShown;
                movableDeamon.ControllerBehaviour.DeamonsRageWasShown += OnDeamonsRageWasShown;
            }
        }

        private void UnsubscribeFromDeamonEvents()
        {
            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                movableDeamon.ControllerBehaviour.DeamonCompletlyDied -= OnDeamonCompletelyDied;
                movableDeamon.ControllerBehaviour.DeamonsRageWasShown -= OnDeamonsRageWasShown;
            }
        }

        protected override void Start()
        {
            this.Publish(new SlotBonusPlaySoundPayload("background", true, true, true, 0u));
        }

        private void OnDeamonClicked(DeamonControllerBehaviour deamon)
        {
            // A demon ignores clicks until its input is enabled, and again after its own winning
            // click.
            if(!deamon.IsInputEnabled)
            {
                return;
            }

            // With two winnings, the first two valid clicks pay WinningsList[0] and [1], and the
            // third makes its demon angry.
            if (_currentStepNum < _gameStepsNum)
            {
                var winValue = WinningsList[_currentStepNum];

                UpdateScorePanel(winValue);
                deamon.TextEffect.UpdateWinText(winValue.ToString(CultureInfo.InvariantCulture));
                deamon.ShowWinText();
                deamon.HitWithLighting();
                deamon.DisableInput();
                _currentStepNum++;
            }
            else
            {
                // Order matters here. Input is disabled before GetAngry marks the clicked demon,
                // so that demon is disabled too. The freeze loop that follows then skips it
                // because it is now angry.
                DisableInputForAllDeamons();
                deamon.GetAngry();
                TendAllDeamonsToFreezeSurprized();
                _produceNewDeamons = false;
            }
        }

        private IEnumerator MakeDeamonsJumpFromHole()
        {
            // Demons appear only after the overall delay, then one per _eachDeamonAppearanceDelay.
            yield return new WaitForSeconds(_deamonsAppearanceDelay);

            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                movableDeamon.ControllerBehaviour.AppearFromHellHoleWithAnimation();
                yield return new WaitForSeconds(_eachDeamonAppearanceDelay);
            }
        }

        private void HideAllDeamons()
        {
            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                // Demons start inactive, and AppearFromHellHoleWithAnimation reactivates each one.
                movableDeamon.ControllerBehaviour.Hide();
            }
        }

        private void DisableInputForAllDeamons()
        {
            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                if (movableDeamon.ControllerBehaviour.IsAngry)
                {
                    continue;
                }

                movableDeamon.ControllerBehaviour.DisableInput();
            }
        }

        private void TendAllDeamonsToFreezeSurprized()
        {
            foreach (MovableDeamonControllerBehaviour movableDeamon in _movableDeamonControllers)
            {
                if (movableDeamon.ControllerBehaviour.IsAngry)
                {
                    continue;
                }

                movableDeamon.ControllerBehaviour.FreezeSurprized();
            }
        }

        #region Events_Handlers

        private void OnDeamonCompletelyDied(object sender, System.EventArgs e)
        {
            if (!_produceNewDeamons)
            {
                return;
            }

            // The sender is the demon that raised the event, so only that demon is respawned.
            DeamonControllerBehaviour deamonController = sender as DeamonControllerBehaviour;
            StartCoroutine(ProduceNewDeamon(deamonController));
        }
     
        private IEnumerator ProduceNewDeamon(DeamonControllerBehaviour deamonController)
        {
            yield return new WaitForSeconds(0.3f);
            deamonController.AppearFromHellHoleWithAnimation();
        }

        private void OnDeamonsRageWasShown(object sender, System.EventArgs e)
        {
            // Unsubscribing at once means later rage or death events from any demon reach no
            // handler, so the end sound and ShowEndMsg are scheduled once.
            UnsubscribeFromDeamonEvents();
            this.Publish(new SlotBonusPlaySoundPayload("bonus_level_end", true, true, false, 0u));
            // Calls ShowEndMsg by name after BonusEndMsgTime seconds.
            Invoke("ShowEndMsg", BonusEndMsgTime);
        }

        #endregion
    }
}
