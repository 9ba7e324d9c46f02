/*
 * Groups one stage's elements and fades out that stage's text when the stage is cleared.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts
{
    public class GameOfChampsElementsManager : MonoBehaviour
    {
        private const string DisappearState = "Txt_Disappear";

        public GameOfChampsElement[] Elements;
        public Animator TextAnimator;

        public void HideText()
        {
            TextAnimator.Play(DisappearState);
        }
    }
}
