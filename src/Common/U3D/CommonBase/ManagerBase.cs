using System;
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
        private readonly MessengerSubscriptions _subscriptions = new MessengerSubscriptions();

        /// <summary>
        /// The container, IocManager.Default.
        /// </summary>
        protected IocManager IocManager
        {
            get { return BRIRENEX.Common.Modularity.IocManager.Default; }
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
            _subscriptions.UnsubscribeAll();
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
