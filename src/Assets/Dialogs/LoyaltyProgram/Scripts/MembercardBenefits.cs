/*
 * Fills the loyalty card's benefit columns from the rank ladder and marks the player's current
 * rank. Init passes each column the reward row with the same index plus the remote money
 * multiplier. It then moves the highlight to the placeholder at index currentRank - 1, so rank 1
 * highlights placeholder 0. A rank outside the placeholder range leaves the highlight where it
 * was.
 */
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoyaltyProgram.Scripts
{
    /// <summary>
    /// This class will control the loyalty card, where all the rewards are displayed
    /// </summary>
    public class MembercardBenefits : MonoBehaviorBase
    {
        public Transform[] ColumnPlaceHolders;
        public Transform ColumnHighlight;
        public CardBenefitColumn[] Columns;

        public void Init(RankLadderObj rankLadder, int currentRank)
        {
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();

            var moneyMultiplier = configurationManager.ConfigurationData.RemoteAppDataConfig.MoneyMultiplier;

            // Rewards needs at least as many rows as there are Columns.
            for (int i = 0; i < Columns.Length; i++)
            {
                Columns[i].Populate(rankLadder.Rewards[i], moneyMultiplier);
            }

            for (int i = 0; i < ColumnPlaceHolders.Length; i++)
            {
                if (i == currentRank - 1)
                {
                    ColumnHighlight.position = ColumnPlaceHolders[i].position;
                }
            }
        }
    }
}
