/*
 * Drives one clickable frog in the Grimm bonus level through an idle, win, escape and lose cycle.
 * The State setter is the entry point: a real change calls StateUpdate, which refreshes the win
 * text from WinValue and starts the matching show step. Update then polls child objects' active
 * flags and animation playback each frame to move through the later stages. On a win the frog
 * shows smoke, then gold and the win text, waits WaitTimeBack seconds, plays a jump-back, and
 * returns to Normal with a fresh random head and Clickable set back to true. Child objects are
 * found by name in Start, so the prefab must contain them.
 */
using System.Collections.Generic;
using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace cyreno.SlotsClub.Assets.BonusLevels.GrimmBonusLevel.Scripts
{
    public class FrogManager : MonoBehaviorBase
    {
        public enum FrogState
        {
            Normal,
            Win,
            Lose,
            Escape,
        }

        /// <summary>
        /// Upper bound, in seconds, of the random idle delay between croak animations; a new delay
        /// is drawn after each croak.
        /// </summary>
        public float WaitTimeStaticFrog = 5;
        public float SmokeTime = 0.25f;
        /// <summary>
        /// Seconds between the end of the gold animation and the jump-back object being shown.
        /// </summary>
        public float WaitTimeBack = 2;
        /// <summary>
        /// Upper bound, in seconds, of the random delay drawn in Start before an escaping frog
        /// leaves; each frog draws its own, so escapes are staggered.
        /// </summary>
        public float TimeOut = 1;

        private GameObject _staticFrog;
        private Transform _frogHead;

        /// <summary>
        /// Shared pool of head sprites read from the GrimmBonusManager two levels up; it must hold
        /// at least one sprite, because NormalShow indexes into it.
        /// </summary>
        private List<Sprite> _frogsHeads;

        private GameObject _showWinSmoke;
        private GameObject _showWinGold;
        private GameObject _showLoseGo;

        private GameObject _comeBack;

        /// <summary>
        /// _waitTimerNormal counts up toward _waitTimeNormal, and both are reset after each idle
        /// animation.
        /// </summary>
        private float _waitTimerNormal;
        private float _waitTimeNormal;
        /// <summary>
        /// Counts time during the wait between the gold animation and the jump-back.
        /// </summary>
        private float _waitBackTimer;
        private float _outTimer;
        /// <summary>
        /// _outTimer counts up toward this frog's own random escape delay _timeOut.
        /// </summary>
        private float _timeOut;

        /// <summary>
        /// _back is raised when the gold animation stops and cleared when the jump-back starts;
        /// _playingWinText stops the win text from being started again on later frames while the
        /// smoke stays active.
        /// </summary>
        private bool _back;
        private bool _playingWinText;

        private BonusTextEffects _textEffect;

        public GameObject Lose;

        public bool Clickable = true;

        /// <summary>
        /// Выигрыш одной жабы которая тыкнута
        /// </summary>
        public int WinValue;

        private FrogState _state;

        // ReSharper disable once ConvertToAutoProperty
        public FrogState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the current state is ignored, so StateUpdate, with its sounds and head
                // change, runs only on a real change.
                if (_state == value)
                {
                    return;
                }

                _state = value;

                StateUpdate(_state);
            }
        }

        protected override void Start()
        {
            base.Start();

            GatherReferences();

            // _state already defaults to Normal, the first enum member, so this assignment does
            // not reach StateUpdate; NormalShow is called directly to pick the first head.
            State = FrogState.Normal;
            NormalShow();

            // Random start delays: with WaitTimeStaticFrog at 5, the first croak comes after 0 to
            // 5 seconds.
            _waitTimeNormal = Random.Range(0f, WaitTimeStaticFrog);
            _timeOut = Random.Range(0f, TimeOut);

            // Smoke and gold start hidden because the Win branch of Update reacts to the smoke
            // being active.
            _showWinSmoke.SetActive(false);
            _showWinGold.SetActive(false);
        }

        private void Update()
        {
            switch (State)
            {
                case FrogState.Normal:
                    // Time counts only while the static frog is visible, so a hidden frog never
                    // croaks.
                    if (_staticFrog.activeInHierarchy)
                    {
                        if (_waitTimerNormal >= _waitTimeNormal)
                        {
                            // Body animation, head animation and croak sound start together, and
                            // then a new random delay is drawn.
                            _staticFrog.GetComponent<Animation>().Play();
                            _frogHead.transform.parent.gameObject.GetComponent<Animation>().Play();
                            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.StaticFrog, false, true, false, 0u), false);

                            _waitTimeNormal = Random.Range(0f, WaitTimeStaticFrog);
                            _waitTimerNormal = 0;
                        }
                        else
                        {
                            _waitTimerNormal += Time.deltaTime;
                        }
                    }
                    break;
                case FrogState.Win:
                    // WinShow activated the smoke. On the next frame the static frog is replaced
                    // by the gold animation and the win text, and this happens once.
                    if (_showWinSmoke.activeInHierarchy && !_playingWinText)
                    {
                        _staticFrog.SetActive(false);
                        _showWinGold.SetActive(true);
                        _textEffect.ShowWinText(true, false);
                        _playingWinText = true;
                    }

                    // Animation.isPlaying turning false marks the end of the gold clip, and that
                    // starts the WaitTimeBack countdown.
                    if (_showWinGold.activeInHierarchy && !_showWinGold.GetComponent<Animation>().isPlaying)
                    {
                        _showWinGold.SetActive(false);
                        _back = true;
                    }

                    if (_back)
                    {
                        if (_waitBackTimer >= WaitTimeBack)
                        {
                            _comeBack.SetActive(true);
                            _waitBackTimer = 0;
                            _back = false;
                        }
                        else
                        {
                            _waitBackTimer += Time.deltaTime;
                        }
                    }

                    // The return ends when the FrogJumpBack child's animation stops. The frog is
                    // then restored, State goes back to Normal, which picks a new head through
                    // StateUpdate, and Clickable is re-enabled so the frog can be chosen again.
                    if (_comeBack.activeInHierarchy
                        &&
                        !_comeBack.transform.Find("FrogJumpBack").GetComponent<Animation>().isPlaying)
                    {
                        _showWinSmoke.SetActive(false);
                        _comeBack.SetActive(false);
                        State = FrogState.Normal;
                        _staticFrog.SetActive(true);
                        _playingWinText = false;
                        Clickable = true;
                    }
                    break;
                case FrogState.Escape:
                    if (_staticFrog.activeInHierarchy)
                    {
                        // After this frog's random delay it plays the escape sound, hides, and
                        // shows the water-jump object; with the static frog hidden, this branch
                        // does nothing on later frames.
                        if (_outTimer >= _timeOut)
                        {
                            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.FrogEscape, false, true, false, 0u), false);
                            _staticFrog.SetActive(false);
                            _showLoseGo.SetActive(true);
                        }
                        else
                        {
                            _outTimer += Time.deltaTime;
                        }
                    }
                    break;
                case FrogState.Lose:
                    // StateUpdate has no Lose case, so the Lose visuals are set here on every
                    // frame while the state holds.
                    _staticFrog.SetActive(false);
                    _showWinSmoke.SetActive(true);
                    break;
            }
        }

        private void GatherReferences()
        {
            // Transform.Find returns null for a missing child, so each name must match a child in
            // the prefab or the .gameObject access throws.
            _staticFrog = transform.Find("FrogNormal").gameObject;
            _frogHead = _staticFrog.transform.Find("Head1/Plane");

            // Requires the frog to sit two levels below the GrimmBonusManager in the hierarchy.
            _frogsHeads = transform.parent.parent.GetComponent<GrimmBonusManager>().FrogsHeads;

            _showWinSmoke = transform.Find("Smoke").gameObject;
            _showWinGold = transform.Find("MoneyTurn").gameObject;
            _showLoseGo = transform.Find("FrogJumpWater").gameObject;

            _comeBack = transform.Find("JumpBackPivot").gameObject;

            _textEffect = transform.Find("WinValueText").gameObject.GetComponent<BonusTextEffects>();
        }

        public void StateUpdate(FrogState currentState)
        {
            // The text is refreshed on every state change, so WinValue must be set before State is
            // assigned, as GrimmBonusManager does.
            _textEffect.UpdateWinText(WinValue.ToString(CultureInfo.InvariantCulture));
            switch (currentState)
            {
                case FrogState.Normal:
                    NormalShow();
                    break;
                case FrogState.Win:
                    WinShow();
                    break;
                case FrogState.Escape:
                    EscapeShow();
                    break;
            }
        }

        private void EscapeShow()
        {
        }

        private void NormalShow()
        {
            // Integer Random.Range excludes its maximum, so any index from 0 to Count - 1 can be
            // picked.
            _frogHead.GetComponent<SpriteRenderer>().sprite = _frogsHeads[Random.Range(0, _frogsHeads.Count)];
        }

        private void WinShow()
        {
            // Integer range 0 to 2 picks one of three win sounds at random.
            var random = Random.Range(0, 3);

            switch (random)
            {
                case 0:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.BonusWin1, false, true, false, 0u), false);
                    break;
                case 1:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.BonusWin2, false, true, false, 0u), false);
                    break;
                case 2:
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GrimmBonusSoundKeys.BonusWin3, false, true, false, 0u), false);
                    break;
            }

            // Activating the smoke is what the Win branch of Update waits for.
            _showWinSmoke.SetActive(true);
        }
    }
}
