/*
 * Fades a bitmap label and a star mesh in and then out each time ShowExpUpText is called. Start
 * records the label's colour and makes both transparent; a call then fades toward the original
 * alpha until WaitTime seconds pass, after which it fades back to transparent. Each fade is a
 * per-frame Lerp that stops once alpha is within Percision of its goal, and disabling the object
 * resets both to transparent.
 */
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

public class ExperienceFontAnimator : MonoBehaviour
{
    #region Public memebers
    
    public BitMapLabel Label;
    public MeshRenderer Star;

    #endregion
    #region Private members
    
    /// <summary>
    /// The per-frame Lerp factor is deltaTime times this, e.g. at 60 fps it is 0.15, closing 15% of
    /// the remaining gap each frame.
    /// </summary>
    private const float LerpSpeed = 9f;
    /// <summary>
    /// Seconds from ShowExpUpText until fade-out begins, whether or not the fade-in has finished.
    /// </summary>
    private const float WaitTime = 0.8f;
    /// <summary>
    /// Alpha tolerance that ends a fade.
    /// </summary>
    private const float Percision = 0.01f;

    private bool _lerpText;
    private bool _lerpUp;
    private bool _lerpDown;

    private Color _originalColor;
    private Color _newColor;

    private float _timer;

    #endregion

    #region Unity members

    private void Start()
    {
        _originalColor = Label.color;
        // Transparent copy of the label's colour, also applied to the star, so the star takes the
        // label's RGB.
        _newColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, 0);
        Label.color = _newColor;
        Star.material.color = _newColor;
    }
    
    private void Update()
    {
        if (_lerpText)
        {
            LerpText();            
        }
        
        // Runs every frame, even when idle; ShowExpUpText resets it to 0.
        _timer += Time.deltaTime;
    }

    #endregion
    
    private void LerpText()
    {
        // Checked every frame, so once WaitTime has passed the fade-out takes over from the
        // fade-in.
        if (_timer >= WaitTime)
        {
            _lerpDown = true;
            _lerpUp = false;                            
        }
        if (_lerpDown)
        {
            Color labelColor = Label.color;
            // Only the label's alpha is tested; the star follows the same Lerp steps.
            if (labelColor.a > _newColor.a + Percision)
            {
                Label.color = Color.Lerp(Label.color, _newColor, Time.deltaTime * LerpSpeed);
                Star.material.color = Color.Lerp(Star.material.color, _newColor, Time.deltaTime * LerpSpeed);
            }
            else
            {
                // Ending the fade-out ends the whole sequence until the next ShowExpUpText.
                _lerpDown = false;
                _lerpText = false;
            }    
        }
        else if (_lerpUp)
        {
            if (Label.color.a < _originalColor.a - Percision)
            {
                Label.color = Color.Lerp(Label.color, _originalColor, Time.deltaTime * LerpSpeed);
                Star.material.color = Color.Lerp(Star.material.color, _originalColor, Time.deltaTime * LerpSpeed);
            }
            else
            {
                // Fade-in is done; the text holds at full alpha until the timer reaches WaitTime.
                _lerpUp = false;
            }
        }

    }
    
    /// <summary>
    /// Calling again mid-sequence fades up from whatever alpha the label has at that moment.
    /// </summary>
    public void ShowExpUpText()
    {
        _lerpText = true;
        _lerpDown = false;
        _lerpUp = true;
        _timer = 0;
    }

    /// <summary>
    /// _lerpText stays set, so after an interrupted sequence and re-enable it idles until WaitTime
    /// and then ends at once, since the label is already transparent.
    /// </summary>
    private void OnDisable()
    {
        Label.color = _newColor;
        Star.material.color = _newColor;
        _lerpDown = false;
        _lerpUp = false;
        _timer = 0;
    }
}
