/*
 * Holds one location's clickable items and changes them as a group. The manager sets states
 * through DistributeBigWin, shows them with UpdateCollectionStates, and locks the set with
 * DisableCollection after each pick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts
{
    public class SherwoodItemCollection : MonoBehaviour
    {
        public SherwoodItemManager[] CollectionItems;

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Gives the clicked item the sum of bigWins as WinAll, resets all other items to Default,
        /// then gives each a FakeWin value taken from the end of bigWins, emptying the caller's
        /// list. Example: [40, 25] makes the clicked item 65 and the others 25, then 40. Only
        /// states are assigned here, not their display.
        /// </summary>
        public void DistributeBigWin(List<int> bigWins, SherwoodItemManager itemClicked)
        {
            var bigWinValue = 0;
            foreach (var bigWin in bigWins)
            {
                bigWinValue += bigWin;
            }

            itemClicked.WinValue = bigWinValue;
            itemClicked.SherwoodItemState = SherwoodItemManager.ItemState.WinAll;
            Debug.Log($"~~ changing {itemClicked.name} to win all ~~");
            foreach (var itemManager in CollectionItems)
            {
                if (itemManager.SherwoodItemState != SherwoodItemManager.ItemState.WinAll)
                {
                    itemManager.SherwoodItemState = SherwoodItemManager.ItemState.Default;
                }
            }

            foreach (var itemManager in CollectionItems)
            {
                if (itemManager.SherwoodItemState == SherwoodItemManager.ItemState.Default)
                {
                    itemManager.WinValue = bigWins[bigWins.Count - 1];
                    itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeWin;
                    bigWins.RemoveAt(bigWins.Count - 1);
                    Debug.Log($"~~ changing {itemManager.name} to missed win ~~");
                }
            }
        }

        public void DisableCollection(bool disable)
        {
            foreach (var itemManager in CollectionItems)
            {
                // One flag turns off both clicking and the idle animation.
                itemManager.IsClickable = !disable;
                itemManager.AnimateIdle = !disable;
            }
        }

        public void UpdateCollectionStates()
        {
            foreach (var itemManager in CollectionItems)
            {
                itemManager.UpdateState();
            }
        }
    }
}
