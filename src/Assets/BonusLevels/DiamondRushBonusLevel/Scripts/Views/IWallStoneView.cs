using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// View half of a wall stone. Awake runs before Start on the same object, so InitializeView
    /// always precedes InitializeLogic.
    /// </summary>
    public interface IWallStoneView
    {
        /// <summary>
        /// This event arrises after mouse button up over wall stone view.
        /// Could be used for wall stone simulation. Usefull for handling top losser case.
        /// </summary>
        event System.EventHandler<WallStoneClickedEventArgs> Clicked;

        /// <summary>
        /// This event should be auto called after dynamite was blasted.
        /// Should be used for handling as there was usual wall stone hitting.
        /// </summary>
        event System.EventHandler DynamiteBlasted;

        /// <summary>
        /// Method gives access to logic controller.
        /// </summary>
        IWallStoneController Controller { get; }

        /// <summary>
        /// Pivot point position for pickaxe hitting.
        /// </summary>
        Vector3 PickaxeHitPosition { get; }

        /// <summary>
        /// Determines whether current wall stone view is damaged by pickaxe hitting enough to be decided to use.
        /// </summary>
        bool IsBroken { get; }

        /// <summary>
        /// This method should be called for changing view state into "already used" view state.
        /// Method should be called after simulated or real actions has been shown on the wall.
        /// </summary>
        void ChangeToBurnedView();

        /// <summary>
        /// Method for displaying diamond.
        /// </summary>
        /// <param name="diamond">Diamond to show</param>
        void ShowDiamond(Diamond diamond);

        /// <summary>
        /// Method for simulated win displaying.
        /// </summary>
        /// <param name="diamond">Diamond simulated win</param>
        void ShowFakeDiamond(Diamond diamond);

        /// <summary>
        /// Method for dynamite displaying.
        /// Method blendes appropriate stone view with dynamite one.
        /// Method automaticaly starts dynamite blowing with provided delay.
        /// </summary>
        /// <param name="blowUpDelay">Delay before stone blowing after dynamite animation start.</param>
        void ShowDynamite(float blowUpDelay);

        /// <summary>
        /// Method represents view initialization stage with it's part during MVC creation process.
        /// Method should be susbcribed on MonoBehaviour Awake method.
        /// Method is auto called.
        /// </summary>
        void InitializeView();

        /// <summary>
        /// Method represents controller initialization stage with it's part during MVC creation process.
        /// Method should be susbcribed on MonoBehaviour Start method.
        /// Method is auto called.
        /// </summary>
        void InitializeLogic();

        /// <summary>
        /// Method hides all stone internal content.
        /// Method should be called when stone is not acceptable anymore. (for example after explosion or hitting)
        /// </summary>
        void Hide();

        /// <summary>
        /// Method switches wall stone view to provided stone index.
        /// Stone view with provided index will appear after old stone view hiding.
        /// </summary>
        /// <param name="stoneIndex">Stone index we want to see.</param>
        void SwitchToStoneView(int stoneIndex);

        /// <summary>
        /// This method enables stone view input.
        /// </summary>
        void EnableInput();

        /// <summary>
        /// This method disables current stone view all input interaction.
        /// </summary>
        void DisableInput();
    }
}
