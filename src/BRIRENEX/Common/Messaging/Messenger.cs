using System;
using System.Collections.Generic;
using System.Reflection;
using BRIRENEX.Common.Core;

namespace BRIRENEX.Common.Messaging
{
    /// <summary>
    /// The single message bus. Messenger.Default is the inherited
    /// Singleton&lt;IMessenger, Messenger&gt;.Default, so both names reach the same instance.
    /// </summary>
    /// <remarks>
    /// Delivery goes by the payload's runtime type: a payload published as BaseOpenDialogPayload
    /// or BaseInGamePayload still reaches the handlers of its own class and of each class it
    /// derives from. Handlers run in subscription order over a copy of the list, so a handler may
    /// subscribe or unsubscribe others while a payload is delivered; one unsubscribed that way
    /// before its turn is not called. Handlers of a destroyed Unity object are dropped.
    /// </remarks>
    public class Messenger : Singleton<IMessenger, Messenger>, IMessenger
    {
        private readonly object _locker = new object();
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        #region IMessenger

        public void Subscribe<T>(Action<T> handler)
        {
            Subscribe(handler, null, true);
        }

        public void Subscribe<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            lock (_locker)
            {
                if (FindIndex(typeof(T), handler) >= 0)
                {
                    return;
                }

                _subscriptions.Add(Subscription.Create(handler, filter, keepSubscriberReferenceAlive));
            }
        }

        public void Unsubscribe<T>(Action<T> handler)
        {
            if (handler == null)
            {
                return;
            }

            lock (_locker)
            {
                int index;
                while ((index = FindIndex(typeof(T), handler)) >= 0)
                {
                    Remove(_subscriptions[index]);
                }
            }
        }

        public void Publish<T>(T payload, bool suppressOnMainThread = true)
        {
            var payloadType = ReferenceEquals(payload, null) ? typeof(T) : payload.GetType();

            List<Subscription> receivers;
            lock (_locker)
            {
                receivers = _subscriptions.FindAll(s => s.PayloadType.IsAssignableFrom(payloadType));
            }

            foreach (var subscription in receivers)
            {
                if (!subscription.IsSubscribed)
                {
                    continue;
                }

                if (!subscription.Deliver(payload))
                {
                    lock (_locker)
                    {
                        Remove(subscription);
                    }
                }
            }
        }

        #endregion

        #region Private methods

        private int FindIndex(Type payloadType, Delegate handler)
        {
            return _subscriptions.FindIndex(s => s.PayloadType == payloadType && s.IsFor(handler));
        }

        private void Remove(Subscription subscription)
        {
            subscription.IsSubscribed = false;
            _subscriptions.Remove(subscription);
        }

        #endregion

        #region Subscription

        /// <summary>
        /// One handler for one payload type. A weakly held handler keeps its object in a
        /// WeakReference and rebuilds the delegate for each delivery.
        /// </summary>
        private sealed class Subscription
        {
            private readonly Delegate _handler;
            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _method;
            private readonly Type _handlerType;
            private readonly Func<object, bool> _filter;
            private readonly Action<Delegate, object> _invoke;

            private Subscription(Type payloadType, Delegate handler, bool keepSubscriberReferenceAlive, Func<object, bool> filter, Action<Delegate, object> invoke)
            {
                PayloadType = payloadType;
                IsSubscribed = true;
                _method = handler.Method;
                _handlerType = handler.GetType();
                _filter = filter;
                _invoke = invoke;

                // A static method has no object to hold weakly.
                if (keepSubscriberReferenceAlive || handler.Target == null)
                {
                    _handler = handler;
                }
                else
                {
                    _weakTarget = new WeakReference(handler.Target);
                }
            }

            public static Subscription Create<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive)
            {
                Func<object, bool> acceptFilter = null;
                if (filter != null)
                {
                    acceptFilter = payload => filter((T)payload);
                }

                return new Subscription(typeof(T), handler, keepSubscriberReferenceAlive, acceptFilter,
                    (subscriber, payload) => ((Action<T>)subscriber)((T)payload));
            }

            public Type PayloadType { get; private set; }

            public bool IsSubscribed { get; set; }

            private object Target
            {
                get { return _handler != null ? _handler.Target : _weakTarget.Target; }
            }

            public bool IsFor(Delegate handler)
            {
                return _method == handler.Method && ReferenceEquals(Target, handler.Target);
            }

            /// <summary>
            /// Calls the handler unless the filter refuses the payload. Returns false, without
            /// calling anything, when the handler's object has been collected or destroyed.
            /// </summary>
            public bool Deliver(object payload)
            {
                var handler = _handler;
                if (handler == null)
                {
                    var target = _weakTarget.Target;
                    if (target == null)
                    {
                        return false;
                    }

                    handler = Delegate.CreateDelegate(_handlerType, target, _method);
                }

                var unityObject = handler.Target as UnityEngine.Object;
                if (!ReferenceEquals(unityObject, null) && unityObject == null)
                {
                    return false;
                }

                if (_filter == null || _filter(payload))
                {
                    _invoke(handler, payload);
                }

                return true;
            }
        }

        #endregion
    }
}
