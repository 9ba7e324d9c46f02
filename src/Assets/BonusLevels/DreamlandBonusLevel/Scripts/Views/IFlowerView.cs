/*
 * View for one flower slot. It exposes the controller, matrix id, opened state, opened flower
 * index and blinking flag, and performs the open, mushroom, blink and hide actions.
 */
using System;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    public interface IFlowerView
    {
        IFlowerController Controller { get; }
        
        Int32 FlowerMatrixId { get; }
        
        Boolean IsFlowerOpened { get; }
        
        Int32 OpenedFlowerIndex { get; }
        
        Boolean IsBlinking { get; }
        
        void Hide();
        
        void Open(Int32 winAmount, Int32 flowerIndex, Boolean isFake);
        
        void LaughMashroom();

        void OpenMashroom();
        
        /// <summary>
        /// The controller calls this action Blink; the view calls it StartBlinking.
        /// </summary>
        void StartBlinking();
        
        void StopBlinking();

        /// <summary>
        /// Mirrors the controller's reset and receives the value that marks "no flower opened".
        /// </summary>
        void ResetOpenedFlowerIndex(Int32 defaultInvalidFlowerIndex);
    }
}
