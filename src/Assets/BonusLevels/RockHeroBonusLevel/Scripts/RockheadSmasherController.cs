/*
 * Moves and animates the rockhead character that smashes instruments. HitMusicalInstrument records
 * the hit, blocks further hits, places the rockhead at the instrument's hit position facing the
 * side from _hitSettings, and fires the Animator trigger for the held guitar and outcome.
 * BrakeInstrument swaps in the broken sprite and, on a win, plays the amount text.
 * SetCanHitNextInstrument reopens hitting and reports either the last win amount or the end of the
 * level to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public class RockHeadSmasherController : MonoBehaviour
    {
        private const int FirstGuitarId = 0;
        private const int SecondGuitarId = 1;
        private const int ThirdGuitarId = 2;

        [SerializeField] private Transform _drumsHitPosition;
        [SerializeField] private Transform _comboSpeakersHitPosition;
        [SerializeField] private Transform _speakersHitPosition;
        [SerializeField] private Transform _synthesizerHitPosition;
        [SerializeField] private Transform _guitarHitPosition;
        [SerializeField] private Transform _monitorHitPosition;
        [SerializeField] private Transform _smokeMachineHitPosition;

        /// <summary>
        /// Per instrument id, true makes the rockhead's x scale negative at that position and false
        /// makes it positive. Ids must be 0 to 6, because the indexer throws KeyNotFoundException
        /// for any other key.
        /// </summary>
        private IDictionary<int, bool> _hitSettings = new Dictionary<int, bool>()
        {
            {FirstGuitarId, true},
            {SecondGuitarId, true},
            {2, false},
            {3, false},
            {4, false},
            {5, true},
            {6, true}
        };

        /// <summary>
        /// Guitar chosen in the dialog, set by InitAndShowRockhead and used to pick trigger names.
        /// </summary>
        private int _holdedGuitarNumber;
        private Animator _rockheadAnimator;
        private GameObject _currentHittedInstrument;
        private bool _canHitNextInstrument;
        /// <summary>
        /// Outcome of the latest hit. It decides whether BrakeInstrument plays the win text and
        /// whether SetCanHitNextInstrument ends the level.
        /// </summary>
        private bool _lost;
        private IRockHeroBonusManagerInterface _managerInterface;
        /// <summary>
        /// Win amount of the latest hit, reported to the score panel when the hit finishes; it is 0
        /// until the first hit.
        /// </summary>
        private int _lastWinAmount;

        public bool CanHitNextInstrument
        {
            get { return _canHitNextInstrument; }
        }

        public Animator RockheadAnimator
        {
            get
            {
                // The object starts inactive, so Start may not have run when InitAndShowRockhead
                // sets a trigger right after activating it; this lookup covers that case.
                if (_rockheadAnimator == null)
                {
                    _rockheadAnimator = gameObject.GetComponent<Animator>();
                }

                return _rockheadAnimator;
            }
            set { _rockheadAnimator = value; }
        }

        public void SetBonusLevelManagerInterface(IRockHeroBonusManagerInterface iface)
        {
            _managerInterface = iface;
        }

        public void Start()
        {
            RockheadAnimator = GetComponent<Animator>();
        }

        public void HideFromScene()
        {
            gameObject.SetActive(false);
        }

        public void HitMusicalInstrument(GameObject go, bool lose,int winAmount)
        {
            _lastWinAmount = winAmount;
            _lost = lose;
            _canHitNextInstrument = false;
            _currentHittedInstrument = go;
            var selectedInstrumentMetadata = _currentHittedInstrument.GetComponent<SelectedMusicalInstrumentMetadataProvider>();
            var musicalInstrumentId = selectedInstrumentMetadata.MusicalInstrumentNumber;

            // Only winning hits get an amount now; the text is shown later by BrakeInstrument.
            if (!lose)
            {
                var musicalInstrumentManager = _currentHittedInstrument.GetComponent<MusicalInstrumentManger>();
                musicalInstrumentManager.UpdateWinAmount(winAmount);
            }

            var turnOver = _hitSettings[musicalInstrumentId];
            SetRockheadAtNecessaryPosition(musicalInstrumentId, turnOver);
            PlayHittingAnimation(_holdedGuitarNumber, lose);
        }

        public void ShowFakeWinOnInstrument(GameObject go, int fakeAmount)
        {
            var musicalInstrumentManager = go.GetComponent<MusicalInstrumentManger>();
            musicalInstrumentManager.UpdateFakeAmount(fakeAmount);
            musicalInstrumentManager.PlayFakeWinAnimation();
        }

        public void BrakeInstrument()
        {
            SwitchSpriteToBroken();
            if (_lost)
            {
                return;
            }
            StartWinTextAnimation();
        }

        private void SwitchSpriteToBroken()
        {
            var musicalInstrumentManager = _currentHittedInstrument.GetComponent<MusicalInstrumentManger>();
            musicalInstrumentManager.SwitchToBroken();
        }

        private void StartWinTextAnimation()
        {
            var musicalInstrumentManager = _currentHittedInstrument.GetComponent<MusicalInstrumentManger>();
            musicalInstrumentManager.PlayWinAmountAnimation();
        }

        private void PlayHittingAnimation(int holdedGuitarNumber, bool lose)
        {
            var triggerName = GetAccordingTriggerName(holdedGuitarNumber, lose);
            RockheadAnimator.SetTrigger(triggerName);
        }

        private string GetAccordingTriggerName(int holdedGuitarNumber, bool lose)
        {
            switch (holdedGuitarNumber)
            {
                case FirstGuitarId:
                    // Trigger names must match the Animator parameters exactly, spelling included.
                    return lose ? "Trigger_Smasher_G_1_Loose" : "Trigger_Smasher_G_1_Win";

                case SecondGuitarId:
                    return lose ? "Trigger_Smasher_G_2_Loose" : "Trigger_Smasher_G_2_Win";

                case ThirdGuitarId:
                    return lose ? "Trigger_Smasher_G_3_Loose" : "Trigger_Smasher_G_3_Win";
            }

            // An unknown guitar number falls back to the first guitar's triggers; the recursion
            // stops at once because 0 matches a case.
            return GetAccordingTriggerName(0, lose);
        }

        private void SetRockheadAtNecessaryPosition(int instrumentId, bool turnOver)
        {
            var instrumentHitPosition = GetHitPositionByInstrumentId(instrumentId);
            var rockheadScale = gameObject.transform.localScale;
            // A positive x scale counts as facing left.
            var isRockheadTurnedLeft = rockheadScale.x > 0;
            var turnFactor = GetTurnFactor(turnOver, isRockheadTurnedLeft);
            var actualScale = new Vector3(rockheadScale.x*turnFactor, rockheadScale.y, rockheadScale.z);
            gameObject.transform.position = instrumentHitPosition;
            gameObject.transform.localScale = actualScale;
        }

        private Vector3 GetHitPositionByInstrumentId(int instrumentId)
        {
            switch (instrumentId)
            {
                case 0:
                    return _drumsHitPosition.position;

                case 1:
                    return _comboSpeakersHitPosition.position;

                case 2:
                    return _speakersHitPosition.position;

                case 3:
                    return _synthesizerHitPosition.position;

                case 4:
                    return _guitarHitPosition.position;

                case 5:
                    return _monitorHitPosition.position;

                case 6:
                    return _smokeMachineHitPosition.position;
            }

            return _drumsHitPosition.position;
        }

        /// <summary>
        /// The factor makes the final facing absolute: turnOver false always leaves a positive x
        /// scale and true a negative one. Example: scale.x -1.5 with turnOver false gives -1, so x
        /// becomes 1.5; scale.x 1.5 with turnOver true gives -1, so x becomes -1.5.
        /// </summary>
        private int GetTurnFactor(bool turnOver, bool isRockheadTurnedLeft)
        {
            if ((!turnOver && isRockheadTurnedLeft))
            {
                return 1;
            }

            if ((!turnOver && !isRockheadTurnedLeft))
            {
                return -1;
            }

            if (turnOver && isRockheadTurnedLeft)
            {
                return -1;
            }

            if (turnOver && !isRockheadTurnedLeft)
            {
                return 1;
            }

            return 1;
        }

        public void InitAndShowRockhead(int selectedGuitarNumber)
        {
            _holdedGuitarNumber = selectedGuitarNumber;
            gameObject.SetActive(true);
            // A guitar number other than 0 to 2 sets no idle trigger.
            GoToAppropriateAnimationState(_holdedGuitarNumber);
        }

        private void GoToAppropriateAnimationState(int selectedGuitarNumber)
        {
            switch (selectedGuitarNumber)
            {
                case FirstGuitarId:
                    RockheadAnimator.SetTrigger("Trigger_Idle_G_1");
                    break;

                case SecondGuitarId:
                    RockheadAnimator.SetTrigger("Trigger_Idle_G_2");
                    break;

                case ThirdGuitarId:
                    RockheadAnimator.SetTrigger("Trigger_Idle_G_3");
                    break;
            }
        }

        /// <summary>
        /// The first call, from InitBonusLevel, reports 0 because no hit has happened yet. After
        /// the losing hit it calls NotifyLevelEnd instead, and the manager's ended flag then blocks
        /// further clicks.
        /// </summary>
        public void SetCanHitNextInstrument()
        {
            _canHitNextInstrument = true;
            
            if (_lost)
            {
                _managerInterface.NotifyLevelEnd();
            }
            else
            {
                _managerInterface.UpdateScorePanel(_lastWinAmount);
            }
        }
    }
}
