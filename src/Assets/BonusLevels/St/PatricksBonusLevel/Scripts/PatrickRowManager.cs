/*
 * Applies round outcomes to one row of PatrickItemManager items. It assigns states and values for
 * a big win or for the missed-value reveal, reveals items one after another, toggles clickability,
 * and resets changed items back to clovers. The public timing methods only start coroutines, so
 * callers continue at once while the work runs over the following seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.St.PatricksBonusLevel.Scripts
{
    public class PatrickRowManager : MonoBehaviour
    {
        #region PublicVariables

        public List<PatrickItemManager> PatrickItems;

        #endregion

        #region PublicMethods

        public void ResetRow(bool isBigWin)
        {
            StartCoroutine(ResetRowItems(isBigWin));
        }

        public void EnableRow(bool enable)
        {
            foreach (var i in PatrickItems)
            {
                i.EnableItem(enable);
            }
        }


        public void EnableRowForATime(bool enable, float time)
        {
            StartCoroutine(EnableRowWithTime(enable, time));
        }

        /// <summary>
        /// Gives the clicked item the sum of bigWins as a pot of gold, so [5,8,2] pays 15. It then
        /// hands the values out from the back to the other items as fake wins: 2, then 8, then 5.
        /// The list is consumed and needs one entry for each item left in Default.
        /// </summary>
        public void DistributeBigWin(List<int> bigWins, PatrickItemManager itemClicked)
        {
            EnableRow(false);
            var total = 0;
            foreach (var i in bigWins)
            {
                total += i;
            }
            itemClicked.WinValue = total;
            itemClicked.PatrickItemState = PatrickItemManager.ItemState.PotOfGold;

            foreach (var i in PatrickItems)
            {
                if (i.PatrickItemState != PatrickItemManager.ItemState.PotOfGold)
                {
                    i.PatrickItemState = PatrickItemManager.ItemState.Default;
                }
            }

            foreach (var i in PatrickItems)
            {
                if (i.PatrickItemState == PatrickItemManager.ItemState.Default)
                {
                    i.WinValue = bigWins[bigWins.Count - 1];
                    i.PatrickItemState = PatrickItemManager.ItemState.FakeWin;
                    bigWins.RemoveAt(bigWins.Count - 1);
                }
            }
        }

        /// <summary>
        /// Clears every state except Lose and marks one random free item as a fake pot of gold. The
        /// remaining items get missed values taken from the end of the list. The random pick
        /// repeats until it lands on a Default item, so at least one item must not be in Lose.
        /// </summary>
        public void DistributeMissedValues(List<int> missedValues)
        {
            EnableRow(false);
            var potOfGoldDist = false;

            foreach (var i in PatrickItems)
            {
                if (i.PatrickItemState != PatrickItemManager.ItemState.Lose)
                {
                    i.PatrickItemState = PatrickItemManager.ItemState.Default;
                }
            }

            while (!potOfGoldDist)
            {
                var rnd = Random.Range(0, PatrickItems.Count);

                if (PatrickItems[rnd].PatrickItemState == PatrickItemManager.ItemState.Default)
                {
                    PatrickItems[rnd].PatrickItemState = PatrickItemManager.ItemState.FakePotOfGold;
                    Debug.Log("~~ changing " + PatrickItems[rnd].name + " to fake pot of gold ~~");
                    potOfGoldDist = true;
                }
            }

            foreach (var i in PatrickItems)
            {
                if (i.PatrickItemState == PatrickItemManager.ItemState.Default)
                {
                    i.WinValue = missedValues[missedValues.Count - 1];
                    i.PatrickItemState = PatrickItemManager.ItemState.FakeLose;
                    missedValues.RemoveAt(missedValues.Count - 1);
                    Debug.Log("~~ changing " + i.name + " to missed win ~~");
                } 
            }

        }

        public void UpdateAllItems(float startDelay, float midDelay)
        {
            StartCoroutine(DelayedUpdateAllItems(startDelay, midDelay));
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// After startDelay, disables and reveals each item in list order, waiting midDelay before
        /// each one except the pot of gold.
        /// </summary>
        IEnumerator DelayedUpdateAllItems(float startDelay, float midDelay)
        {
            yield return new WaitForSeconds(startDelay);
            foreach (var item in PatrickItems)
            {
                var delay = midDelay;
                if (item.PatrickItemState == PatrickItemManager.ItemState.PotOfGold)
                {
                    delay = 0;
                }

                item.EnableItem(false);
                yield return new WaitForSeconds(delay);
                item.ChangeStateOnClick();

            }
        }

        #endregion
        #region Coroutines

        /// <summary>
        /// Applies enable to every item, waits time seconds, then applies the opposite.
        /// </summary>
        IEnumerator EnableRowWithTime(bool enable, float time)
        {
            EnableRow(enable);
            yield return new WaitForSeconds(time);
            EnableRow(!enable);
        }

        /// <summary>
        /// Waits 3.1 s after a big win or 1.5 s otherwise, then resets each changed item half a
        /// second apart. Items locked by _doNotReset ignore the reset.
        /// </summary>
        IEnumerator ResetRowItems(bool isBigWin)
        {
            if (isBigWin)
            {
                yield return new WaitForSeconds(3.1f);
            }
            else
            {
                yield return new WaitForSeconds(1.5f);
            }

            foreach (var item in PatrickItems)
            {
                if (item.PatrickItemState != PatrickItemManager.ItemState.Default)
                {
                    yield return new WaitForSeconds(0.5f);
                    item.ResetItem();
                }
            }
           
        }

        #endregion

    }
}
