/*
 * Starts and cancels timeouts in response to TimeoutRequest messages, using the same message for
 * both. A request whose TimeoutId matches a tracked execution cancels it and removes it from the
 * list. Otherwise a new TimeoutExecution component is added to a shared container object that
 * persists across scene loads, and the component is tracked in the list. The list is the only
 * record of pending timeouts.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Base;
using cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests;
using cyreno.SlotsClub.Common.U3D.Timeouts;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers
{
    [MessengerConsumer(typeof(ITimeoutHandler), InstantiateOnRegistration = true)]
    public class TimeoutResponseHandler : BaseResponseHandler, ITimeoutHandler
    {
        #region Private Members

        /// <summary>
        /// Declared as IList but created as a List, and the cast in OnTimeoutRequest depends on
        /// that.
        /// </summary>
        private readonly IList<TimeoutExecution> _timeoutExecutions = new List<TimeoutExecution>();
        private GameObject _timeoutsContainer;
        #endregion

        #region Public Methods

        public override void Subscribe()
        {
            base.Subscribe();

            Singleton<IMessenger, Messenger>.Default.Subscribe<TimeoutRequest>(OnTimeoutRequest);
        }

        #endregion

        #region Private Methods

        void OnTimeoutRequest(TimeoutRequest timeoutRequest)
        {
            // The RemoveAll below uses Unity's null comparison, so it also drops components that
            // were destroyed. A later request for such an id then starts a new timeout instead of
            // cancelling.
            bool requestWasFound = false;
            ((List<TimeoutExecution>)_timeoutExecutions).RemoveAll(item => item == null);

            foreach (var timeoutExecution in _timeoutExecutions)
            {
                if (timeoutExecution != null && timeoutExecution.TimeoutId == timeoutRequest.TimeoutId)
                {
                    timeoutExecution.CancelTimeout();
                    // The break right after this matters, because continuing the foreach after
                    // Remove would throw once the list has changed.
                    _timeoutExecutions.Remove(timeoutExecution);
                    requestWasFound = true;
                    break;
                }
            }

            if (!requestWasFound)
            {
                RegisterTimeoutRequest(timeoutRequest);
            }
        }

        private void RegisterTimeoutRequest(TimeoutRequest timeoutRequest)
        {
            // Created on first registration. Unity's null check also recreates the container if it
            // was destroyed.
            if (_timeoutsContainer == null)
            {
                _timeoutsContainer = new GameObject("TimeoutsContainer");
                Object.DontDestroyOnLoad(_timeoutsContainer);
            }

            // Each timeout is its own component on the container, so several can run at once, each
            // initialized with its own request.
            TimeoutExecution timeoutExecution = _timeoutsContainer.AddComponent<TimeoutExecution>();
            timeoutExecution.Initialize(timeoutRequest);
            _timeoutExecutions.Add(timeoutExecution);
        }
        #endregion
    }
}
