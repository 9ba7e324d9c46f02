using System;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// Subscribers to ShowFakes can rely on every stone already showing the burned view.
    /// </summary>
    public interface IWallView
    {
        /// <summary>
        /// Event to be called, when all wall stones were shown as burned.
        /// </summary>
        event EventHandler ShowFakes;

        /// <summary>
        /// Method represents controller initialization stage with it's part during MVC creation process.
        /// Method should be susbcribed on MonoBehaviour Start method.
        /// Method is auto called.
        /// </summary>
        void InitializeLogic();

        /// <summary>
        /// Method represents view initialization stage with it's part during MVC creation process.
        /// Method should be susbcribed on MonoBehaviour Awake method.
        /// Method is auto called.
        /// </summary>
        void InitializeView();

        /// <summary>
        /// Method gives access to controller.
        /// </summary>
        IWallController Controller { get; }
    }
}
