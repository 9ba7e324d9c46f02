namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// One shared TImpl for the whole process, handed out as TInterface. The class may also be the
    /// base of TImpl itself (class Messenger : Singleton&lt;IMessenger, Messenger&gt;), so that
    /// TImpl.Default and Singleton&lt;TInterface, TImpl&gt;.Default are the same instance.
    /// </summary>
    public class Singleton<TInterface, TImpl> where TImpl : TInterface, new()
    {
        private static readonly object Locker = new object();
        private static TInterface _default;
        private static bool _isCreated;

        public static TInterface Default
        {
            get
            {
                if (!_isCreated)
                {
                    lock (Locker)
                    {
                        if (!_isCreated)
                        {
                            _default = new TImpl();
                            _isCreated = true;
                        }
                    }
                }

                return _default;
            }
        }
    }
}
