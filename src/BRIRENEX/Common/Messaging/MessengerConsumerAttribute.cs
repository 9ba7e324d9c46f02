using System;
using BRIRENEX.Common.Modularity;

namespace BRIRENEX.Common.Messaging
{
    /// <summary>
    /// Registers the class under Type like [IocTypeMap], and connects it to the bus: each instance
    /// the container creates gets its Subscribe() called - through IMessengerConsumer, or through
    /// a public parameterless Subscribe() for classes that do not implement it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class MessengerConsumerAttribute : IocTypeMapAttribute
    {
        public MessengerConsumerAttribute(Type type, bool isSingleton = true, bool useFactory = false, bool isAutoSubscribe = true)
            : base(type, isSingleton, useFactory)
        {
            IsAutoSubscribe = isAutoSubscribe;
        }

        /// <summary>
        /// When false, the container registers the class but leaves Subscribe() to the code that
        /// resolves it.
        /// </summary>
        public bool IsAutoSubscribe { get; private set; }
    }
}
