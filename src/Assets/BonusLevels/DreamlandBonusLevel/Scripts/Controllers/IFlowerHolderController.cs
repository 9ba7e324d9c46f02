/*
 * Manages the flower controllers given to SetFlowerControllers and addresses each one by matrix
 * id. It opens flowers or mushrooms and reports which items are opened or closed. It also blinks
 * the winning flowers for a set time, stops them, and resets every controller to default.
 */
using System;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface IFlowerHolderController
    {
        IEnumerable<Int32> GetMatrixIdsOfOpenedItems();
        
        IEnumerable<Int32> GetMatrixIdsOfClosedItems();

        void HideAllFlowers();

        void SetFlowerControllers(IList<IFlowerController> controllers);

        void OpenFlower(Int32 flowerMatrixId, Int32 winAmount, Int32 flowerIndex, Boolean isFake);

        void OpenMashroom(Int32 mashroomMatrixId);

        void TendOpenedMashroomsLaugh();

        void BlinkWiningFlowers(Int32 winFlowerIndex, Single blinkingTime);

        void StopBlinkingWiningFlowers();

        void ResetFlowerControllersToDefault();
    }
}
