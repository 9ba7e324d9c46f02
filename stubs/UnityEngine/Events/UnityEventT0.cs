// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.Events
{
    /// <summary>
    /// An event with one argument, to derive from (as ButtonTrigger's events do). Like Unity's runtime listeners,
    /// the listeners are not copied by Instantiate.
    /// </summary>
    public abstract class UnityEvent<T0>
    {
        private UnityAction<T0> _listeners;

        public void AddListener(UnityAction<T0> call)
        {
            _listeners += call;
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners -= call;
        }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            UnityAction<T0> listeners = _listeners;
            if (listeners != null)
            {
                listeners(arg0);
            }
        }
    }
}
