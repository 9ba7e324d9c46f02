using System;
using System.Collections.Generic;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// Base of the game's views (dialogs, tabs, tool tips, scrollers...). Subscribe() is called
    /// from Awake; every subscription made through these helpers ends when the object is
    /// destroyed, so a view never hears payloads after it is gone.
    /// </summary>
    public class ViewModel : MonoBehaviorBase
    {
        private readonly List<KeyValuePair<Delegate, Action>> _subscriptions = new List<KeyValuePair<Delegate, Action>>();

        private static IMessenger MessageBus
        {
            get { return Singleton<IMessenger, Messenger>.Default; }
        }

        #region Unity messages

        protected override void Awake()
        {
            base.Awake();
            Subscribe();
        }

        protected override void OnDestroy()
        {
            UnsubscribeAll();
            base.OnDestroy();
        }

        #endregion

        #region Messaging

        /// <summary>
        /// Overridden to subscribe the view's handlers; called once, from Awake.
        /// </summary>
        public virtual void Subscribe()
        {
        }

        protected void Subscribe<T>(Action<T> handler)
        {
            MessageBus.Subscribe(handler);
            Track(handler);
        }

        protected void Subscribe<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive)
        {
            MessageBus.Subscribe(handler, filter, keepSubscriberReferenceAlive);
            Track(handler);
        }

        protected void Unsubscribe<T>(Action<T> handler)
        {
            MessageBus.Unsubscribe(handler);
            _subscriptions.RemoveAll(s => s.Key.Equals(handler));
        }

        protected void Publish<T>(T payload, bool suppressOnMainThread = true)
        {
            MessageBus.Publish(payload, suppressOnMainThread);
        }

        private void Track<T>(Action<T> handler)
        {
            _subscriptions.Add(new KeyValuePair<Delegate, Action>(handler, () => MessageBus.Unsubscribe(handler)));
        }

        private void UnsubscribeAll()
        {
            foreach (var subscription in _subscriptions.ToArray())
            {
                subscription.Value();
            }

            _subscriptions.Clear();
        }

        #endregion

        protected T Resolve<T>()
        {
            return IocManager.Default.Resolve<T>();
        }
    }
}
