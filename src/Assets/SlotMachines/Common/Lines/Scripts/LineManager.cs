/*
 * Shows, hides and highlights payline objects in response to line payloads published on the
 * message bus. Subscribe registers four handlers and Unsubscribe removes the same four. Each
 * handler unpacks its payload into one display method that works on the Lines array. Lines comes
 * from the inspector or is rebuilt from the child transforms by InitializeLines. Highlighting
 * moves one line to layer 10 and restarts both light animations, and ResetLine and FadeLine set a
 * line's material alpha to 1 or fade it toward 0.
 */
using System;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.Lines.Scripts
{
    /// <summary>
    /// Line manager main handler.
    /// Handles display of line graphics and line animation.
    /// </summary>
    public class LineManager : ManagerBase
    {
        /// <summary>
        /// PlayLineAnimation puts the highlighted line on LayerNumber and every other line back on
        /// this layer.
        /// </summary>
        private const int DefaultLayer = 0;
        /// <summary>
        /// Passed as the time of the colour animation that FadeLine builds.
        /// </summary>
        private const float FadeTime = 1f;
        private const int LayerNumber = 10;

        public GameObject Light1;
        public GameObject Light2;
        public GameObject[] Lines;
        /// <summary>
        /// Scratch values overwritten by each call. ResetLine reuses _originalColor for the line
        /// and then for its shadow.
        /// </summary>
        private Color _originalColor;
        private Color _fadeColor;
        private Animation _light1Animation;
        private Animation _light2Animation;

        #region Initialization

        protected override void Awake()
        {
            base.Awake();
            // These Animation components are cached here because PlayLineAnimation restarts them
            // on every highlight.
            _light1Animation = Light1.GetComponent<Animation>();
            _light2Animation = Light2.GetComponent<Animation>();
        }

        private void InitializeLines()
        {
            var linesChildCount = gameObject.transform.childCount;
            // Replaces any inspector-assigned array with one entry per child, in child order.
            Lines = new GameObject[linesChildCount];

            for (var i = 0; i < transform.childCount; i++)
            {
                // get the actual lines
                Lines[i] = transform.GetChild(i).gameObject;

                // Each child is lowered by 0.01 times its index in local y: child 0 stays in place
                // and child 3 moves down 0.03.
                transform.GetChild(i).gameObject.transform.localPosition -= new Vector3(0.0f, i*.01f, 0.0f);
            }
        }

        #endregion

        #region ListenerFunctions

        public override void Subscribe()
        {
            base.Subscribe();

            // These four payload types must match the ones removed in Unsubscribe, or handlers
            // would stay attached.
            Subscribe<DisplayAllLinesSlotPayload>(HandleDisplayAllLines);
            Subscribe<DisplayLineAminationSlotPayload>(HandleDisplayAnimation);
            Subscribe<DisplayLineSlotPayload>(HandleDisplayLine);
            Subscribe<DisplayLinesUpToSlotPayload>(HandleDisplayLinesUpTo);
        }

        private void HandleDisplayAllLines(DisplayAllLinesSlotPayload displayAllLinesSlotPayload)
        {
            DisplayAllLines(displayAllLinesSlotPayload.IsToDisplay, displayAllLinesSlotPayload.IsWithFadeOut);
        }

        private void HandleDisplayAnimation(DisplayLineAminationSlotPayload displayLineAminationSlotPayload)
        {
            PlayLineAnimation(displayLineAminationSlotPayload.LineIndex);
        }

        private void HandleDisplayLine(DisplayLineSlotPayload displayLineSlotPayload)
        {
            DisplayLine(displayLineSlotPayload.IsToDisplay, displayLineSlotPayload.LineIndex);
        }

        private void HandleDisplayLinesUpTo(DisplayLinesUpToSlotPayload displayLinesUpToSlotPayload)
        {
            DisplayLinesUpTo(displayLinesUpToSlotPayload.MaxLineIndex);
        }

        #endregion

        #region Animation

        /// <summary>
        /// Show or Hide all Line GameObjects immeadiately or with progressive fadeout+hide
        /// </summary>
        /// <param name="isToDisplay"></param>
        /// <param name="isWithFadeOut"></param>
        private void DisplayAllLines(bool isToDisplay, bool isWithFadeOut)
        {
            for (var i = 0; i < Lines.Length; i++)
            {
                if (isToDisplay)
                {
                    Lines[i].SetActive(true);
                }
                else if (isWithFadeOut)
                {
                    Lines[i].SetActive(false);
                }
                else
                {
                    Lines[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows or Hides line given by lineIndex immediately
        /// </summary>
        /// <param name="isToDisplay"></param>
        /// <param name="lineIndex"></param>
        private void DisplayLine(bool isToDisplay, int lineIndex)
        {
            // Uses a zero-based index, unlike PlayLineAnimation, and does no range check.
            this.Lines[lineIndex].SetActive(isToDisplay);
        }

        /// <summary>
        /// Shows lines up to the one given by index
        /// </summary>
        /// <param name="maxLineIndex"></param>
        private void DisplayLinesUpTo(int maxLineIndex)
        {
            // Hiding everything first turns off lines left on by an earlier, higher limit. For
            // example, maxLineIndex 5 then leaves only Lines[0] to Lines[4] active.
            DisplayAllLines(false, false);

            for (var lineIndex = 0; lineIndex < maxLineIndex; lineIndex++)
            {
                // Limits above Lines.Length only show every line instead of going out of range.
                if (lineIndex > Lines.Length - 1) // safety for max number of lines
                    continue;
                
                Lines[lineIndex].SetActive(true);
            }
        }

        /// <summary>
        /// Lines animation using the Line Animator attached to the Lines with index given by lineIndex
        /// </summary>
        /// <param name="lineIndex"></param>
        private void PlayLineAnimation(int lineIndex)
        {
            // Every line goes back to the default layer first, so only one line is on the
            // highlight layer at a time.
            for (var i = 0; i < Lines.Length; i++)
                Lines[i].layer = DefaultLayer;

            // The index here is one-based: 1 highlights Lines[0].
            Lines[lineIndex - 1].layer = LayerNumber;

            // Stopping before playing restarts both light animations from the beginning even if
            // they are still running.
            _light1Animation.Stop();
            _light2Animation.Stop();

            _light1Animation.Play();
            _light2Animation.Play();
        }

        #endregion

        /// <summary>
        /// Reset line alpha to 0
        /// </summary>
        /// <param name="index"></param>
        private void ResetLine(int index)
        {
            var lineRenderer = Lines[index].GetComponent<Renderer>();
            // Each line needs a child named after it plus "Shadow", for example "Line3Shadow"
            // under "Line3".
            var Shadow = Lines[index].transform.Find(Lines[index].name + "Shadow").gameObject;
            var shadowRenderer = Shadow.GetComponent<Renderer>();
            Lines[index].layer = 0;

            _originalColor = lineRenderer.material.color;
            // Keeps the RGB values and sets alpha back to 1. The line is then deactivated, and the
            // shadow gets the same alpha change.
            lineRenderer.material.color = new Color(_originalColor.r, _originalColor.g, _originalColor.b, 1);

            Lines[index].SetActive(false);

            _originalColor = shadowRenderer.material.color;
            shadowRenderer.material.color = new Color(_originalColor.r, _originalColor.g, _originalColor.b, 1);
        }

        /// <summary>
        /// Fade out line
        /// </summary>
        /// <param name="index"></param>
        private void FadeLine(int index)
        {
            _originalColor = Lines[index].GetComponent<Renderer>().sharedMaterial.color;
            // The fade target keeps the line's current RGB and has alpha 0.
            _fadeColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, 0);


            UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(Lines[index], WrapMode.Once)
                .AddColorAnimation(_fadeColor, FadeTime)
                .EndAnimationPipeline()
                .PlayAnim();
        }

        /// <summary>
        /// ListenerFunctions
        /// </summary>
        public override void Unsubscribe()
        {
            // Removes the same four handlers that Subscribe added.
            base.Unsubscribe();

            Unsubscribe<DisplayAllLinesSlotPayload>(HandleDisplayAllLines);
            Unsubscribe<DisplayLineAminationSlotPayload>(HandleDisplayAnimation);
            Unsubscribe<DisplayLineSlotPayload>(HandleDisplayLine);
            Unsubscribe<DisplayLinesUpToSlotPayload>(HandleDisplayLinesUpTo);
        }
    }
}
