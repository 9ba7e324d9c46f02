using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIRENEX.Common.Messaging;

namespace BRIRENEX.Common.Modularity
{
    /// <summary>
    /// The game's service container. Services are registered as instances (Register) or as
    /// classes found by Configure through [IocTypeMap] and [MessengerConsumer]; Resolve returns
    /// null for a type nobody registered.
    /// </summary>
    public class IocManager
    {
        #region Fields

        private static readonly IocManager DefaultInstance = new IocManager();

        private readonly object _locker = new object();
        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        #endregion

        public static IocManager Default
        {
            get { return DefaultInstance; }
        }

        #region Registration

        /// <summary>
        /// Registers the instance as T, replacing an earlier registration of T.
        /// </summary>
        public void Register<T>(T instance)
        {
            Register(instance, true);
        }

        /// <summary>
        /// Registers the instance as T. With isReplacingExisting false, T must not be registered
        /// yet (Unregister it first); otherwise this throws InvalidOperationException.
        /// </summary>
        public void Register<T>(T instance, bool isReplacingExisting)
        {
            lock (_locker)
            {
                if (!isReplacingExisting && _registrations.ContainsKey(typeof(T)))
                {
                    throw new InvalidOperationException(string.Format("{0} is already registered.", typeof(T)));
                }

                _registrations[typeof(T)] = Registration.ForInstance(instance);
            }
        }

        public void Unregister<T>()
        {
            lock (_locker)
            {
                _registrations.Remove(typeof(T));
            }
        }

        /// <summary>
        /// Removes T only while it still resolves to this instance, so an object that unregisters
        /// itself on destroy leaves a newer registration in place.
        /// </summary>
        public void Unregister<T>(T instance)
        {
            lock (_locker)
            {
                Registration registration;
                if (_registrations.TryGetValue(typeof(T), out registration) && ReferenceEquals(registration.Instance, instance))
                {
                    _registrations.Remove(typeof(T));
                }
            }
        }

        /// <summary>
        /// Registers every class of the given type's assembly that carries [IocTypeMap] or
        /// [MessengerConsumer], then creates those marked InstantiateOnRegistration. A type that
        /// is already registered (for example by an explicit Register before this call) keeps its
        /// registration, and its class is not instantiated.
        /// </summary>
        public void Configure(Type type)
        {
            var added = new List<Registration>();

            lock (_locker)
            {
                foreach (var mappedType in GetLoadableTypes(type.Assembly))
                {
                    var map = mappedType.GetCustomAttribute<IocTypeMapAttribute>(false);
                    if (map == null || _registrations.ContainsKey(map.Type))
                    {
                        continue;
                    }

                    var registration = Registration.ForType(mappedType, map);
                    _registrations[map.Type] = registration;
                    added.Add(registration);
                }
            }

            // All maps are in place before any class is built, so a constructor may resolve the
            // others whatever their order in the assembly.
            foreach (var registration in added.Where(r => r.Map.InstantiateOnRegistration))
            {
                GetInstance(registration);
            }
        }

        #endregion

        #region Resolution

        public T Resolve<T>()
        {
            Registration registration;
            lock (_locker)
            {
                if (!_registrations.TryGetValue(typeof(T), out registration))
                {
                    return default(T);
                }
            }

            return (T)GetInstance(registration);
        }

        private object GetInstance(Registration registration)
        {
            lock (_locker)
            {
                if (registration.Instance != null || registration.ImplementationType == null)
                {
                    return registration.Instance;
                }

                var instance = Activator.CreateInstance(registration.ImplementationType);
                if (registration.Map.IsSingleton)
                {
                    registration.Instance = instance;
                }

                var consumer = registration.Map as MessengerConsumerAttribute;
                if (consumer != null && consumer.IsAutoSubscribe)
                {
                    Subscribe(instance);
                }

                return instance;
            }
        }

        /// <summary>
        /// Calls the consumer's Subscribe(): through IMessengerConsumer when the class implements
        /// it, else through its public parameterless Subscribe() method if it has one.
        /// </summary>
        private static void Subscribe(object instance)
        {
            var consumer = instance as IMessengerConsumer;
            if (consumer != null)
            {
                consumer.Subscribe();
                return;
            }

            var subscribe = instance.GetType().GetMethod("Subscribe", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (subscribe != null && subscribe.ReturnType == typeof(void))
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), instance, subscribe))();
            }
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        #endregion

        #region Registration entry

        private sealed class Registration
        {
            private static readonly IocTypeMapAttribute InstanceMap = new IocTypeMapAttribute(typeof(object));

            public static Registration ForInstance(object instance)
            {
                return new Registration { Instance = instance, Map = InstanceMap };
            }

            public static Registration ForType(Type implementationType, IocTypeMapAttribute map)
            {
                return new Registration { ImplementationType = implementationType, Map = map };
            }

            public Type ImplementationType { get; private set; }

            public IocTypeMapAttribute Map { get; private set; }

            public object Instance { get; set; }
        }

        #endregion
    }
}
