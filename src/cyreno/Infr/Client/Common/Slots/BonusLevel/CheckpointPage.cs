using System;
using System.Collections.Generic;

namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    /// <summary>
    /// The objects of one page of a paged bonus level, in the order they are revealed, one a
    /// pick. A win page holds countItemsForWinCheckpoint objects of one type carrying the win, one
    /// lose object less than a loss takes, and pairs of decoys of other types one short of a
    /// checkpoint, so its checkpoint is always reached. The last page holds loseObjectsCount lose
    /// objects and the decoys, so it always ends in a loss. Slots left when the types run out stay
    /// null.
    /// </summary>
    public class CheckpointPage
    {
        private static readonly Random Randomizer = new Random();

        private readonly WinObject[] _objects;
        private readonly IList<int> _freeTypes;
        private readonly IList<int> _positions;
        private int _filled;

        public CheckpointPage(int win, int loseObjectsCount, int[] objectTypes, int loseObjectType, int nodesPerPage,
            int countItemsForWinCheckpoint, bool isLast, int nearWin)
        {
            _objects = new WinObject[nodesPerPage];
            _freeTypes = new List<int>(objectTypes);
            _positions = GetShuffledPositions(nodesPerPage);

            if (isLast)
            {
                Place(loseObjectsCount, loseObjectType, 0, false);
            }
            else
            {
                Place(countItemsForWinCheckpoint, TakeRandomType(), win, false);
                Place(loseObjectsCount - 1, loseObjectType, GetNearWin(nearWin), true);
            }

            // each decoy type is shown one time less than a checkpoint takes
            while (_filled < _objects.Length && _freeTypes.Count > 0)
            {
                Place(countItemsForWinCheckpoint - 1, TakeRandomType(), GetNearWin(nearWin), true);
            }
        }

        /// <summary>
        /// The object revealed by the pick of that number within the page.
        /// </summary>
        public WinObject this[int step]
        {
            get { return _objects[step]; }
        }

        private void Place(int count, int type, int win, bool isFake)
        {
            for (var i = 0; i < count && _filled < _objects.Length; i++)
            {
                _objects[_positions[_filled++]] = new WinObject { Win = win, Type = type, IsFake = isFake };
            }
        }

        private int TakeRandomType()
        {
            var typeIndex = Randomizer.Next(_freeTypes.Count);
            var type = _freeTypes[typeIndex];
            _freeTypes.RemoveAt(typeIndex);
            return type;
        }

        /// <summary>
        /// A near-win is 1.2-1.6x the win rounded up or 0.4-0.6x rounded down. Wins under 3 always
        /// go up, since scaling them down can give 0.
        /// </summary>
        private static int GetNearWin(int win)
        {
            if (Randomizer.NextDouble() > 0.5 || win < 3)
            {
                return (int) Math.Ceiling(win*(1.2 + Randomizer.NextDouble()*0.4));
            }
            return (int) Math.Floor(win*(0.4 + Randomizer.NextDouble()*0.2));
        }

        private static IList<int> GetShuffledPositions(int count)
        {
            var positions = new List<int>();
            for (var i = 0; i < count; i++)
            {
                positions.Add(i);
            }
            for (var n = count - 1; n > 0; n--)
            {
                var k = Randomizer.Next(n + 1);
                var value = positions[k];
                positions[k] = positions[n];
                positions[n] = value;
            }
            return positions;
        }
    }
}
