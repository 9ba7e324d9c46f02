namespace BRIRENEX.Common.Messaging
{
    /// <summary>
    /// A class that makes its own subscriptions. IocManager.Configure calls Subscribe once on each
    /// instance it creates of a [MessengerConsumer] type.
    /// </summary>
    public interface IMessengerConsumer
    {
        void Subscribe();
    }
}
