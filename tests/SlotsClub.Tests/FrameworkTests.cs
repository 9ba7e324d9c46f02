using System.Collections.Generic;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The rules of the message bus and of the service container that the game's flow rests on.
    /// </summary>
    public class FrameworkTests
    {
        #region Message bus

        [Fact]
        public void PayloadPublishedAsItsBaseTypeReachesSubscribersOfItsRuntimeType()
        {
            var messenger = new Messenger();
            var received = new List<string>();
            messenger.Subscribe<OpenDialogPayload>(p => received.Add("open:" + p.Name));
            messenger.Subscribe<ErrorDialogPayload>(p => received.Add("error:" + p.Name));
            messenger.Subscribe<OtherPayload>(p => received.Add("other"));

            messenger.Publish<OpenDialogPayload>(new ErrorDialogPayload("3001"));
            messenger.Publish<GamePayload>(new ErrorDialogPayload("1007"));

            Assert.Equal(new[] { "open:3001", "error:3001", "open:1007", "error:1007" }, received);
        }

        [Fact]
        public void SubscribersAreCalledInSubscriptionOrderBeforePublishReturns()
        {
            var messenger = new Messenger();
            var received = new List<int>();
            messenger.Subscribe<ErrorDialogPayload>(p => received.Add(1));
            messenger.Subscribe<GamePayload>(p => received.Add(2));
            messenger.Subscribe<ErrorDialogPayload>(p => received.Add(3));

            messenger.Publish(new ErrorDialogPayload("x"));

            Assert.Equal(new[] { 1, 2, 3 }, received);
        }

        [Fact]
        public void UnsubscribedHandlerIsNotCalledAgain()
        {
            var messenger = new Messenger();
            var listener = new Listener();
            messenger.Subscribe<OtherPayload>(listener.OnOther);
            messenger.Publish(new OtherPayload());

            messenger.Unsubscribe<OtherPayload>(listener.OnOther);
            messenger.Publish(new OtherPayload());

            Assert.Equal(1, listener.Count);
        }

        [Fact]
        public void HandlersMayUnsubscribeDuringDelivery()
        {
            var messenger = new Messenger();
            var first = new Listener();
            var second = new Listener();
            messenger.Subscribe<OtherPayload>(p =>
            {
                messenger.Unsubscribe<OtherPayload>(second.OnOther);
                messenger.Unsubscribe<OtherPayload>(first.OnOther);
            });
            messenger.Subscribe<OtherPayload>(first.OnOther);
            messenger.Subscribe<OtherPayload>(second.OnOther);

            messenger.Publish(new OtherPayload());

            Assert.Equal(0, first.Count);
            Assert.Equal(0, second.Count);
        }

        #endregion

        #region Service container

        [Fact]
        public void ResolvingAnUnregisteredTypeGivesNull()
        {
            var container = new IocManager();

            Assert.Null(container.Resolve<IScannedService>());

            var service = new ScannedService();
            container.Register<IScannedService>(service);
            container.Unregister<IScannedService>();
            Assert.Null(container.Resolve<IScannedService>());
        }

        [Fact]
        public void ConfigureRegistersInstantiatesAndSubscribesAttributedTypes()
        {
            var container = new IocManager();
            var subscribedBefore = ScannedConsumer.SubscribeCount + ReflectionConsumer.SubscribeCount;
            var createdBefore = EagerService.CreatedCount;

            container.Configure(typeof(FrameworkTests));

            Assert.Equal(createdBefore + 1, EagerService.CreatedCount);
            Assert.Equal(subscribedBefore + 2, ScannedConsumer.SubscribeCount + ReflectionConsumer.SubscribeCount);
            Assert.IsType<ScannedService>(container.Resolve<IScannedService>());
            Assert.Same(container.Resolve<IScannedService>(), container.Resolve<IScannedService>());
            Assert.IsType<ReflectionConsumer>(container.Resolve<IReflectionConsumer>());
        }

        [Fact]
        public void ConfigureKeepsAnExplicitRegistration()
        {
            var container = new IocManager();
            var explicitService = new ScannedService();
            container.Register<IScannedService>(explicitService);

            container.Configure(typeof(FrameworkTests));

            Assert.Same(explicitService, container.Resolve<IScannedService>());
        }

        #endregion

        #region Test types

        public abstract class GamePayload
        {
        }

        public class OpenDialogPayload : GamePayload
        {
            public OpenDialogPayload(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }

        public class ErrorDialogPayload : OpenDialogPayload
        {
            public ErrorDialogPayload(string name)
                : base(name)
            {
            }
        }

        public class OtherPayload : GamePayload
        {
        }

        private class Listener
        {
            public int Count { get; private set; }

            public void OnOther(OtherPayload payload)
            {
                Count++;
            }
        }

        public interface IScannedService
        {
        }

        [IocTypeMap(typeof(IScannedService))]
        public class ScannedService : IScannedService
        {
        }

        public interface IEagerService
        {
        }

        [IocTypeMap(typeof(IEagerService), true, false, InstantiateOnRegistration = true)]
        public class EagerService : IEagerService
        {
            public static int CreatedCount;

            public EagerService()
            {
                CreatedCount++;
            }
        }

        public interface IScannedConsumer
        {
        }

        [MessengerConsumer(typeof(IScannedConsumer), InstantiateOnRegistration = true)]
        public class ScannedConsumer : IScannedConsumer, IMessengerConsumer
        {
            public static int SubscribeCount;

            public void Subscribe()
            {
                SubscribeCount++;
            }
        }

        public interface IReflectionConsumer
        {
        }

        /// <summary>
        /// Has a public Subscribe() without implementing IMessengerConsumer, like GameRouter.
        /// </summary>
        [MessengerConsumer(typeof(IReflectionConsumer), true, false, true, InstantiateOnRegistration = true)]
        public class ReflectionConsumer : IReflectionConsumer
        {
            public static int SubscribeCount;

            public void Subscribe()
            {
                SubscribeCount++;
            }
        }

        #endregion
    }
}
