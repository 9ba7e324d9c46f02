using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;

using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.BonusLevels.FarmBonusLevel.Scripts
{  
    /// <summary>
    /// Chicken object controller.
    /// </summary>
    public class ChickenManager : MonoBehaviorBase
    {
        private GameObject _chickenHeads;

        private ParticleSystem _feathers;

        private BonusTextEffects _textControler;

        private Animator _chickenAnimator;

        private float _timer;

        private float _currentTime;

        /// <summary>
        /// FarmBonusManager clears this after every pick. Only ResetChicken sets it back, and only
        /// while State is neither Lose nor Escape.
        /// </summary>
        public bool Clickable = true;

        /// <summary>
        /// Set by FarmBonusManager before StateUpdate. It feeds both the win text and the lose
        /// text.
        /// </summary>
        public int WinValue;

        /// <summary>
        /// Set only by ShowLose. FarmBonusManager skips chickens with this flag when it scares off
        /// the rest.
        /// </summary>
        public bool EscapeAfterLose;

        public ChickenState State;

        public Sprite[] ChickenHeadsSprites;

        /// <summary>
        /// Called on the frame when a script is enabled just before
        /// any of the Update methods is called the first time.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            GatherReferences();
            RandomizeHead();

            State = ChickenState.Normal;
        }

        /// <summary>
        /// Called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // Idle animations play only in the Normal state. Win, Lose and Escape leave the
            // animator alone.
            if (State == ChickenState.Normal)
            {
                _timer = Random.Range(4f, 9f);
                _currentTime += Time.deltaTime;

                if (_currentTime >= _timer)
                {
                    // The integer Random.Range excludes its maximum, so rand is 0 or 1.
                    int rand = Random.Range(0, 2);

                    switch (rand)
                    {
                        case 0:
                            _chickenAnimator.SetTrigger("Idle");
                            break;
                        case 1:
                            _chickenAnimator.SetTrigger("Idle2");
                            break;
                    }

                    _currentTime = 0f;
                }
            }
        }               

        /// <summary>
        /// Gather references from scene objects.
        /// </summary>
        private void GatherReferences()
        {
            // These child paths are fixed. If the prefab's children are renamed, Find returns null
            // and these lines throw.
            _chickenHeads = transform.Find("Chicken/HeadHolder/head_1").gameObject;            
            _feathers = transform.Find("FeatherParticles").gameObject.GetComponent<ParticleSystem>();
            _textControler = transform.Find("WinValueText").gameObject.GetComponent<BonusTextEffects>();

            _chickenAnimator = gameObject.GetComponent<Animator>();
        }

        /// <summary>
        /// Update chick object state from game controller.
        /// </summary>
        public void StateUpdate()
        {
            // Both texts get the same value. Which one appears depends on the state handled below.
            _textControler.UpdateWinText(WinValue.ToString(CultureInfo.InvariantCulture));
            _textControler.UpdateLoseText(WinValue.ToString(CultureInfo.InvariantCulture));

            switch (State)
            {
                case ChickenState.Normal:
                    break;

                case ChickenState.Win:
                    ShowWin();
                    break;

                case ChickenState.Lose:                   
                    ShowLose();
                    break;

                case ChickenState.Escape:
                    ShowEscape();
                    break;
            }
        }

        /// <summary>
        /// Randomize chicken head sprite.
        /// </summary>
        private void RandomizeHead()
        {
            var image = _chickenHeads.GetComponent<SpriteRenderer>();
            // The upper bound is exclusive, so every sprite index is reachable. An empty array
            // yields 0 and the indexing throws.
            int randNum = Random.Range(0, ChickenHeadsSprites.Length);

            image.sprite = ChickenHeadsSprites[randNum];
        }

        /// <summary>
        /// Reset object state to idle.
        /// </summary>
        private void ResetChicken()
        {
            // A chicken in Lose or Escape never becomes clickable again.
            if (State != ChickenState.Escape && State != ChickenState.Lose)
            {
                State = ChickenState.Normal;
                Clickable = true;
            }
        }

        /// <summary>
        /// Show chicken is in win state.
        /// </summary>
        private void ShowWin()
        {
            _textControler.ShowWinText(true, false);

            _chickenAnimator.SetTrigger("Win");

            // Three seconds after a win the chicken is Normal and clickable again, so it can be
            // picked once more while the game lasts.
            Invoke("ResetChicken", 3f);
        }

        /// <summary>
        /// Show chicken is in lose state.
        /// </summary>
        private void ShowLose()
        {
            // The losing chicken ends in Escape, which ResetChicken treats as final.
            State = ChickenState.Escape;

            _chickenAnimator.SetTrigger("Lose");
            
            EscapeAfterLose = true;

            // Feathers start 1.9 s after the lose trigger.
            Invoke("AfterEscape", 1.9f);
        }

        /// <summary>
        /// Show chicken is escaping.
        /// </summary>
        private void ShowEscape()
        {
            // Net result: State ends as Escape and the lose text shows the WinValue set by
            // FarmBonusManager.
            State = ChickenState.Lose;
            _textControler.ShowLoseText(false);

            _chickenAnimator.SetTrigger("Escape");
            State = ChickenState.Escape;

            // Feathers start 1.3 s after the escape trigger.
            Invoke("AfterEscape", 1.3f);
        }


        /// <summary>
        /// Add feathers if chicken is escaping.
        /// </summary>
        private void AfterEscape()
        {
            _feathers.Play();
        }

        /// <summary>
        /// Chicken object states enum.
        /// </summary>
        public enum ChickenState
        {
            Normal,

            Win,

            Lose,

            Escape
        };
    }
}
