/*
 * Turns the ship: the front ship plays a turn animation, then after 0.45 s it is hidden, the side
 * ship is shown and plays its move animation.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts
{
    public class ShipManager : MonoBehaviour
    {
        private const float AnimTime = 0.45f;

        public Animator FrontShip;

        public Animator SideShip;


        public void GoLeft()
        {
            FrontShip.Play("ShipTurnLeftAnimation");
            // Invoke looks the method up by name, so renaming TurnLeft or TurnRight breaks the
            // call without a compile error.
            Invoke("TurnLeft", AnimTime);
        }

        public void GoRight()
        {
            FrontShip.Play("ShipTurnRightAnimation");
            Invoke("TurnRight", AnimTime);
        }

        private void TurnLeft()
        {
            SwitchShips();
            SideShip.Play("ShipMoveLeftAnimation");
        }

        private void TurnRight()
        {
            SwitchShips();
            SideShip.Play("ShipMoveRightAnimation");
        }

        private void SwitchShips()
        {
            FrontShip.gameObject.SetActive(false);
            SideShip.gameObject.SetActive(true);
        }
    }
}
