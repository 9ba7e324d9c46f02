using System;
using System.Threading;

namespace BRIRENEX.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Lazy creation under a lock: while field is empty, factory runs once (inside a lock on
        /// locker) and its result is stored in field. A destroyed Unity object counts as empty,
        /// because Unity's objects equal null once destroyed.
        /// </summary>
        public static T InitWithLock<T>(this object locker, ref T field, Func<T> factory) where T : class
        {
            if (IsEmpty(Volatile.Read(ref field)))
            {
                lock (locker)
                {
                    if (IsEmpty(field))
                    {
                        Volatile.Write(ref field, factory());
                    }
                }
            }

            return field;
        }

        private static bool IsEmpty<T>(T value) where T : class
        {
            return value == null || value.Equals(null);
        }
    }
}
