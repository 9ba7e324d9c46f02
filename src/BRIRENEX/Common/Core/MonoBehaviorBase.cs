using UnityEngine;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// Base of the game's components. Unity calls the lifecycle messages by name, so they are
    /// declared here as protected virtual methods that subclasses override and chain through
    /// base calls. Update is not declared: components that need it declare their own.
    /// </summary>
    public class MonoBehaviorBase : MonoBehaviour
    {
        private bool _isDestroyed;

        /// <summary>
        /// True once OnDestroy has run, or once Unity reports the object destroyed.
        /// </summary>
        public bool IsDestroyed
        {
            get { return _isDestroyed || this == null; }
        }

        #region Unity messages

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
            _isDestroyed = true;
        }

        #endregion
    }
}
