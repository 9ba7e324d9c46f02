/*
 * Holds integer results grouped by group id in a dictionary and hands them out. A distribution
 * builder adds results to groups or grows existing ones, and GetNextRandomResult later draws them
 * one by one at random. Each drawn result is removed, so none is drawn twice. The counting and
 * lookup methods read the same dictionary.
 */
using System.Collections.Generic;


namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class DistributionResult
    {
        private readonly IDictionary<int, IList<int>> _resultsByGroup;

        public DistributionResult(DistributionGroups groups)
        {
            // One empty list per group, keyed 0 to Count-1, so the keys match group positions.
            _resultsByGroup = new Dictionary<int, IList<int>>();
            for (int i = 0; i < groups.Groups.Count; i++)
            {
                _resultsByGroup.Add(i, new List<int>());
            }
        }

        /// <summary>
        /// Throws if the group key or the result index is missing.
        /// </summary>
        public int this[int groupId, int resultId]
        {
            get { return _resultsByGroup[groupId][resultId]; }
        }

        public int GetResultsCount()
        {
            var count = 0;
            foreach (var groupPair in _resultsByGroup)
            {
                foreach (var result in groupPair.Value)
                {
                    count++;
                }
            }
            return count;
        }

        public bool IsAnyResultContained()
        {
            if (_resultsByGroup.Count <= 0)
            {
                return false;
            }
            var isAnyResult = false;
            foreach (var value in _resultsByGroup.Values)
            {
                if (value.Count > 0)
                {
                    isAnyResult = true;
                    break;
                }
            }
            return isAnyResult;
        }

        /// <summary>
        /// Returns -1 once all results are drawn. A random group key is picked; an empty group is
        /// removed and the draw retried. A group that becomes empty after the draw is removed too,
        /// so the dictionary shrinks as results are used.
        /// </summary>
        public int GetNextRandomResult()
        {
            if (!IsAnyResultContained())
            {
                return -1;
            }
            var rnd = new System.Random();
            var groupsKeyList = new List<int>();
            foreach (var pair in _resultsByGroup)
            {
                groupsKeyList.Add(pair.Key);
            }
            var groupId = groupsKeyList[rnd.Next(0, groupsKeyList.Count)];
            var results = _resultsByGroup[groupId];
            if (results.Count <= 0)
            {
                _resultsByGroup.Remove(groupId);
                return GetNextRandomResult();
            }
            var resultIndexInGroup = rnd.Next(0, results.Count);
            var result = results[resultIndexInGroup];
            results.RemoveAt(resultIndexInGroup);
            if (results.Count <= 0)
            {
                _resultsByGroup.Remove(groupId);
            }
            return result;
        }

        public int GetResultsCountInGroup(int groupId)
        {
            if (!_resultsByGroup.ContainsKey(groupId))
            {
                return 0;
            }
            return _resultsByGroup[groupId].Count;
        }

        /// <summary>
        /// Returns groupId itself when such a key exists and 0 otherwise, so a result of 0 does not
        /// tell a missing group from group 0.
        /// </summary>
        public int GetGroupIndexByGroupId(int groupId)
        {
            foreach (var key in _resultsByGroup.Keys)
            {
                if (key == groupId)
                    return groupId;
            }
            return 0;
        }

        /// <summary>
        /// Creates the group on first use, so ids beyond the constructor's range are accepted.
        /// </summary>
        public void AddResultToGroup(int groupId, int result)
        {
            if (!_resultsByGroup.ContainsKey(groupId))
            {
                _resultsByGroup.Add(groupId, new List<int>());
            }
            _resultsByGroup[groupId].Add(result);
        }

        /// <summary>
        /// Appends amount only when the group is empty and elementIndex is 0. Otherwise it adds to
        /// an existing element, and an unknown group or index throws.
        /// </summary>
        public void AddResultToResultWithinGroup(int groupIndex, int elementIndex, int amount)
        {
            var currentGroup = _resultsByGroup[groupIndex];
            if (currentGroup.Count <= 0 && elementIndex == 0)
            {
                currentGroup.Add(amount);
            }
            else
            {
                currentGroup[elementIndex] += amount;
            }
        }
    }
}
