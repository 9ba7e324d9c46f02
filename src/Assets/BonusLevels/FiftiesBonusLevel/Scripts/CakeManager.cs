/*
 * Drives a single cake. It plays the opening animation and, after a short delay, reveals either
 * one of several character objects for a win or the paparazzi object for a loss, and it can also
 * display a fake amount. The caller sets WinValue before calling ShowWin and manages the Clickable
 * flag.
 */
using BRIRENEX.Common.Core;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts
{
    public class CakeManager : MonoBehaviorBase
    {
        public Animator CakeAnimation;
        public Animator[] Characters;
        public BonusTextEffects TextControl;

        public int WinValue;
        public GameObject Paparazi;
        public bool Clickable = true;
        /// <summary>
        /// Delay in seconds between starting the opening animation and the reveal.
        /// </summary>
        private float _timeDelay = 0.3f;
        private int _currentCharacterIndex;

        public void ShowWin(int index)
        {
            PlayCakeOpen();
            // Stored because Invoke cannot pass arguments; ShowCharacter reads the value when the
            // delay ends.
            _currentCharacterIndex = index;
            TextControl.UpdateWinText(WinValue.ToString());
            TextControl.ShowWinText(false,false);
            // Invoke finds the method by its string name, so renaming ShowCharacter breaks this
            // call without a compile error.
            Invoke("ShowCharacter", _timeDelay);
        }

        public void ShowLose()
        {
            PlayCakeOpen();
            Invoke("ShowPaparazi",_timeDelay);
        }

        public void PlayCakeOpen()
        {
            CakeAnimation.Play("OpenAnimation");
        }

        public void ShowFake(int amount)
        {
            TextControl.UpdateLoseText(amount.ToString());
            TextControl.ShowLoseText(false);
        }

        private void ShowCharacter()
        {
            // The index must fall inside the Characters array.
            Characters[_currentCharacterIndex].gameObject.SetActive(true);
        }

        private void ShowPaparazi()
        {
            Paparazi.SetActive(true);
        }

    }
}
