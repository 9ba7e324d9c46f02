/*
 * Fills the points page for a rank that is not the top one. It sets the rank name, the current and
 * next rank sprites, a progress bar scaled by points earned, the number of points still needed,
 * and a highlighted entry in the rank list. Rank is 1-based while the sprite and renderer arrays
 * are 0-based, so each array lookup subtracts one or uses the rank directly for the next entry.
 */
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoyaltyProgram.Scripts
{
    public class MemberCardPoints : MonoBehaviorBase
    {
        #region Constants

        /// <summary>
        /// The numbers match the rank values, so casting the rank gives its name; a rank outside 1
        /// to 6 would show as a number in ToString.
        /// </summary>
        private enum RankNames
        {
            Iron = 1,
            Bronze = 2,
            Silver = 3,
            Gold = 4,
            Platinum = 5,
            Diamond = 6
        }

        private const string PointsToNextRankString = " more Member Card points to next rank";
        #endregion

        #region Data Members
        public BitMapLabel RankNameLabel;
        public BitMapLabel CurrentPointsLabel;
        public BitMapLabel PointsToNextRanlLabel;

        public Transform ArrowBarMask;
        public Sprite[] RankSprites;
        public SpriteRenderer CurrentRankRenderer;
        public SpriteRenderer NextRankRenderer;

        public SpriteRenderer[] RanksListRenderers;
        public Sprite RankListNormalBack;
        public Sprite RankListHighlightBack;

        private RankNames _currentRankName;
        #endregion

        #region Public Methods
        public void  Init(RankStatusObj rankStatus , int[] ladder)
        {
            _currentRankName = (RankNames)rankStatus.Rank;

            RankNameLabel.text = _currentRankName.ToString();
            // Rank 3 uses RankSprites[2] for the current rank and RankSprites[3] for the next, so
            // RankSprites needs more entries than the rank value.
            CurrentRankRenderer.sprite = RankSprites[rankStatus.Rank -1];

            NextRankRenderer.sprite = RankSprites[rankStatus.Rank];

            //  PointsToNextRank
            CurrentPointsLabel.text = Singleton<StringFormatter>.Default.FormatExperienceStringShort(rankStatus.Points, rankStatus.NextRankPoints);
            // The x scale runs from 0 to 2; 500 of 1000 points gives 1.0. The division is done in
            // float, so NextRankPoints of 0 gives Infinity or NaN instead of an exception.
            float maskScale = ((float)rankStatus.Points/rankStatus.NextRankPoints)*2;
            ArrowBarMask.localScale = new Vector3(maskScale , ArrowBarMask.localScale.y , ArrowBarMask.localScale.z);

            // For example, 1000 - 500 = 500, which is comma-formatted and followed by the "more
            // Member Card points" text.
            var pointsToNext = rankStatus.NextRankPoints - rankStatus.Points;
            PointsToNextRanlLabel.text = Singleton<StringFormatter>.Default.FormatComma(pointsToNext)+ PointsToNextRankString;

            for (int i = 0; i < RanksListRenderers.Length; i++)
            {
                // Only the entry at Rank - 1 gets the highlight background; every other entry is
                // reset to the normal background.
                if (i == rankStatus.Rank-1)
                {
                    RanksListRenderers[i].sprite = RankListHighlightBack;
                }
                else
                {
                    RanksListRenderers[i].sprite = RankListNormalBack;
                }
            }
        }
        #endregion
    }
}
