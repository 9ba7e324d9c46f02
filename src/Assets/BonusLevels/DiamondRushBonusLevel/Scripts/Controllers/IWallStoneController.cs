using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Controller for the single wall stone.
    /// </summary>
    public interface IWallStoneController
    {
        /// <summary>
        /// Gets the pickaxe hit position.
        /// </summary>
        /// <value>
        /// The pickaxe hit position.
        /// </value>
        Vector3 PickaxeHitPosition { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IWallStoneController"/> is broken.
        /// </summary>
        /// <value>
        ///   <c>true</c> if broken; otherwise, <c>false</c>.
        /// </value>
        bool IsBroken { get; }

        /// <summary>
        /// Invoked to initialize the stone.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Invoked to change stone view to burned one.
        /// </summary>
        void ChangeToBurnedView();

        /// <summary>
        /// Invoked to show diamond.
        /// </summary>
        /// <param name="win">win amount</param>
        void ShowDiamond(Diamond win);

        /// <summary>
        /// Invoked to show fake win diamond.
        /// </summary>
        /// <param name="fakeWin">fake win amount</param>
        void ShowFakeDiamond(Diamond fakeWin);

        /// <summary>
        /// Invoked to blow up the stone.
        /// </summary>
        void BlowUpStone();

        /// <summary>
        /// Invoked to enable input.
        /// </summary>
        void EnableInput();

        /// <summary>
        /// Invoked to disable input.
        /// </summary>
        void DisableInput();
    }
}
