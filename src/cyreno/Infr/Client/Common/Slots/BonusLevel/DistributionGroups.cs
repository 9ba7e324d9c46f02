using System;
using System.Collections.Generic;

namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    /// <summary>
    /// The groups a win is distributed over. Groups are drawn by their shares, and a group with a
    /// fixed count takes no more results than that count.
    /// </summary>
    public class DistributionGroups
    {
        private static readonly Random Randomizer = new Random();

        public DistributionGroups(List<DistributionGroup> groups)
        {
            Groups = groups;
        }

        public IList<DistributionGroup> Groups { get; private set; }

        /// <summary>
        /// Draws a group, each with a chance in proportion to its share, and writes its index to
        /// currentGroupNum. Shares need not sum to 1.
        /// </summary>
        public DistributionGroup GetNextRandomGroup(ref int currentGroupNum)
        {
            var totalShare = 0.0;
            foreach (var group in Groups)
            {
                totalShare += group.Share;
            }

            var draw = Randomizer.NextDouble()*totalShare;
            currentGroupNum = Groups.Count - 1;
            for (var i = 0; i < Groups.Count; i++)
            {
                draw -= Groups[i].Share;
                if (draw < 0)
                {
                    currentGroupNum = i;
                    break;
                }
            }

            return Groups[currentGroupNum];
        }

        /// <summary>
        /// Looks for a result that can take the win on top and still stay within its group's
        /// range. When one is found, its group and its place in the group are written out.
        /// </summary>
        public bool FindGroupPossibleForAddition(DistributionResult result, int win, ref int groupIndex,
            ref int resultIndex)
        {
            for (var g = 0; g < Groups.Count; g++)
            {
                var count = result.GetResultsCountInGroup(g);
                for (var r = 0; r < count; r++)
                {
                    if (Groups[g].Contains(result[g, r] + win))
                    {
                        groupIndex = g;
                        resultIndex = r;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The group whose range holds the win, preferring one that can still take a result. A win
        /// outside every range goes to the nearest end group.
        /// </summary>
        public int GetSuitedGroupId(int win, DistributionResult result)
        {
            var suitedGroupId = -1;
            for (var g = 0; g < Groups.Count; g++)
            {
                if (!Groups[g].Contains(win))
                {
                    continue;
                }
                if (IsItPossibleToAddResultInGroup(g, result))
                {
                    return g;
                }
                if (suitedGroupId < 0)
                {
                    suitedGroupId = g;
                }
            }

            if (suitedGroupId >= 0)
            {
                return suitedGroupId;
            }
            return win < Groups[0].From ? 0 : Groups.Count - 1;
        }

        /// <summary>
        /// False only for a group with a fixed count that already holds that many results.
        /// </summary>
        public bool IsItPossibleToAddResultInGroup(int groupNum, DistributionResult result)
        {
            var group = Groups[groupNum];
            return !group.IsCountFixed || result.GetResultsCountInGroup(groupNum) < group.FixedCount;
        }
    }
}
