using System;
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
        private readonly MessengerSubscriptions _subscriptions = new MessengerSubscriptions();

        #region Unity messages

        protected override void Awake()
        {
            base.Awake();
            Subscribe();
        }

        protected override void OnDestroy()
        {
            _subscriptions.UnsubscribeAll();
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
            _subscriptions.Subscribe(handler, null, true);
        }

        protected void Subscribe<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive)
        {
            _subscriptions.Subscribe(handler, filter, keepSubscriberReferenceAlive);
        }

        protected void Unsubscribe<T>(Action<T> handler)
        {
            _subscriptions.Unsubscribe(handler);
        }

        protected void Publish<T>(T payload, bool suppressOnMainThread = true)
        {
            MessengerSubscriptions.MessageBus.Publish(payload, suppressOnMainThread);
        }

        #endregion

        protected T Resolve<T>()
        {
            return IocManager.Default.Resolve<T>();
        }
    }
}
