/*
 * Fades a win label and a lose label in and out by their alpha. Start records each label's colour
 * and makes both transparent. ShowWinText or ShowLoseText starts a fade-in and resets the timer,
 * Update drives the fade each frame, and once WaitTime seconds pass without the persistent flag
 * the label fades back out. The two labels share the fade flags, timer and persistent flag, and
 * Update serves the win label first, so the lose label does not animate while a win fade is
 * active.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    using BRIRENEX.Common.Fonts.BitmapFont;

    public class BonusTextEffects : MonoBehaviour
    {
        public GameObject WinLabel;
        public GameObject LoseLabel;

        /// <summary>
        /// Fraction of the remaining gap, per second, that each Color.Lerp step covers.
        /// </summary>
        private const float LerpSpeed = 4f;
        /// <summary>
        /// Seconds a non-persistent label stays visible before fading out, counted from the Show
        /// call.
        /// </summary>
        private const float WaitTime = 1.5f;
        /// <summary>
        /// Color.Lerp with a small t only approaches its target, so a fade ends once alpha is
        /// within this margin.
        /// </summary>
        private const float Percision = 0.01f;
       
        private BitMapLabel _winLabelComp;
        private BitMapLabel _loseLabelComp;
        private Animation _winLabelAnimation;

        private bool _lerpWin;
        private bool _lerpLose;
        private bool _lerpUp;
        private bool _lerpDown;
        private bool _isPersistent;
        private Color _originalWinColor;
        private Color _originalLoseColor;
        private Color _newWinColor;
        private Color _newLoseColor;

        private float _timer;

        private void Awake()
        {
            _winLabelComp = WinLabel.GetComponent<BitMapLabel>();
            _loseLabelComp = LoseLabel.GetComponent<BitMapLabel>();
            _winLabelAnimation = WinLabel.GetComponent<Animation>();
        }

        private void Start()
        {
            _originalWinColor = _winLabelComp.color;
            _originalLoseColor = _loseLabelComp.color;       
            // Fade-out targets keep the original RGB with alpha 0.
            _newWinColor = new Color(_originalWinColor.r, _originalWinColor.g, _originalWinColor.b, 0.0f);
            _newLoseColor = new Color(_originalLoseColor.r, _originalLoseColor.g, _originalLoseColor.b, 0.0f);
            // Both labels start invisible; Start runs after Awake, so the cached components are
            // already set.
            _winLabelComp.color = _newWinColor;
            _loseLabelComp.color = _newLoseColor;
        }

        private void Update()
        {
            if (_lerpWin)
            {
                LerpWin();
            }
            else if (_lerpLose)
            {
                LerpLose();
            }

            // The timer keeps running every frame even when no fade is active; only the Show calls
            // reset it.
            _timer += Time.deltaTime;
        }

        private void LerpWin()
        {
            // A persistent label skips this switch, so it stays shown until ResetTexts.
            if (!_isPersistent && _timer >= WaitTime)
            {
                _lerpDown = true;
                _lerpUp = false;
            }

            if (_lerpDown)
            {
                Color winLabelColor = _winLabelComp.color;
                if (winLabelColor.a > _newWinColor.a + Percision)
                {
                    // Each frame closes deltaTime * 4 of the gap; at 60 fps that is about 0.067,
                    // so alpha 1 drops to about 0.93 after one frame.
                    _winLabelComp.color = Color.Lerp(_winLabelComp.color, _newWinColor, Time.deltaTime * LerpSpeed);
                }
                else
                {
                    _lerpDown = false;
                    _lerpWin = false;
                }
            }
            else if (_lerpUp)
            {
                if (_winLabelComp.color.a < (_originalWinColor.a - Percision))
                {
                    // Same step toward the full colour: from alpha 0, the first frame at 60 fps
                    // reaches about 0.067.
                    _winLabelComp.color = Color.Lerp(_winLabelComp.color, _originalWinColor, Time.deltaTime * LerpSpeed);
                }
                else
                {
                    _lerpUp = false;
                }
            }
        }

        private void LerpLose()
        {
            if (!_isPersistent && _timer >= WaitTime)
            {
                _lerpDown = true;
                _lerpUp = false;
            }

            if (_lerpDown)
            {
                Color loseLabelColor = _loseLabelComp.color;
                if (loseLabelColor.a > _newLoseColor.a + Percision)
                {
                    _loseLabelComp.color = Color.Lerp(_loseLabelComp.color, _newLoseColor, Time.deltaTime * LerpSpeed);
                }
                else
                {
                    _lerpDown = false;
                    _lerpWin = false;
                }
            }
            else if (_lerpUp)
            {
                if (_loseLabelComp.color.a < (_originalLoseColor.a - Percision))
                {
                    _loseLabelComp.color = Color.Lerp(_loseLabelComp.color, _originalLoseColor, Time.deltaTime * LerpSpeed);
                }
                else
                {
                    _lerpUp = false;
                }
            }
        }

        public void ShowWinText(bool playAnimation = true, bool isPersistent = false)
        {
            if (playAnimation)
            {
                // Only the win label has an Animation component; ShowLoseText has no equivalent.
                _winLabelAnimation.Play();
            }
            _lerpWin = true;
            _lerpUp = true;
            _timer = 0.0f;
            // The persistent flag is shared, so setting it here also affects a fade already
            // running on the other label.
            _isPersistent = isPersistent;
        }

        public void ShowLoseText(bool isPersistent = false)
        {
            _lerpLose = true;
            _lerpUp = true;
            _timer = 0.0f;
            _isPersistent = isPersistent;
        }

        public void UpdateWinText(string text)
        {
            // Changes only the text; visibility is left to ShowWinText and ResetTexts.
            _winLabelComp.text = text;
        }

        public void UpdateLoseText(string text)
        {
            _loseLabelComp.text = text;
        }

        public void ResetTexts()
        {
            // Stops all fades and hides both labels at once, without the gradual fade.
            _winLabelComp.color = _newWinColor;
            _loseLabelComp.color = _newLoseColor;
            _lerpWin = false;
            _lerpLose = false;
            _lerpUp = false;
            _lerpDown = false;
        }
    }
}
