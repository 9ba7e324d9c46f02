/*
 * Exposes reflection queries on a Type through the ITypeWrapper interface. The two GetTypeWrapper
 * extensions wrap either an object's runtime type or a given Type in a new TypeWrapper. Each
 * TypeWrapper member forwards directly to the matching System.Type call, so callers can depend on
 * ITypeWrapper rather than Type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace cyreno.Unity.Infrastructure.Extensions
{
    public static class TypeExtensions
    {
        public static ITypeWrapper GetTypeWrapper(this object obj)
        {
            // Uses the runtime type, so a base-typed variable holding a subclass yields a wrapper
            // of the subclass. Calling this on a null reference throws NullReferenceException from
            // GetType.
            var objType = obj.GetType();
            var typeWrapper = GetTypeWrapper(objType);

            return typeWrapper;
        }

        public static ITypeWrapper GetTypeWrapper(this Type type)
        {
            // A new wrapper is made on every call and nothing is cached, so two wrappers of the
            // same type are separate objects.
            var typeWrapper = new TypeWrapper(type);

            return typeWrapper;
        }
    }

    class TypeWrapper : ITypeWrapper
    {
        readonly Type _type;
        public TypeWrapper(Type type)
        {
            _type = type;
        }

        public bool IsEnum
        {
            get
            {
                return _type.IsEnum;
            }
        }

        public bool IsArray
        {
            get
            {
                return _type.IsArray;
            }
        }

        public bool IsClass
        {
            get
            {
                return _type.IsClass;
            }
        }

        public bool IsAssignableFrom(Type type)
        {
            return _type.IsAssignableFrom(type);
        }

        public IEnumerable<PropertyInfo> GetProperties()
        {
            // Type.GetProperties() without binding flags returns only public properties, and
            // GetFields below likewise returns only public fields.
            return _type.GetProperties();
        }

        public IEnumerable<FieldInfo> GetFields()
        {
            return _type.GetFields();
        }

        public Type GetInterface(String name, Boolean ignoreCase)
        {
            return _type.GetInterface(name, ignoreCase);
        }

        public MethodInfo GetMethod(String name, Type[] types)
        {
            return _type.GetMethod(name, types);
        }

        public EventInfo GetEvent(String name)
        {
            return _type.GetEvent(name);
        }
    }
}
