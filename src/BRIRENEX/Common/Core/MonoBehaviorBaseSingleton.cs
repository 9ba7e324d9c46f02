namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// A component of which a scene holds one. The instance is taken in Awake; before that, the
    /// first active one in the loaded scenes is looked up.
    /// </summary>
    public class MonoBehaviorBaseSingleton<TInterface, TImpl> : MonoBehaviorBase
        where TImpl : MonoBehaviorBaseSingleton<TInterface, TImpl>, TInterface
    {
        private static TImpl _instance;

        public static TInterface Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<TImpl>();
                }

                return _instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _instance = (TImpl)this;
        }

        protected override void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }

            base.OnDestroy();
        }
    }
}
