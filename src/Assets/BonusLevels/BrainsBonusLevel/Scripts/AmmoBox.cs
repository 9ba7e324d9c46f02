namespace cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts
{
    using BRIRENEX.Common.Fonts.BitmapFont;
    using UnityEngine;

    /// <summary>
    /// the ammo box.
    /// </summary>
    public class AmmoBox : MonoBehaviour
    {
        /// <summary>
        /// win text object.
        /// </summary>
        public GameObject WinTextObj;

        /// <summary>
        /// lose text object.
        /// </summary>
        public GameObject LoseTextObj;

        /// <summary>
        /// is ammo box is clickable.
        /// </summary>
        public bool IsClickable = true;

        private BitMapLabel _winText;
        private BitMapLabel _loseText;

        /// <summary>
        /// unity.
        /// </summary>
        private void Start()
        {
            // The labels are looked up before their objects are deactivated, because
            // GetComponentInChildren skips inactive objects by default.
            this._winText = this.WinTextObj.GetComponentInChildren<BitMapLabel>();
            this._loseText = this.LoseTextObj.GetComponentInChildren<BitMapLabel>();
            this.WinTextObj.SetActive(false);
            this.LoseTextObj.SetActive(false);
        }

        /// <summary>
        /// shows the win text.
        /// </summary>
        /// <param name="value">The value.</param>
        public void ShowWinText(int value)
        {
            // A value of 5 shows as "x5".
            this._winText.text = "x" + value;
            this.WinTextObj.SetActive(true);
        }

        /// <summary>
        /// shows the lose text.
        /// </summary>
        /// <param name="value">The value.</param>
        public void ShowLoseText(int value)
        {
            // This uses the same "x" format as the win text.
            this._loseText.text = "x" + value;
            this.LoseTextObj.SetActive(true);
        }
    }
}
