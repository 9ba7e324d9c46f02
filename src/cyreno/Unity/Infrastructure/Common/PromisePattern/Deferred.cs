using System;
using System.Collections.Generic;

namespace cyreno.Unity.Infrastructure.Common.PromisePattern
{
    /// <summary>
    /// A value that arrives later. Callbacks given to Then before the value arrives run when it is
    /// resolved, in the order they were given; callbacks given afterwards run at once.
    /// </summary>
    public class Deferred<T>
    {
        private readonly List<Action<T>> _callbacks = new List<Action<T>>();
        private T _value;

        public DeferredState State { get; private set; }

        public Deferred<T> Then(Action<T> callback)
        {
            if (State == DeferredState.Resolved)
            {
                callback(_value);
            }
            else
            {
                _callbacks.Add(callback);
            }

            return this;
        }

        /// <summary>
        /// Only the first call counts; a deferred is resolved once.
        /// </summary>
        public void Resolve(T value)
        {
            if (State != DeferredState.Pending)
            {
                return;
            }

            _value = value;
            State = DeferredState.Resolved;

            var callbacks = _callbacks.ToArray();
            _callbacks.Clear();
            foreach (var callback in callbacks)
            {
                callback(value);
            }
        }
    }
}
