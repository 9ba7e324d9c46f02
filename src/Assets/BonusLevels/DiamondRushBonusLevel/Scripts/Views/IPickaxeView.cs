using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// View half of the pickaxe MVC pair. Awake runs before Start on the same object, so
    /// InitializeView always precedes InitializeLogic.
    /// </summary>
    public interface IPickaxeView
    {
        /// <summary>
        /// Event arrises when wall stone was hitted by pickaxe.
        /// </summary>
        event System.EventHandler<WallStoneHittedByPickaxeEventArgs> WallStoneHitted;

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
        /// Method hides all view content.
        /// Method is auto called when some elements are not needed.
        /// </summary>
        void Hide();

        /// <summary>
        /// This methos shows all hidden view elements back.
        /// </summary>
        void Show();

        /// <summary>
        /// Method gives access to provided by view controller.
        /// </summary>
        IPickaxeController Controller { get; }

        /// <summary>
        /// Method animates pickaxe movement to provided position.
        /// </summary>
        /// <param name="position">Destination position</param>
        void MovePickaxeToPosition(Vector3 position);

        /// <summary>
        /// Method transites pickaxe view to animation state, when pickaxe is hitting wall stone.
        /// </summary>
        void TransiteToHitAnimation();
    }
}
