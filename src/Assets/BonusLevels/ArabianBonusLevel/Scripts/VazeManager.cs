/*
 * A vase in a bonus level that either reveals its hidden content (win, lose or key) or breaks open
 * to show it, depending on the public State field. Start looks up the child objects by fixed path
 * names, hides every content object and the break overlay, and sets State to Normal. After that, a
 * caller sets State and WinValue and calls StateUpdate. StateUpdate writes the value into both
 * text slots and hands off to NormalShow for the four show states or to BrokenShow for the three
 * broken states. StateUpdate depends on the references gathered in Start, so it must not run
 * before Start.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.ArabianBonusLevel.Scripts
{
    using System.Globalization;
    using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Logger.Base;
    using UnityEngine;

    /// <summary>
    /// arabian bonus vase. shows and breaks its content.
    /// </summary>
    public class VazeManager : MonoBehaviorBase
    {
        /// <summary>
        /// win value of the vase.
        /// </summary>
        public int WinValue;

        /// <summary>
        /// state of the vase.
        /// </summary>
        public VazeState State;

        /// <summary>
        /// is vase clickable.
        /// </summary>
        public bool Clickable = true;

        /// <summary>
        /// The show objects sit under NormalOverlay and the broken objects under BrakeOverlay.
        /// GatherReferences fills all of these once, and nothing reassigns them later.
        /// </summary>
        private GameObject _normalOverlay;
        private GameObject _showWinGo;
        private GameObject _showLoseGo;
        private GameObject _showKeyGo;
        private GameObject _brakeableOverlay;
        private GameObject _winGo;
        private GameObject _loseGo;
        private GameObject _keyGo;
        private BonusTextEffects _textControl;

        /// <summary>
        /// vase states.
        /// </summary>
        public enum VazeState
        {
            /// <summary>
            /// normal.
            /// </summary>
            Normal = 0,

            /// <summary>
            /// shows win.
            /// </summary>
            ShowWin = 1,

            /// <summary>
            /// shows lose.
            /// </summary>
            ShowLose = 2,

            /// <summary>
            /// shows key.
            /// </summary>
            ShowKey = 3,

            /// <summary>
            /// broken with win.
            /// </summary>
            Win = 4,

            /// <summary>
            /// broken with lose.
            /// </summary>
            Lose = 5,

            /// <summary>
            /// broken with key.
            /// </summary>
            Key = 6,
        }

        /// <summary>
        /// updates the vase view by its state.
        /// </summary>
        public void StateUpdate()
        {
            // Both texts get the same number, so a value of 1500 shows as "1500" in either slot.
            // The invariant culture keeps the digits independent of the device's regional
            // settings.
            this._textControl.UpdateLoseText(this.WinValue.ToString(CultureInfo.InvariantCulture));
            this._textControl.UpdateWinText(this.WinValue.ToString(CultureInfo.InvariantCulture));
            // A value outside the seven enum members matches neither group, so only the texts
            // change.
            switch (this.State)
            {
                // Normal is routed to NormalShow, but NormalShow has no case for it, so a Normal
                // update only refreshes the texts.
                case VazeState.Normal:
                case VazeState.ShowWin:
                case VazeState.ShowLose:
                case VazeState.ShowKey:
                    this.NormalShow();
                    break;
                case VazeState.Win:
                case VazeState.Lose:
                case VazeState.Key:
                    this.BrokenShow();
                    break;
            }
        }

        /// <summary>
        /// start method of vase.
        /// </summary>
        protected override void Start()
        {
            // The base start runs before the lookups, and the lookups must finish before
            // HideAllParts uses the fields.
            base.Start();
            this.GatherReferences();
            this.HideAllParts();
            // This overwrites any State set before Start, such as one set in the inspector.
            this.State = VazeState.Normal;
        }

        /// <summary>
        /// gathers the child references.
        /// </summary>
        private void GatherReferences()
        {
            // Transform.Find returns null for a missing path, and reading .gameObject on that null
            // throws. Every child name below must therefore exist exactly as written.
            this._normalOverlay = this.transform.Find("NormalOverlay").gameObject;
            this._showWinGo = this.transform.Find("NormalOverlay/Win").gameObject;
            this._showLoseGo = this.transform.Find("NormalOverlay/Lose").gameObject;
            this._showKeyGo = this.transform.Find("NormalOverlay/Key").gameObject;
            this._brakeableOverlay = this.transform.Find("BrakeOverlay").gameObject;
            this._winGo = this.transform.Find("BrakeOverlay/Win").gameObject;
            this._loseGo = this.transform.Find("BrakeOverlay/Lose").gameObject;
            this._keyGo = this.transform.Find("BrakeOverlay/Key").gameObject;
            // The text effects component lives on the BonusFontRenderer child. If it is missing,
            // every later text call in StateUpdate fails.
            this._textControl = this.transform.Find("BonusFontRenderer").gameObject.GetComponent<BonusTextEffects>();
        }

        /// <summary>
        /// hides all vase parts.
        /// </summary>
        private void HideAllParts()
        {
            // NormalOverlay itself stays active, so the closed vase remains visible while its
            // contents and the break overlay are hidden.
            this._showWinGo.SetActive(false);
            this._showLoseGo.SetActive(false);
            this._showKeyGo.SetActive(false);
            this._winGo.SetActive(false);
            this._loseGo.SetActive(false);
            this._keyGo.SetActive(false);
            this._brakeableOverlay.SetActive(false);
        }

        /// <summary>
        /// shows the content of the whole vase.
        /// </summary>
        private void NormalShow()
        {
            // Normal has no case here, so the closed vase is left as it is.
            switch (this.State)
            {
                case VazeState.ShowWin:
                    this._showWinGo.SetActive(true);
                    // Only the win branch hides the lose text; the lose and key branches leave
                    // text visibility unchanged.
                    this._textControl.ShowLoseText(false);
                    // The content child is activated first, and then the whole overlay fades to
                    // transparent through Fade.
                    this.Fade(this._normalOverlay);
                    break;
                case VazeState.ShowLose:
                    this._showLoseGo.SetActive(true);
                    this.Fade(this._normalOverlay);
                    break;
                case VazeState.ShowKey:
                    this._showKeyGo.SetActive(true);
                    this.Fade(this._normalOverlay);
                    break;
            }
        }

        /// <summary>
        /// breaks the vase and shows its content.
        /// </summary>
        private void BrokenShow()
        {
            // The normal overlay is switched off before the break overlay is switched on, so only
            // the broken vase is shown.
            this._normalOverlay.SetActive(false);
            this._brakeableOverlay.SetActive(true);
            // Both Animation components are fetched up front. The key animation is played only in
            // the Key branch, together with the break animation.
            Animation breakAnimation = this._brakeableOverlay.GetComponent<Animation>();
            Animation keyAnimation = this._keyGo.GetComponent<Animation>();
            switch (this.State)
            {
                case VazeState.Win:
                    this._winGo.SetActive(true);
                    this._textControl.ShowWinText(true, false);
                    breakAnimation.Play();
                    break;
                case VazeState.Lose:
                    this._loseGo.SetActive(true);
                    breakAnimation.Play();
                    break;
                case VazeState.Key:
                    this._keyGo.SetActive(true);
                    breakAnimation.Play();
                    keyAnimation.Play();
                    break;
            }
        }

        /// <summary>
        /// fades out the game object.
        /// </summary>
        /// <param name="go">The game object.</param>
        private void Fade(GameObject go)
        {
            // Fade logs the object's name at trace level, then builds a one-shot animation
            // pipeline that moves the object's color toward white with zero alpha.
            LogHelper.Log(LogOperationType.Trace, "fading: " + go.name, LogTarget.Console);
            UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(go, WrapMode.Once)
                .AddColorAnimation(new Color(1f, 1f, 1f, 0f), 1f, 0f, 0f)
                .EndAnimationPipeline()
                .PlayAnim();
        }
    }
}
