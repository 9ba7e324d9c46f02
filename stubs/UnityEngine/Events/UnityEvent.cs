// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.Events
{
    /// <summary>
    /// An event with listeners added in code. Like Unity's runtime listeners, they are not copied by Instantiate.
    /// </summary>
    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners -= call;
        }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke()
        {
            UnityAction listeners = _listeners;
            if (listeners != null)
            {
                listeners();
            }
        }
    }
}
