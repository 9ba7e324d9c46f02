/*
 * Represents one clickable object in a stage. It maps each State to an Animator state name,
 * records the last state played, and can place its win, missed or lose object over itself before
 * enabling it. The stage manager reads _currentState and IsClickable to decide how each element
 * reveals and disappears.
 */
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using UnityEngine;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts
{
    public class GameOfChampsElement : MonoBehaviour
    {
        private const string AppearState = "Obj_appear";
        private const string DisappearState = "Obj_disappear";
        private const string UnpressedState = "Obj_unpressed";
        private const string PressedState = "Obj_pressed";
        private const string UnpressedDisappearState = "Obj_unpressed_disappear";
        private const string WinState = "Obj_win";

        /// <summary>
        /// Set only by PlayState. It holds Appear, the first enum value, until PlayState is first
        /// called, and PlayDisappearAnimations reads it.
        /// </summary>
        public State _currentState;
        public Animator Animation;
        public BonusTextEffects Text;
        public GameObject WinEffect;
        public GameObject MissedObject;
        public GameObject LoseObject;
        /// <summary>
        /// Has one entry for each State value, so every lookup in PlayState finds a name.
        /// </summary>
        private Dictionary<State, string> AnimationState = new Dictionary<State, string>
        {
            { State.Appear, AppearState },
            { State.Disappear, DisappearState },
            { State.Unpressed, UnpressedState },
            { State.Pressed, PressedState },
            { State.UnpressedDisappear, UnpressedDisappearState },
            { State.Win, WinState }
        };

        /// <summary>
        /// The manager clears this after a click or a reveal and never sets it back, so each
        /// element responds to one click.
        /// </summary>
        public bool IsClickable = true;

        // Animations

        public void ShowWinEffect()
        {
            // Places the effect over the element but keeps the effect's own z, so its layering is
            // unchanged.
            WinEffect.transform.position = new Vector3(transform.position.x,
                transform.position.y,
                WinEffect.transform.position.z);
            WinEffect.SetActive(true);
        }

        public void ShowMissedObject()
        {
            MissedObject.transform.position = new Vector3(transform.position.x,
                transform.position.y,
                MissedObject.transform.position.z);
            MissedObject.SetActive(true);
        }

        public void ShowLoseObject()
        {
            LoseObject.transform.position = new Vector3(transform.position.x,
                transform.position.y,
                LoseObject.transform.position.z);
            LoseObject.SetActive(true);
        }

        /// <summary>
        /// Records the state before playing it, so _currentState matches the last animation
        /// requested.
        /// </summary>
        public void PlayState(State state)
        {
            _currentState = state;
            Animation.Play(AnimationState[state]);
        }

        /// <summary>
        /// Turns off the win effect and the missed object; LoseObject is not changed here.
        /// </summary>
        public void Hide()
        {
            WinEffect.SetActive(false);
            MissedObject.SetActive(false);
        }

        public enum State
        {
            Appear,
            Disappear,
            Unpressed,
            Pressed,
            UnpressedDisappear,
            Win
        }
    }
}
