using System;
using System.Collections.Generic;
using System.Reflection;

namespace cyreno.Unity.Infrastructure.Extensions
{
    /// <summary>
    /// The reflection calls that the JSON mapper makes on a type, behind one interface, so that
    /// platforms with a reduced reflection API can supply their own wrapper.
    /// </summary>
    public interface ITypeWrapper
    {
        bool IsEnum { get; }

        bool IsArray { get; }

        bool IsClass { get; }

        bool IsAssignableFrom(Type type);

        IEnumerable<PropertyInfo> GetProperties();

        IEnumerable<FieldInfo> GetFields();

        Type GetInterface(String name, Boolean ignoreCase);

        MethodInfo GetMethod(String name, Type[] types);

        EventInfo GetEvent(String name);
    }
}
