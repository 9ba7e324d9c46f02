using System;

namespace BRIRENEX.Common.Modularity
{
    /// <summary>
    /// Maps Type (usually an interface) to the class that carries the attribute.
    /// IocManager.Configure finds these classes and registers them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class IocTypeMapAttribute : Attribute
    {
        /// <param name="type">The type Resolve is asked for.</param>
        /// <param name="isSingleton">True: one instance for all Resolve calls. False: a new
        /// instance for each.</param>
        /// <param name="useFactory">Kept with the map for maps that a factory builds. Every map in
        /// the game passes false, and the container builds each class through its parameterless
        /// constructor.</param>
        public IocTypeMapAttribute(Type type, bool isSingleton = true, bool useFactory = false)
        {
            Type = type;
            IsSingleton = isSingleton;
            UseFactory = useFactory;
        }

        public Type Type { get; private set; }

        public bool IsSingleton { get; private set; }

        public bool UseFactory { get; private set; }

        /// <summary>
        /// When true, Configure creates the (singleton) instance right away instead of on the
        /// first Resolve.
        /// </summary>
        public bool InstantiateOnRegistration { get; set; }
    }
}
