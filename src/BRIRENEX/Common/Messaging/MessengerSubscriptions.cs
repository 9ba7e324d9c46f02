using System;
using System.Collections.Generic;
using BRIRENEX.Common.Core;

namespace BRIRENEX.Common.Messaging
{
    /// <summary>
    /// The subscriptions one object makes on the message bus, so that they can end together when the object goes.
    /// </summary>
    public class MessengerSubscriptions
    {
        private readonly List<KeyValuePair<Delegate, Action>> _subscriptions = new List<KeyValuePair<Delegate, Action>>();

        public static IMessenger MessageBus
        {
            get { return Singleton<IMessenger, Messenger>.Default; }
        }

        public void Subscribe<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive)
        {
            MessageBus.Subscribe(handler, filter, keepSubscriberReferenceAlive);
            _subscriptions.Add(new KeyValuePair<Delegate, Action>(handler, () => MessageBus.Unsubscribe(handler)));
        }

        public void Unsubscribe<T>(Action<T> handler)
        {
            MessageBus.Unsubscribe(handler);
            _subscriptions.RemoveAll(s => s.Key.Equals(handler));
        }

        /// <summary>
        /// Ends every subscription made through this object.
        /// </summary>
        public void UnsubscribeAll()
        {
            foreach (var subscription in _subscriptions.ToArray())
            {
                subscription.Value();
            }

            _subscriptions.Clear();
        }
    }
}
