/*
 * Contract for one flower slot addressed by matrix id. It exposes whether it is opened, which
 * flower index opened, whether it is blinking and its last win amount.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface IFlowerController
    {
        int FlowerMatrixId { get; }
        
        bool IsFlowerOpened { get; }
        
        int OpenedFlowerIndex { get; }
        
        bool IsBlinking { get; }
        
        int LastWinAmount { get; }

        void HideFlower();

        void Open(int winAmount, int flowerIndex, bool isFake);

        void LaughMashroom();

        void OpenMashroom();

        void Blink();

        void StopBlinking();

        /// <summary>
        /// The argument is the index value stored to mean no flower is opened.
        /// </summary>
        void ResetOpenedFlowerInformation(int defaultInvalidFlowerIndex);
    }
}
