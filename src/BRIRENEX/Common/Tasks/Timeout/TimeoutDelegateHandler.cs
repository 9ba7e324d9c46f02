using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace BRIRENEX.Common.Tasks.Timeout
{
    /// <summary>
    /// Runs the TimeoutDelegatePayloads published on the messenger: each gets a
    /// TimeoutDelegateTask on a holder object that lives across scenes.
    /// </summary>
    [MessengerConsumer(typeof(TimeoutDelegateHandler), InstantiateOnRegistration = true)]
    public class TimeoutDelegateHandler : IMessengerConsumer
    {
        private const string HolderName = "TimeoutDelegatesHolder";

        private GameObject _holder;

        public void Subscribe()
        {
            var messenger = Singleton<IMessenger, Messenger>.Default;
            messenger.Subscribe<TimeoutDelegatePayload>(OnTimeoutDelegatePayload);
            messenger.Subscribe<TimeoutDelegateCancelPayload>(OnTimeoutDelegateCancelPayload);
        }

        private void OnTimeoutDelegatePayload(TimeoutDelegatePayload timeoutPayload)
        {
            if (_holder == null)
            {
                _holder = new GameObject(HolderName);
                Object.DontDestroyOnLoad(_holder);
            }

            _holder.AddComponent<TimeoutDelegateTask>().Initialize(timeoutPayload);
        }

        private void OnTimeoutDelegateCancelPayload(TimeoutDelegateCancelPayload cancelPayload)
        {
            cancelPayload.TimeoutPayload.Dispose();
        }
    }
}
