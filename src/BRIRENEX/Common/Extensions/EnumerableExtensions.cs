using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRENEX.Common.Extensions
{
    public static class EnumerableExtensions
    {
        private static readonly Random Random = new Random();

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// A new list holding the items, so later changes to the source do not show in it.
        /// </summary>
        public static List<T> CreateList<T>(this IEnumerable<T> source)
        {
            return new List<T>(source);
        }

        public static T GetFirstOrDefault<T>(this IEnumerable<T> source)
        {
            return source.FirstOrDefault();
        }

        public static int GetMaxValue(this IEnumerable<int> source)
        {
            return source.Max();
        }

        public static float GetAverage(this IEnumerable<float> source)
        {
            return source.Average();
        }

        /// <summary>
        /// The items in a random order (Fisher-Yates over a copy); the source is left as it is.
        /// </summary>
        public static IEnumerable<T> RandomShuffle<T>(this IEnumerable<T> source)
        {
            var items = source.ToList();
            lock (Random)
            {
                for (var i = items.Count - 1; i > 0; i--)
                {
                    var j = Random.Next(i + 1);
                    var item = items[i];
                    items[i] = items[j];
                    items[j] = item;
                }
            }

            return items;
        }
    }
}
