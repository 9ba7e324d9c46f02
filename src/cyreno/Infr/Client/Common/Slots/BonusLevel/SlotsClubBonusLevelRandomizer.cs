/*
 * Produces the random content of a Slots Club bonus level. GetWinnings splits a total into
 * per-click integer wins, and the other methods build on it: big wins, splitting across rooms, and
 * spreading a total over distribution groups. Wins are also laid out as objects, three of a kind
 * per win plus fake near-wins and losing objects, either as one list or page by page. Most draws
 * use the base class's generator, and the distribution retry counter is static and so shared by
 * every instance. SetupDebug supplies an optional callback that receives trace text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Extensions;

// ReSharper disable AssignNullToNotNullAttribute
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class SlotsClubBonusLevelRandomizer : BonusLevelRandomizer
    {
        public SlotsClubBonusLevelRandomizer(int minLuck, int maxLuck, double currentLuck, int minClicksCount,
            int maxClicksCount, double totalWon)
            : base(minLuck, maxLuck, currentLuck, minClicksCount, maxClicksCount, totalWon)
        {
        }

        /// <summary>
        /// Stores the callback that DebugTrace and DebugList send text to; without it, tracing does
        /// nothing.
        /// </summary>
        public void SetupDebug(Action<string> action)
        {
            _debugAction = action;
        }

        /// <summary>
        /// Splits bonusTotalWin into clicks integer shares. A total equal to clicks gives all ones,
        /// and a single click gets everything. Otherwise each share is the remaining total divided
        /// by the clicks left, scaled by a random factor in [1-factor, 1+factor), truncated, at
        /// least 1 and at most what is left. Any remainder is spread again with factor 0 when it
        /// exceeds the count, or added to the largest share. Example, 100 over 4 with factors 1.2,
        /// 0.8, 1.0, 0.9: shares 30, 18, 26, 23 leave 3, which goes to 30, giving 33, 18, 26, 23.
        /// </summary>
        public List<int> GetWinnings(long bonusTotalWin, int clicks, bool isTiered = false, double factor = 0.3f)
        {
            var returningList = new List<int>();
            long minWin = 0;
            long checkMinWin = 0;

            if (bonusTotalWin == clicks)
            {
                for (var i = 0; i < bonusTotalWin; i++)
                {
                    returningList.Add(1);
                }
            }
            else if (clicks == 1)
            {
                returningList.Add((int) bonusTotalWin);
            }
            else
            {
                for (var i = 0; i < clicks; i++)
                {
                    if (i < clicks)
                    {
                        // Rerolls up to 10 times while the share equals the previous click's
                        // share, so neighbouring shares differ where the random factor allows; on
                        // the first click both values start at 0, so it draws once.
                        for (var j = 0; minWin == checkMinWin && j < 10; j++)
                        {
                            var current = bonusTotalWin / (clicks - i);
                            minWin = (long) (current*GetRandomMinMaxFloat(1 - factor, 1 + factor));
                            if (minWin < 1) minWin = 1;
                        }
                        checkMinWin = minWin;
                    }
                    // When the total is smaller than clicks, later shares hit this cap and come
                    // out 0; 2 over 4 gives 1, 1, 0, 0.
                    if (minWin > bonusTotalWin) minWin = bonusTotalWin;
                    bonusTotalWin -= minWin;
                    returningList.Add((int) minWin);
                }
                if (bonusTotalWin > 0 && returningList.Count > 0)
                {
                    minWin = bonusTotalWin;
                    if (minWin > returningList.Count)
                    {
                        // Recursion with factor 0 gives near-even integer shares of the leftover,
                        // which are added index by index.
                        var leftoverShares = GetWinnings(minWin, returningList.Count, isTiered, 0.0);
                        for (var i = 0; i < leftoverShares.Count; i++)
                        {
                            if (i < returningList.Count) returningList[i] = returningList[i] + leftoverShares[i];
                            else returningList[0] = returningList[0] + leftoverShares[i];
                        }
                    }
                    else
                    {
                        var maxIndex = returningList.IndexOf(returningList.Max());
                        returningList[maxIndex] = (returningList[maxIndex] + (int) minWin);
                    }
                }
            }
            // Tiered lists are sorted ascending.
            if (isTiered) returningList.Sort();

            return returningList;
        }

        /// <summary>
        /// Up to maxBigWins trials, each succeeding with bigWinChance, decide how many big wins
        /// there are, never more than clicks. The bigWinsFromTotal fraction of the total, floored,
        /// is split among them with GetWinnings and sorted ascending. With no success the list is
        /// empty. Example: 1000 with two successes splits 800 into two ascending values.
        /// </summary>
        public List<int> GetBigWinnings(long bonusTotalWin, int clicks, int maxBigWins = 2,
            float bigWinChance = 0.5f, float bigWinsFromTotal = 0.8f)
        {
            var validClicked = 0;
            for (var i = 0; i < maxBigWins && validClicked < clicks; i++)
            {
                if (RandomFactorRandomizer.NextDouble() < bigWinChance)
                {
                    DebugTrace("~~~~~~~~~~~ is big win ~~~~~~~~~~~~");
                    validClicked++;
                }
            }

            var bigWinsTotal = Math.Floor(bonusTotalWin*bigWinsFromTotal);

            var isTiered = true;
            var bigWins = new List<int>();
            if (validClicked > 0)
                bigWins = GetWinnings((long) bigWinsTotal, validClicked, isTiered, 0.3f);

            return bigWins;
        }

        /// <summary>
        /// Picks bigWins.Count distinct click indexes from 0..steps-1 in random order; steps must
        /// be at least bigWins.Count or the indexer throws.
        /// </summary>
        public List<int> GetBigWinClicks(int steps, List<int> bigWins)
        {
            var bigClicks = new List<int>();
            var clicks = new List<int>();
            for (var i = 0; i < steps; i++)
            {
                clicks.Add(i);
            }
            clicks = ShuffleList(clicks);
            for (var i = 0; i < bigWins.Count; i++)
            {
                bigClicks.Add(clicks[i]);
            }
            return bigClicks;
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle; Next(n + 1) lets an element stay where it is. The same
        /// list instance is returned.
        /// </summary>
        public List<T> ShuffleList<T>(List<T> list)
        {
            var n = list.Count;
            while (n > 1)
            {
                n--;
                var k = RandomFactorRandomizer.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            return list;
        }

        /// <summary>
        /// Inserts checkpoints markers of -1 into a copy of list. Marker i goes after index
        /// i*maxPoints plus a draw from [minLeftover, maxSpacing), clamped to Count-2 so it is
        /// never last; positions count earlier markers, because the copy grows. Example: 10 items,
        /// maxPoints 4, minLeftover 1, maxSpacing 3 put the first marker at index 2 or 3.
        /// </summary>
        public List<int> AddCheckpoints(int checkpoints, List<int> list, int maxPoints, int minLeftover, int maxSpacing)
        {
            var workable = new List<int>(list);
            for (var i = 0; i < checkpoints; i++)
            {
                var spacing = i*maxPoints + RandomFactorRandomizer.Next(minLeftover, maxSpacing);
                if (spacing >= workable.Count - 1)
                    spacing = workable.Count - 2;
                workable.Insert(spacing + 1, -1);
            }
            return workable;
        }

        /// <summary>
        /// Each room gets a step count from GetClicksCount, with the room's minimum as lower bound
        /// and its max split steps as upper bound, capped to that upper bound. A room without an
        /// entry in maxSplitStepsPerRoom reuses the previous room's bound, starting from 0. Culling
        /// inside GetClicksCount uses TotalWon, not the room's share. totalWins is split across the
        /// rooms with at least one step, and each room's share is split into its steps; a room with
        /// no steps gets null.
        /// </summary>
        public List<List<int>> GetWinsSplittedToRooms(int totalWins, int[] minWinCountPerRoom,
            int[] maxSplitStepsPerRoom, float stepRandomFactor)
        {
            var stepsList = new List<int>();
            var step = 0;
            int steps;
            for (var i = 0; i < minWinCountPerRoom.Length; i++)
            {
                if (maxSplitStepsPerRoom.Length > i)
                {
                    step = maxSplitStepsPerRoom[i];
                }
                steps = GetClicksCount(MinLuck, MaxLuck, CurrentLuck, minWinCountPerRoom[i], step, stepRandomFactor);
                if (steps > step) steps = step;
                stepsList.Add(steps);
            }

            int totalValidSteps = 0;
            for (var i = 0; i < stepsList.Count; i++)
            {
                if (stepsList[i] > 0)
                    totalValidSteps++;
            }

            // winList has one entry per room with steps and is consumed front to back in room
            // order below.
            var winList = GetWinnings(totalWins, totalValidSteps);
            var returningList = new List<List<int>>();

            for (var i = 0; i < stepsList.Count; i++)
            {
                if (stepsList[i] > 0)
                {
                    returningList.Add(GetWinnings(winList[0], stepsList[i]));
                    winList.RemoveAt(0);
                }
                else returningList.Add(null);
            }

            return returningList;
        }

        /// <summary>
        /// For each win number a random type is chosen, and three objects with that win and type
        /// are added. Then 4 or 5 groups of 1 or 2 fakes are made, each worth a random win raised
        /// by under 10%, with types cycling upward from a random start and wrapping to 1. Fakes are
        /// merged after their type's last real triple. loseObjectsCount-1 losing objects are
        /// inserted at random positions, and one more always ends the list.
        /// </summary>
        public List<WinObject> GetTriplicateObjects(List<int> winNumbers, int loseObjectsCount, int[] types,
            int lostType)
        {
            var result = new List<WinObject>();

            var type = 0;

            for (var i = 0; i < winNumbers.Count; i++)
            {
                // select a new random type for each win checkpoint
                var typeIndex = GetRandomMinMaxInt(0, types.Length - 1);
                type = types[typeIndex];
                for (var x = 0; x < 3; x++)
                {
                    var winObject = new WinObject { Win = winNumbers[i], Type = type };
                    result.Add(winObject);
                }
            }

            var fakes = new List<WinObject>();
            // The inclusive int draw treats the type values as a numeric range between the first
            // and last entries.
            var fakeType = GetRandomMinMaxInt(types[0], types[types.Length - 1]);
            // The bound is drawn again on every check, so the loop stops after 4 iterations half
            // the time and after 5 otherwise; the inner loop ends after 1 or 2 iterations the same
            // way.
            for (var i = 0; i < GetRandomMinMaxInt(4, 5); i++)
            {
                var fakeWin = winNumbers[GetRandomMinMaxInt(0, winNumbers.Count - 1)];
                var randomAddition = GetRandomMinMaxFloat(0, (fakeWin*0.1));
                fakeWin = (int) (fakeWin + randomAddition);
                for (var t = 0; t < GetRandomMinMaxInt(1, 2); t++)
                {
                    var fakeObj = new WinObject { Win = fakeWin, Type = fakeType, IsFake = true };
                    fakes.Add(fakeObj);
                }

                fakeType++;
                if (fakeType > types[types.Length - 1])
                    fakeType = 1;
            }

            DebugList(fakes, "fakes");
            DebugList(result, "return list before fakes");
            result = MergeWinsAndFakes(result, fakes, types);
           
            DebugList(result, "return list after fakes");

            for (var i = 0; i < loseObjectsCount - 1; i++)
            {
                // The insert index lies in [0, Count-1] and never appends, so only the line below
                // puts a losing object last.
                result.Insert(GetRandomMinMaxInt(0, result.Count - 1), new WinObject { Type = lostType });
            }

            result.Add(new WinObject { Type = lostType });

            return result;
        }

        /// <summary>
        /// Builds winNumbers.Count + 1 pages of nodesPerPage slots each, filling slots in the order
        /// RandomShuffle gives for the indexes 0..nodesPerPage-1. Each page but the last holds
        /// countItemsForWinCheckpoint objects carrying winNumbers[page], of a type drawn without
        /// repeats from a per-page copy of objectTypes. The last page holds losing objects worth 0.
        /// Two fake groups of up to 2 slots follow, and untouched slots stay null in the output.
        /// Each page draws three types from the copy, so objectTypes needs at least three entries.
        /// </summary>
        public List<WinObject> GetPagedTriplicatedObjects(List<int> winNumbers, int loseObjectsCount, int[] objectTypes,
            int loseType, int nodesPerPage, int countItemsForWinCheckpoint = 3)
        {
            var result = new List<WinObject>();
            int[] items = null;
            IList<int> ids = null;
            int fakeType;
            int type;

            for (var page = 0; page <= winNumbers.Count; page++)
            {
                var pageObjects = new WinObject[nodesPerPage];

                items = new int[nodesPerPage];
                var nodeTypes = new List<int>(objectTypes);
                for (var i = 0; i < nodesPerPage; i++)
                {
                    items[i] = i;
                }
                ids = new List<int>(items.RandomShuffle());

                // last page always loss type
                if (page == winNumbers.Count)
                {
                    type = loseType;
                }
                else
                {
                    // select a type from array
                    var typeIndex = GetRandomMinMaxInt(0, nodeTypes.Count-1);
                    type = nodeTypes[typeIndex];
                    nodeTypes.RemoveAt(typeIndex);
                }

                int pos = 0;
                for (var i = 0; i < countItemsForWinCheckpoint; i++)
                {
                    var sid = ids[pos++];
                    int checkpointValue = 0;
                    if (type != loseType)
                    {
                        checkpointValue = winNumbers[page];
                    }
                    else { checkpointValue = 0; }


                    var winObject = new WinObject { Win = checkpointValue, Type = type };
                    pageObjects[sid] = winObject;
                }

                // select the first fake type
                if (type == loseType)
                {
                    var typeIndex = GetRandomMinMaxInt(0, nodeTypes.Count-1);
                    fakeType = nodeTypes[typeIndex];
                    nodeTypes.RemoveAt(typeIndex);
                }
                else
                {
                    // On win pages the first fake group carries the losing type; the last page,
                    // whose real objects already use it, draws a fresh type instead.
                    fakeType = loseType;
                }

                // 2 different fakes 
                for (var i = 0; i < 2; i++)
                {
                    var randIndex = GetRandomMinMaxInt(0, winNumbers.Count - 1);
                    var nearWin = winNumbers[randIndex];
                    // A fake is either a random real win times 1.2-1.6 rounded up, or times
                    // 0.4-0.6 rounded down; wins under 3 are always raised. Example: 10 becomes 12
                    // to 16, or 4 to 5.
                    if (GetRandomMinMaxFloat(0, 1) > 0.5f || nearWin < 3)
                        nearWin = (int)Math.Ceiling((nearWin * GetRandomMinMaxFloat(1.2, 1.6)));
                    else
                        nearWin = (int)Math.Floor((nearWin * GetRandomMinMaxFloat(0.4, 0.6)));

                    // the fake is placed on a free space
                    for (var f = 0; f < 2; f++)
                    {
                        // Stops filling once every slot on the page is used.
                        if (ids.Count == pos) break;
                        var sid = ids[pos++];

                        var winObject = new WinObject
                        {
                            IsFake = true,
                            Type = fakeType,
                            Win = nearWin
                        };
                        pageObjects[sid] = winObject;
                    }
                    // get another type for other fake
                    var nextTypeIndex = GetRandomMinMaxInt(0, nodeTypes.Count - 1);
                    fakeType = nodeTypes[nextTypeIndex];
                    nodeTypes.RemoveAt(nextTypeIndex);
                }
                for (var i = 0; i < pageObjects.Length; i++)
                {
                    result.Add(pageObjects[i]);
                }

            }
            return result;
        }

        /// <summary>
        /// Builds one CheckpointPage per win, carrying that win, plus a last page flagged isLast
        /// with win 0. Every page also gets a randomly chosen entry of winNumbers as nearWin, and
        /// the remaining arguments are passed through unchanged.
        /// </summary>
        public IList<CheckpointPage> GetPagedCkeckpoints(List<int> winNumbers, int loseObjectsCount, int[] objectTypes, int loseObjectType, int nodesPerPage, int countItemsForWinCheckpoint = 3)
        {
            // page array of nodes
            var pages = new List<CheckpointPage>();

            for (var page = 0; page <= winNumbers.Count; page++)
            {
                var isLast = page == winNumbers.Count;

                var win = 0;
                if (!isLast)
                    win = winNumbers[page];

                var randIndex = GetRandomMinMaxInt(0, winNumbers.Count - 1);
                var nearWin = winNumbers[randIndex];

                var objectPage = new CheckpointPage(win, loseObjectsCount, objectTypes, loseObjectType, nodesPerPage, countItemsForWinCheckpoint, isLast, nearWin);
                pages.Add(objectPage); 
            }

            return pages;
        }

        /// <summary>
        /// Negative arguments mean "not given". If either result bound is negative, both fall back
        /// to MinClicks and MaxClicks, and a negative winAmount becomes TotalWon truncated to int.
        /// </summary>
        public DistributionResult GetWinDistribution(DistributionGroups groups, int winAmount = -1,
            int minResultsCount = -1, int maxResultsCount = -1)
        {
            if (minResultsCount < 0 || maxResultsCount < 0)
            {
                minResultsCount = MinClicks;
                maxResultsCount = MaxClicks;
            }
            if (winAmount < 0)
            {
                winAmount = (int)TotalWon;
            }
            return GetWinDistributionInternal(groups, winAmount, minResultsCount, maxResultsCount);
        }

        /// <summary>
        /// Builds distributions until the result count falls within the bounds, retrying by
        /// recursion. After 300 retries, the next distribution is returned without the check. The
        /// counter is static, so it is shared by every instance, and it is reset to 0 on each
        /// return.
        /// </summary>
        public DistributionResult GetWinDistributionInternal(DistributionGroups groups, int winAmount,
            int minResultsCount, int maxResultsCount)
        {
            // make a initial group win distribution; some group could get more winnings than specified
            var distribution = DestributeWinsByGroups(winAmount, groups);

            if (_distributionIterationCount >= 300)
            {
                _distributionIterationCount = 0;
                return distribution;
            }

            // check results count
            var resultsCount = distribution.GetResultsCount();
            if (resultsCount < minResultsCount || resultsCount > maxResultsCount)
            {
                _distributionIterationCount++;
                // search next available results
                distribution = GetWinDistributionInternal(groups, winAmount, minResultsCount, maxResultsCount);
            }

            _distributionIterationCount = 0;
            return distribution;
        }

        /// <summary>
        /// Spends winForDistribution in random group-sized amounts. Each round asks the groups for
        /// the next group and a random number within it. If that number covers what is left, the
        /// remainder is either added onto an existing result the groups find suitable or stored as
        /// a new result in the group they choose, which ends the loop. Otherwise the number is
        /// stored and subtracted when the group can take another result. currentGroupNum, set
        /// through ref, serves as the key in dr.
        /// </summary>
        private DistributionResult DestributeWinsByGroups(int winForDistribution, DistributionGroups distributionGroups)
        {
            var dr = new DistributionResult(distributionGroups);
            var currentGroupNum = 0;
            while (winForDistribution > 0)
            {
                var group = distributionGroups.GetNextRandomGroup(ref currentGroupNum);
                var randomIntegerWithinGroup = group.GetRandomNumberWithin();
                if (winForDistribution <= randomIntegerWithinGroup)
                {
                    int foundGroupIndex = -1, foundGroupResultIndex = -1;
                    if (distributionGroups.FindGroupPossibleForAddition(dr, winForDistribution,
                        ref foundGroupIndex, ref foundGroupResultIndex))
                    {
                        // found result sequence available for addition and make it +=
                        dr.AddResultToResultWithinGroup(foundGroupIndex, foundGroupResultIndex, winForDistribution);
                        winForDistribution = 0;
                        break;
                    }
                    // add single value to group
                    var groupId = distributionGroups.GetSuitedGroupId(winForDistribution, dr);
                    dr.AddResultToGroup(groupId, winForDistribution);
                    winForDistribution = 0;

                }
                else if (distributionGroups.IsItPossibleToAddResultInGroup(currentGroupNum, dr))
                {
                    // add group random value to distribution and go to the next one
                    dr.AddResultToGroup(currentGroupNum, randomIntegerWithinGroup);
                    winForDistribution -= randomIntegerWithinGroup;
                }
            }
            return dr;
        }

        /// <summary>
        /// For each type, finds the last real (non-fake) object of that type and inserts that
        /// type's fakes after it, so fakes never come before the real triple of their type. The
        /// same wins list is changed in place and returned, and fakes inserted earlier are skipped
        /// by the IsFake check.
        /// </summary>
        private List<WinObject> MergeWinsAndFakes(List<WinObject> wins, List<WinObject> fakes, int[] types)
        {
            var result = new List<WinObject>();

            for (var t = 0; t < types.Length; t++)
            {
                var typePosition = 0;
                // catch the last position for the tested type
                for (var w = 0; w < wins.Count; w++)
                {
                    // Starting from 0 with w > typePosition, a type found only at index 0 and a
                    // type not found at all both give position 0.
                    if (wins[w].Type == types[t] && w > typePosition && !wins[w].IsFake)
                        typePosition = w;
                }

                result = SplitAndMerge(wins, fakes,  typePosition, t, types);
                DebugList(result, "# newWins #");
            }

            return result;
        }

        /// <summary>
        /// Inserts the fakes from last to first at random indexes from position to Count-1, or
        /// appends when position is past the end. The upper index is inclusive, so an insert never
        /// lands after the current last element.
        /// </summary>
        private List<WinObject> SplitAndMerge(List<WinObject> wins, List<WinObject> fakes, 
            int lastTypePosition, int typeIndex, int[] types)
        {
            DebugTrace("type index: " + typeIndex);
            var position = lastTypePosition + 1;

            DebugTrace("position: " + position);

            var fks = ExtractFakes(typeIndex, fakes, types);
            while (fks.Count > 0)
            {
                if (position >= wins.Count)
                {
                    wins.Add(fks[fks.Count - 1]);
                    DebugTrace("pushing " + fks[fks.Count - 1] + " to end of list");
                }
                else
                {
                    var index = GetRandomMinMaxInt(position, wins.Count - 1);
                    wins.Insert(index, fks[fks.Count - 1]);

                    DebugTrace("pushing " + fks[fks.Count - 1] + " to " + index);
                }
                fks.RemoveAt(fks.Count - 1);
            }

            return wins;
        }

        /// <summary>
        /// Keeps the fakes whose type equals types[typeIndex], in their original order.
        /// </summary>
        private List<WinObject> ExtractFakes(int typeIndex, List<WinObject> fakes, int[] types)
        {
            var result = new List<WinObject>();
            for (var f = 0; f < fakes.Count; f++)
            {
                if (fakes[f].Type == types[typeIndex])
                    result.Add(fakes[f]);
            }
            return result;
        }

        // no natual splits
        private bool ConfirmWins(List<int> wins)
        {
            foreach (var win in wins)
            {
                if (win < 1) return false;
            }
            return true;
        }

        private void DebugTrace(string str)
        {
            if (_debugAction != null) _debugAction(str);
        }

        /// <summary>
        /// Each element is written with its ToString and a trailing ", ".
        /// </summary>
        private void DebugList<T>(List<T> list, string listName)
        {
            var listString = string.Empty;
            for (var i = 0; i < list.Count; i++)
            {
                listString += list[i] + ", ";
            }
            DebugTrace(listName + " (" + list.Count + ") = " + listString);
        }

        private Action<string> _debugAction;

        // For safety to prevent infinite loop
        private static int _distributionIterationCount;
    }
}
