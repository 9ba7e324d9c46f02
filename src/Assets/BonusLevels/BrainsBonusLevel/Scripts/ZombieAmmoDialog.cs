namespace cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts
{
    using System;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Messaging;
    using UnityEngine;

    /// <summary>
    /// zombie bonus ammo dialog.
    /// </summary>
    public class ZombieAmmoDialog : MonoBehaviorBase
    {
        /// <summary>
        /// ammo box objects.
        /// </summary>
        public AmmoBox[] AmmoBoxes;

        /// <summary>
        /// background object.
        /// </summary>
        public GameObject Background;

        private int _totalAmmo;
        private int _minClicks;
        private int _maxClicks;
        private Action<GameObject> _onDismissCallback;

        /// <summary>
        /// The dialog accepts one pick. Nothing here sets this back to true.
        /// </summary>
        private bool _isInputAvailable = true;

        /// <summary>
        /// initializes the dialog.
        /// </summary>
        /// <param name="minClicks">The min clicks.</param>
        /// <param name="maxClicks">The max clicks.</param>
        /// <param name="totalAmmo">The total ammo.</param>
        /// <param name="onDismissCallback">Calls when input available again.</param>
        public void Initialize(int minClicks, int maxClicks, int totalAmmo, Action<GameObject> onDismissCallback)
        {
            this._totalAmmo = totalAmmo;
            this._onDismissCallback = onDismissCallback;
            this._minClicks = minClicks;
            this._maxClicks = maxClicks;

            foreach (AmmoBox ammoBox in this.AmmoBoxes)
            {
                IDelegateCommand command = ammoBox.gameObject.CreateCommand<AmmoBox>(this.OnAmmoBoxClick);
                // The box itself is the parameter, so the handler knows which box was clicked.
                command.CommandParameter = ammoBox;
            }
        }

        /// <summary>
        /// on ammo box click handler.
        /// </summary>
        /// <param name="box">The box object.</param>
        private void OnAmmoBoxClick(AmmoBox box)
        {
            if (this._isInputAvailable)
            {
                // Input is locked before anything else, so later clicks on any box are ignored.
                this._isInputAvailable = false;

                if (box.IsClickable)
                {
                    Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload("open_box"), false);
                    box.IsClickable = false;
                    // Only the chosen box shows the real total. The others show random counts.
                    box.ShowWinText(this._totalAmmo);
                    this.ShowRemaining();

                    // The win text is moved out from under the dialog before the callback gets it.
                    box.WinTextObj.transform.parent = this.gameObject.transform.parent;
                    this._onDismissCallback(box.WinTextObj);
                }
            }
        }

        /// <summary>
        /// shows remaining ammo text in other cells.
        /// </summary>
        private void ShowRemaining()
        {
            foreach (AmmoBox ammoBox in this.AmmoBoxes)
            {
                if (ammoBox.IsClickable)
                {
                    // The upper bound is one past maxClicks because the int overload of
                    // Random.Range excludes it. With min 2 and max 5, this gives 2 to 5. These
                    // values are independent of the total.
                    int extraClicks = UnityEngine.Random.Range(this._minClicks, this._maxClicks + 1);
                    ammoBox.ShowLoseText(extraClicks);
                }
            }
        }
    }
}
