using System;
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.CommonBase
{
    /// <summary>
    /// Base of the game's managers: the message bus and the service container at hand.
    /// Subscribe() is called from Awake, so a manager may Register its services before calling
    /// base.Awake(); Unsubscribe() is called from OnDestroy and ends every subscription made
    /// through these helpers.
    /// </summary>
    public class ManagerBase : MonoBehaviorBase
    {
        private readonly List<KeyValuePair<Delegate, Action>> _subscriptions = new List<KeyValuePair<Delegate, Action>>();

        /// <summary>
        /// The container, IocManager.Default.
        /// </summary>
        protected IocManager IocManager
        {
            get { return BRIRENEX.Common.Modularity.IocManager.Default; }
        }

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
            Unsubscribe();
            base.OnDestroy();
        }

        #endregion

        #region Messaging

        /// <summary>
        /// Overridden to subscribe the manager's handlers; called once, from Awake.
        /// </summary>
        public virtual void Subscribe()
        {
        }

        /// <summary>
        /// Ends every subscription made through Subscribe&lt;T&gt;; called from OnDestroy.
        /// </summary>
        public virtual void Unsubscribe()
        {
            foreach (var subscription in _subscriptions.ToArray())
            {
                subscription.Value();
            }

            _subscriptions.Clear();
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

        #endregion

        #region Services

        protected void Register<T>(T instance)
        {
            IocManager.Register(instance);
        }

        protected T Resolve<T>()
        {
            return IocManager.Resolve<T>();
        }

        #endregion
    }
}
