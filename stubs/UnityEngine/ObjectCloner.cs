// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate: copies a GameObject with its children and components. Every field of a component is copied
    /// (public and private); references to objects inside the copied hierarchy are pointed at their copies, arrays and
    /// lists get their own copy, [Serializable] plain classes are copied member by member, and other collections and
    /// delegates keep what the new component's constructor gave it, as Unity keeps unserialized state fresh.
    /// </summary>
    internal static class ObjectCloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || !original.IsAlive)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                // An asset with a copy constructor (Material) copies itself; others are copied field by field.
                ConstructorInfo copyConstructor = original.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { original.GetType() }, null);
                Object copy;
                if (copyConstructor != null)
                {
                    copy = (Object)copyConstructor.Invoke(new object[] { original });
                }
                else
                {
                    copy = original.ShallowCopy();
                    copy.RenewIdentity();
                }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.m_GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject result = null;
            PlayerLoop.RunDeferred(() =>
            {
                result = CopyHierarchy(source, map);
                CopyFields(map);
                Transform t = result.m_Transform;
                t.m_LocalPosition = position ?? source.m_Transform.position;
                t.m_LocalRotation = rotation ?? source.m_Transform.rotation;
                t.m_LocalScale = source.m_Transform.m_LocalScale;
                result.name = source.name + "(Clone)";
                PlayerLoop.RefreshHierarchy(result);
            });
            return go != null ? (Object)result : map[component];
        }

        /// <summary>New objects and components mirroring the source, with no message sent yet.</summary>
        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.m_Transform is RectTransform);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.m_Transform] = copy.m_Transform;
            copy.m_Transform.m_LocalPosition = source.m_Transform.m_LocalPosition;
            copy.m_Transform.m_LocalRotation = source.m_Transform.m_LocalRotation;
            copy.m_Transform.m_LocalScale = source.m_Transform.m_LocalScale;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                Component newComponent = (Component)Activator.CreateInstance(component.GetType(), true);
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)newComponent).m_Enabled = behaviour.m_Enabled;
                }
                copy.Attach(newComponent);
                map[component] = newComponent;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject childCopy = CopyHierarchy(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        private static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyObjectFields(pair.Key, pair.Value, map);
                }
            }
        }

        private static void CopyObjectFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in FieldsOf(source.GetType()))
            {
                object value = field.GetValue(source);
                object fresh = field.GetValue(target);
                field.SetValue(target, CopyValue(value, fresh, map, 0));
            }
        }

        private static object CopyValue(object value, object fresh, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), null, map, depth + 1), i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, null, map, depth + 1));
                }
                return copy;
            }
            if (value is Delegate || value is IEnumerable)
            {
                return fresh ?? (value is Delegate ? null : value);
            }
            if (!type.IsValueType && Attribute.IsDefined(type, typeof(SerializableAttribute)) && depth < 8 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyObjectFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>The fields a component's class and its bases declare, without the engine's own bookkeeping.</summary>
        private static List<FieldInfo> FieldsOf(Type type)
        {
            lock (s_Fields)
            {
                List<FieldInfo> fields;
                if (s_Fields.TryGetValue(type, out fields))
                {
                    return fields;
                }
                fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    {
                        continue;
                    }
                    foreach (FieldInfo field in t.GetFields(FieldFlags))
                    {
                        if (!field.IsInitOnly && !field.IsLiteral)
                        {
                            fields.Add(field);
                        }
                    }
                }
                s_Fields[type] = fields;
                return fields;
            }
        }
    }
}
