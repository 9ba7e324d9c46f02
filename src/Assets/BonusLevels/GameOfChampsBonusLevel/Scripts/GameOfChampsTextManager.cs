/*
 * Drives the final stage's commentary and big-win display. SetTexts picks one of three win scripts
 * or three lose scripts at random. It writes the lines into Labels in order and pairs each filled
 * label with the Animator at the same index in Texts, which the bonus manager then walks.
 * ShowBigWin runs a timed coroutine: the trophy shows half the value, then the double animator
 * appears, then the full value is counted up, and finally confetti plays.
 */
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts
{
    public class GameOfChampsTextManager : MonoBehaviour
    {
        /// <summary>
        /// Read by index in step with Labels, so it needs at least as many entries as the labels
        /// that get filled.
        /// </summary>
        public Animator[] Animations;
        public BitMapLabel[] Labels;
        public GameObject GameLose;
        public GameObject WinEffect;
        public TrophyController Trophy;

        /// <summary>
        /// Script lines past Labels.Length are skipped. With 6 labels, for example, LoseScript1's
        /// seventh line "WHAT A STOP!" would never show.
        /// </summary>
        private string[] WinScript1 = new string[]
        {
            "TEN seconds left",
            "Ball on the 50-yard line",
            "There’s the snap",
            "HAIL MARY to the end zone",
            "TOUCH DOWN!!!"
        };
        private string[] WinScript2 = new string[]
        {
            "FIVE seconds left",
            "Ball on the 30-yard line",
            "Quarterback calls the snap",
            "Throws a fake",
            "Passes the ball",
            "TOUCH DOWN!!!"
        };
        private string[] WinScript3 = new string[]
        {
            "THREE seconds left",
            "Pandemonium on the field",
            "Quarterback with the ball",
            "Running to the end zone",
            "TOUCH DOWN!!!"
        };
        private string[] LoseScript1 = new string[]
        {
            "Tied game",
            "TEN seconds left",
            "Ball on the 20-yard line",
            "Quarterback calls the snap",
            "Fakes a throw",
            "Hands it off",
            "WHAT A STOP!",
        };
        private string[] LoseScript2 = new string[]
        {
            "FIVE seconds left",
            "Quarterback calls the snap",
            "Kicker aims and kicks",
            "Ball flies too far right",
            "NO GOAL",
        };
        private string[] LoseScript3 = new string[]
        {
            "TWO seconds left",
            "Running back with the ball",
            "Sprinting to the end zone",
            "Tackled on the 10-yard line",
            "HUGE STOP",
        };

        /// <summary>
        /// Filled only by InternalSetTexts. A second SetTexts call would add the same labels again,
        /// and Dictionary.Add throws on a repeated key.
        /// </summary>
        public Dictionary<BitMapLabel, Animator> Texts = new Dictionary<BitMapLabel, Animator>();

        public void SetTexts(bool isLosing)
        {
            // Gives 0, 1 or 2, choosing one of three scripts on each side.
            var randomIndex = Random.Range(0, 3);
            string[] scriptToUse = null;

            if (isLosing)
            {
                switch (randomIndex)
                {
                    case 0:
                        scriptToUse = LoseScript1;
                        break;

                    case 1:
                        scriptToUse = LoseScript2;
                        break;

                    case 2:
                        scriptToUse = LoseScript3;
                        break;
                }
            }
            else
            {
                switch (randomIndex)
                {
                    case 0:
                        scriptToUse = WinScript1;
                        break;

                    case 1:
                        scriptToUse = WinScript2;
                        break;

                    case 2:
                        scriptToUse = WinScript3;
                        break;
                }
            }

            InternalSetTexts(scriptToUse);
        }

        private void InternalSetTexts(string[] selectedScript)
        {
            for (int i = 0; i < selectedScript.Length; i++)
            {
                if (i < Labels.Length)
                {
                    Labels[i].text = selectedScript[i];
                    Texts.Add(Labels[i], Animations[i]);
                }
            }
        }

        public void ShowBigWin(int value)
        {
            StartCoroutine(BigWinSequence(value));
        }

        IEnumerator BigWinSequence(int bigWin)
        {
            // The trophy first shows half the value, so 100 appears as 50, before the counter
            // climbs to the full 100.
            Trophy.Win.text = (bigWin * 0.5f).ToString();
            Trophy.gameObject.SetActive(true);

            yield return new WaitForSeconds(1);
            Trophy.DoubleAnimator.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            Trophy.ShowBigWin(bigWin);

            yield return new WaitForSeconds(1);
            WinEffect.SetActive(true);
            // Confetti sound is published through the shared messenger singleton, since this class
            // does not derive from the bonus manager.
            Singleton<BRIRENEX.Common.Messaging.IMessenger, BRIRENEX.Common.Messaging.Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(GameOfChampsBonusSoundKeys.Confetti));
        }
    }
}
