/*
 * Drives the look of one gift box from its State, which ChristmasBonusManager sets before calling
 * StateUpdate. While the box is Normal and clickable, it plays its blink animation at random 5 to
 * 8 second intervals. Win opens the box, moves the elf in front of it and shows the win text half
 * a second later. Lose does the same with the grinch and plays the lose sound, and Remaining shows
 * the value as lose text. The elf and grinch are single scene objects found by name, so every box
 * moves the same pair.
 */
using System;
using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.ChristmasBonusLevel.Scripts
{
    /// <summary>
    /// Used by the ChristmasBonus Level
    /// </summary>
    public class GiftBoxManager : MonoBehaviorBase
    {
        private const string BlinkAnimationName = "Blink";
        private const string OpenAnimationName = "Open";

        /// <summary>
        /// Set by ChristmasBonusManager before StateUpdate; Start resets it to Normal.
        /// </summary>
        public GiftBoxState State = GiftBoxState.Normal;
        public int WinValue;
        /// <summary>
        /// ChristmasBonusManager clears this once the box is opened or the round ends, which also
        /// stops the blink loop.
        /// </summary>
        public bool Clickable = true;

        private Animator _giftBoxAnimator;
        private Animator _grinchAnimator;
        private Animator _elfAnimator;
        private BonusTextEffects _textControler;
        private Transform _positionHolder;
        /// <summary>
        /// Position of the PositionHolder child moved 50 units lower on z; the elf or grinch is
        /// placed here when the box opens.
        /// </summary>
        private Vector3 _fixedPosition;
        private GameObject _elf;
        private GameObject _grinch;

        protected override void Start()
        {
            base.Start();
            GatherReferences();
            State = GiftBoxState.Normal;
            StateUpdate();
        }

        private void GatherReferences()
        {
            _positionHolder = transform.Find("PositionHolder");
            _fixedPosition = new Vector3(_positionHolder.position.x, _positionHolder.position.y, _positionHolder.position.z - 50);

            _elf = GameObject.Find("Bonus_Elf");
            _grinch = GameObject.Find("Bonus_Grinch");
            _giftBoxAnimator = GetComponent<Animator>();
            _elfAnimator = _elf.GetComponent<Animator>();
            _grinchAnimator = _grinch.GetComponent<Animator>();
            _textControler = transform.Find("BonusFontRenderer").gameObject.GetComponent<BonusTextEffects>();
        }

        private void HideAllParts()
        {
            _elf.SetActive(false);
            _grinch.SetActive(false);
        }

        public void StateUpdate()
        {
            // The win text is refreshed with WinValue on every state change, before the state's
            // own display runs.
            _textControler.UpdateWinText(WinValue.ToString(CultureInfo.InvariantCulture));
            switch (State)
            {
                case GiftBoxState.Normal:
                    RandomizeShowNormal();
                    break;
                case GiftBoxState.Win:
                    ShowWin();
                    break;
                case GiftBoxState.Lose:
                    ShowLose();
                    break;
                case GiftBoxState.Remaining:
                    ShowRemaining();
                    break;

            }
        }

        /// <summary>
        /// Shows the normal unchanged model
        /// </summary>
        private void ShowNormal()
        {
            if(Clickable)
            {
                _giftBoxAnimator.Play(BlinkAnimationName);
                RandomizeShowNormal();
                }
        }

        /// <summary>
        /// Starts the blink loop: ShowNormal plays Blink and calls this again, so blinking repeats
        /// until Clickable turns false. Invoke looks ShowNormal up by name.
        /// </summary>
        private void RandomizeShowNormal()
        {
            if (Clickable)
            {
                float randomTime = UnityEngine.Random.Range(5f, 8f);
                Invoke("ShowNormal", randomTime);
            }
        }

        private void ShowWin()
        {
            _giftBoxAnimator.Play(OpenAnimationName);
            //Move Elf into position
            _elf.transform.position = _fixedPosition;
            _elfAnimator.Play("Default");
            //Animate Winning text
            Invoke("PlayGiftBox", 0.5f);
        }

        private void ShowLose()
        {
            _giftBoxAnimator.Play(OpenAnimationName);
            //Move Grinch into position
            _grinch.transform.position = _fixedPosition;
            _grinchAnimator.Play("Bonus_Grinch_Anim");

            // Only the losing box plays a sound here; win sounds come from ChristmasBonusManager.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(ChristmasBonusSoundKeys.BonusLose), false);
            // PlayGiftBox skips the win text for a Lose box, so this delayed call shows nothing
            // here.
            Invoke("PlayGiftBox", 0.5f);
        }

        private void ShowRemaining()
        {
            _textControler.UpdateLoseText(WinValue.ToString(CultureInfo.InvariantCulture));
            _textControler.ShowLoseText(false);
        }

        /// <summary>
        /// Shows the win text unless the box is a losing one
        /// </summary>
        private void PlayGiftBox()
        {
            if (State != GiftBoxState.Lose)
            {
                _textControler.ShowWinText(true);
            }
        }
        
        /// <summary>
        /// Normal means unopened and blinking; Win and Lose mark the box the player opened;
        /// Remaining marks an unopened box revealed at the end.
        /// </summary>
        public enum GiftBoxState
        {
            Normal,
            Win,
            Lose,
            Remaining
        }
    }
}
