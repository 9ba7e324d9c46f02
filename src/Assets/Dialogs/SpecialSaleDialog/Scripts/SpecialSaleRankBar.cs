/*
 * Shows the sale rank as stars: Awake hides all of them and Init turns on the first rank stars.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    using BRIRENEX.Common.Core;
    using UnityEngine;

    public class SpecialSaleRankBar: MonoBehaviorBase
    {
        public GameObject[] Stars;

        protected override void Awake()
        {
            base.Awake();

            SetAllStarsInVisible();
        }

        private void SetAllStarsInVisible()
        {
            foreach (var star in Stars)
            {
                star.SetActive(false);
            }
        }

        /// <summary>
        /// Init only activates stars and never hides any, and rank must not exceed Stars.Length.
        /// </summary>
        public void Init(int rank)
        {
            for (int i = 0; i < rank; i++)
            {
                var star = Stars[i];

                star.SetActive(true);
            }
        }
    }
}
