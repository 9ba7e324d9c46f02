using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Logic half of a wall stone; its members match IWallStoneView, so calls can be passed through
    /// to the view.
    /// </summary>
    public interface IWallStoneController
    {
        /// <summary>
        /// Pivot point position for pickaxe hitting.
        /// </summary>
        Vector3 PickaxeHitPosition { get; }

        /// <summary>
        /// Determines whether this instance is already broken.
        /// </summary>
        bool IsBroken { get; }

        void ChangeToBurnedView();

        void ShowDiamond(Diamond diamond);

        /// <summary>
        /// Simulated win, as opposed to ShowDiamond.
        /// </summary>
        void ShowFakeDiamond(Diamond diamond);

        void BlowUpStone();

        /// <summary>
        /// Pair with UnsubscribeFromViewEvents so view handlers are not left attached after the
        /// stone is discarded.
        /// </summary>
        void SubscribeToViewEvents();

        void UnsubscribeFromViewEvents();

        /// <summary>
        /// This method should be called to initialize logic part of MVC pattern.
        /// Method for internal usage only!
        /// Usualy is called elsewhere from the inside of the controller.
        /// This method is necessary only for alternative controller creation cases.
        /// </summary>
        void Initialize();

        /// <summary>
        /// This method enables view's input for all stone.
        /// </summary>
        void EnableInput();

        /// <summary>
        /// This method disables view's input for all stone.
        /// </summary>
        void DisableInput();
    }
}
