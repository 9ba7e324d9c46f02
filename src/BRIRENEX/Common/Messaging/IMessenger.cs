using System;

namespace BRIRENEX.Common.Messaging
{
    /// <summary>
    /// The game's message bus. A payload published as T reaches every handler subscribed for the
    /// payload's own type or for any type it derives from, at once and in the order the handlers
    /// were subscribed.
    /// </summary>
    public interface IMessenger
    {
        /// <summary>
        /// Subscribes a handler for payloads of type T (and of types derived from T). Subscribing
        /// the same handler for the same T again changes nothing.
        /// </summary>
        void Subscribe<T>(Action<T> handler);

        /// <summary>
        /// Subscribes a handler that is called only for payloads the filter accepts (a null filter
        /// accepts all). With keepSubscriberReferenceAlive false the bus holds the handler's
        /// object weakly, so the subscription ends when that object is collected.
        /// </summary>
        void Subscribe<T>(Action<T> handler, Predicate<T> filter, bool keepSubscriberReferenceAlive);

        void Unsubscribe<T>(Action<T> handler);

        /// <summary>
        /// Delivers the payload before returning; a throw from a handler reaches the caller.
        /// suppressOnMainThread is false where a caller asks for delivery on the main thread
        /// (network replies); every publisher here already runs on the main loop, so delivery is
        /// immediate in both cases.
        /// </summary>
        void Publish<T>(T payload, bool suppressOnMainThread = true);
    }
}
