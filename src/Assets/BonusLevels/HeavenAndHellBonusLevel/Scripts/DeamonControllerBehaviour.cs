/*
 * Controls one demon in the Heaven and Hell bonus. It fires its Animator triggers and sounds on
 * request, tracks whether it accepts clicks and whether it has turned angry, and raises two events
 * that the level manager listens to. Appearing depends on the MovableDeamonControllerBehaviour,
 * which registers itself through SetMovableController in its own Awake. Input starts disabled in
 * Awake, and the manager reads IsInputEnabled and IsAngry to decide how a click and the end of the
 * round are handled.
 */
using System;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts
{
    public class DeamonControllerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Animator trigger names; they must match parameters in the demon's Animator controller.
        /// </summary>
        private const string _appearanceAnimationTrigger = "DeamonDefaultAppearanceTrigger";
        private const string _getAngryAnimationTrigger = "DeamonGetAngryTrigger";
        private const string _freezeSurprizedTrigger = "FreezeSurprizedTrigger";
        private const string _hitWithLightingAnimationTrigger = "HitWithLightingTrigger";

        public event EventHandler DeamonCompletlyDied;
        public event EventHandler DeamonsRageWasShown;

        [SerializeField] private BonusTextEffects _textEffect;

        private Animator _animator;
        private bool _isAngry;
        private MovableDeamonControllerBehaviour _movableController;

        #region properties

        public BonusTextEffects TextEffect
        {
            get { return _textEffect; }
        }

        public bool IsInputEnabled { get; private set; }

        public bool IsAngry
        {
            get { return _isAngry; }
        }
        #endregion

        public void OnDeamonCompletelyDied()
        {
            // Copying the delegate to a local before the null check keeps the call from failing if
            // the last handler unsubscribes in between; with no subscribers nothing happens.
            EventHandler deamonCompletlyDied = DeamonCompletlyDied;
            if (deamonCompletlyDied == null)
            {
                return;
            }

            deamonCompletlyDied(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised with this demon as sender; the level manager treats it as the end of the round.
        /// </summary>
        public void OnDeamonsRageWasShown()
        {
            EventHandler deamonsRageWasShown = DeamonsRageWasShown;
            if (deamonsRageWasShown == null)
            {
                return;
            }

            deamonsRageWasShown(this, EventArgs.Empty);
        }

        public void Awake()
        {
            DisableInput();
            _isAngry = false;
            _animator = GetComponent<Animator>();
        }

        public void SetMovableController(MovableDeamonControllerBehaviour controller)
        {
            _movableController = controller;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void EnableInput()
        {
            IsInputEnabled = true;
        }

        public void DisableInput()
        {
            IsInputEnabled = false;
        }

        /// <summary>
        /// The object is activated before the trigger so the Animator runs. SetMovableController
        /// must already have been called, or _movableController is null.
        /// </summary>
        public void AppearFromHellHoleWithAnimation()
        {
            gameObject.SetActive(true);
            _movableController.PlayMoveToPlaceAnimation();
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("deamon_arrived", true, true, false, 0u), false);
            _animator.SetTrigger(_appearanceAnimationTrigger);
        }

        public void ShowWinText()
        {
            TextEffect.ShowWinText(true, false);
        }

        public void HitWithLighting()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_choose", true, true, false, 0u), false);
            _animator.SetTrigger(_hitWithLightingAnimationTrigger);
        }

        public void PlayDeamonChoosenWinSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_win", true, true, false, 0u), false);
        }

        public void PlayDeamonChoosenLoseSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_lose", true, true, false, 0u), false);
        }

        public void PlayDeamonRoarSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_monster_roar", true, true, false, 0u), false);
        }

        public void PlayDeamonPoofSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("deamon_poof", true, true, false, 0u), false);
        }

        public void FreezeSurprized()
        {
            // An angry demon keeps its rage animation; only calm demons react with surprise.
            if(_isAngry)
            {
                return;
            }

            _animator.SetTrigger(_freezeSurprizedTrigger);
        }

        public void GetAngry()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("bonus_choose", true, true, false, 0u), false);
            // Setting _isAngry makes the manager's input and freeze loops skip this demon.
            _isAngry = true;
            _animator.SetTrigger(_getAngryAnimationTrigger);
        }
    }
}
