namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// One shared instance of T for the whole process, made with T's parameterless constructor
    /// the first time Default is read.
    /// </summary>
    public static class Singleton<T> where T : class, new()
    {
        private static readonly object Locker = new object();
        private static T _default;

        public static T Default
        {
            get
            {
                if (_default == null)
                {
                    lock (Locker)
                    {
                        if (_default == null)
                        {
                            _default = new T();
                        }
                    }
                }

                return _default;
            }
        }
    }
}
