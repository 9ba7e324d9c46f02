// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// Makes the objects of a table the way Unity loads a scene or prefab file: every object and
    /// component first, with the hierarchy held inactive, then the serialized values (so references
    /// reach any object of the table), then the objects written inactive. The caller activates the
    /// roots, which runs Awake and OnEnable in the order the rows are written.
    /// </summary>
    public sealed class TableBuilder
    {
        private readonly Table _table;
        private readonly TypeResolver _types;
        private readonly Func<string, GameObject> _prefabs;
        private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        private readonly List<GameObject> _roots = new List<GameObject>();

        public TableBuilder(Table table, TypeResolver types, Func<string, GameObject> prefabs)
        {
            _table = table;
            _types = types;
            _prefabs = prefabs;
        }

        /// <summary>
        /// The root objects, inactive; each remembers in <paramref name="activeRoots"/> whether its
        /// row wants it active.
        /// </summary>
        public List<GameObject> Build(out List<bool> activeRoots)
        {
            activeRoots = new List<bool>();
            var components = new List<KeyValuePair<ComponentRow, Component>>();

            foreach (ObjectRow row in _table.Objects)
            {
                GameObject gameObject = CreateObject(row);

                if (row.ParentPath == null)
                {
                    activeRoots.Add(row.Active);
                }

                foreach (ComponentRow componentRow in row.Components)
                {
                    Component component = AddComponent(gameObject, componentRow);

                    if (component != null)
                    {
                        components.Add(new KeyValuePair<ComponentRow, Component>(componentRow, component));
                    }
                }
            }

            foreach (KeyValuePair<ComponentRow, Component> pair in components)
            {
                AddClips(pair.Key, pair.Value);
            }

            foreach (KeyValuePair<ComponentRow, Component> pair in components)
            {
                foreach (FieldRow field in pair.Key.Fields)
                {
                    try
                    {
                        SetField(pair.Value, field);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(string.Format("[player] {0}:{1}: setting {2} failed: {3}", _table.Source, field.Line, field.Name, e.InnerException ?? e));
                    }
                }
            }

            foreach (ObjectRow row in _table.Objects)
            {
                if (!row.Active && row.ParentPath != null)
                {
                    _objects[row.Path].SetActive(false);
                }
            }

            return _roots;
        }

        /// <summary>
        /// The object of a path in the table just built.
        /// </summary>
        public GameObject Find(string path)
        {
            GameObject found;
            return _objects.TryGetValue(path, out found) ? found : null;
        }

        #region Objects and components

        private GameObject CreateObject(ObjectRow row)
        {
            if (_objects.ContainsKey(row.Path))
            {
                throw Error(row.Line, "the object " + row.Path + " is written twice");
            }

            // A UI element's row lists RectTransform; the object is made with one, as Unity does.
            var gameObject = row.Components.Exists(c => c.TypeName == typeof(RectTransform).FullName)
                ? new GameObject(row.Name, typeof(RectTransform))
                : new GameObject(row.Name);

            if (row.ParentPath == null)
            {
                // Held inactive until the whole table is made, as Unity awakes a loaded scene only
                // after every object is deserialized.
                gameObject.SetActive(false);
                _roots.Add(gameObject);
            }
            else
            {
                GameObject parent;

                if (!_objects.TryGetValue(row.ParentPath, out parent))
                {
                    throw Error(row.Line, "the parent " + row.ParentPath + " is not written above " + row.Path);
                }

                gameObject.transform.SetParent(parent.transform, false);
            }

            if (row.Tag != null)
            {
                gameObject.tag = row.Tag;
            }

            if (row.Layer != null)
            {
                int layer;
                gameObject.layer = int.TryParse(row.Layer, out layer) ? layer : LayerMask.NameToLayer(row.Layer);
            }

            if (row.Position != null)
            {
                gameObject.transform.localPosition = (Vector3) Convert(ValueNode.Parse(row.Position), typeof(Vector3), row.Line);
            }

            if (row.Rotation != null)
            {
                gameObject.transform.localEulerAngles = (Vector3) Convert(ValueNode.Parse(row.Rotation), typeof(Vector3), row.Line);
            }

            if (row.Scale != null)
            {
                gameObject.transform.localScale = (Vector3) Convert(ValueNode.Parse(row.Scale), typeof(Vector3), row.Line);
            }

            _objects.Add(row.Path, gameObject);
            return gameObject;
        }

        private Component AddComponent(GameObject gameObject, ComponentRow row)
        {
            Type type = _types.Find(row.TypeName);

            if (type == null)
            {
                Warn(row.Line, "the component type " + row.TypeName + " is not in the build; row skipped");
                return null;
            }

            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Warn(row.Line, row.TypeName + " is not a component that can be added; row skipped");
                return null;
            }

            if (typeof(Transform).IsAssignableFrom(type))
            {
                return gameObject.transform;
            }

            // A component that an earlier row's [RequireComponent] already added is taken as it is.
            Component existing = gameObject.GetComponent(type);

            if (existing != null && existing.GetType() == type && !_added.Contains(existing))
            {
                _added.Add(existing);
                return existing;
            }

            Component component = gameObject.AddComponent(type);
            _added.Add(component);
            return component;
        }

        private readonly HashSet<Component> _added = new HashSet<Component>();

        private void AddClips(ComponentRow row, Component component)
        {
            var animation = component as Animation;
            var animator = component as Animator;

            foreach (ClipRow clipRow in row.Clips)
            {
                List<AnimationEvent> events = clipRow.Events.Select(MakeEvent).ToList();

                if (animator != null)
                {
                    var state = new AnimatorState
                    {
                        name = clipRow.Name,
                        length = clipRow.Length,
                        loop = string.Equals(clipRow.WrapMode, "Loop", StringComparison.OrdinalIgnoreCase),
                        next = clipRow.Next,
                        triggers = new List<string>(clipRow.Triggers),
                        events = events
                    };
                    animator.states.Add(state);
                    continue;
                }

                if (animation == null)
                {
                    Warn(clipRow.Line, "a clip needs an Animation or Animator above it; " + clipRow.Name + " skipped");
                    continue;
                }

                var clip = new AnimationClip();
                clip.name = clipRow.Name;
                clip.length = clipRow.Length;

                if (clipRow.WrapMode != null)
                {
                    clip.wrapMode = (WrapMode) Enum.Parse(typeof(WrapMode), clipRow.WrapMode, true);
                }

                foreach (AnimationEvent animationEvent in events)
                {
                    clip.AddEvent(animationEvent);
                }

                animation.AddClip(clip, clip.name);
                _clips[clip.name] = clip;
            }
        }

        private static AnimationEvent MakeEvent(ClipEventRow eventRow)
        {
            var animationEvent = new AnimationEvent();
            animationEvent.time = eventRow.Time;
            animationEvent.functionName = eventRow.Function;

            if (eventRow.Argument != null)
            {
                int intValue;
                float floatValue;

                if (int.TryParse(eventRow.Argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                {
                    animationEvent.intParameter = intValue;
                }

                if (float.TryParse(eventRow.Argument, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                {
                    animationEvent.floatParameter = floatValue;
                }

                animationEvent.stringParameter = eventRow.Argument;
            }

            return animationEvent;
        }

        #endregion

        #region Values

        private void SetField(Component component, FieldRow row)
        {
            Type type = component.GetType();
            FieldInfo field = FindField(type, row.Name);
            PropertyInfo property = field == null ? FindProperty(type, row.Name) : null;

            if (field == null && property == null)
            {
                Warn(row.Line, type.FullName + " has no field " + row.Name + "; value skipped");
                return;
            }

            Type valueType = field != null ? field.FieldType : property.PropertyType;
            ValueNode node;

            try
            {
                node = ValueNode.Parse(row.Value);
            }
            catch (FormatException e)
            {
                throw Error(row.Line, e.Message);
            }

            if (IsUnityEvent(valueType))
            {
                object unityEvent = field != null ? field.GetValue(component) : property.GetValue(component);

                if (unityEvent == null)
                {
                    unityEvent = Activator.CreateInstance(valueType);
                }

                SetMember(component, field, property, unityEvent);
                AddCalls(component, row.Name, unityEvent, node, row.Line);
                return;
            }

            object value = Convert(node, valueType, row.Line, component.gameObject);
            SetMember(component, field, property, value);
        }

        /// <summary>
        /// UnityEngine.Events.UnityEvent or UnityEvent&lt;T&gt;, or a class derived from one.
        /// </summary>
        private static bool IsUnityEvent(Type type)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                if (current.Namespace == "UnityEngine.Events" && current.Name.StartsWith("UnityEvent", StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        private static void SetMember(object target, FieldInfo field, PropertyInfo property, object value)
        {
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        internal static FieldInfo FindField(Type type, string name)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                FieldInfo field = current.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (field != null)
                {
                    return field;
                }
            }

            return null;
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo property = current.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (property != null && property.CanWrite)
                {
                    return property;
                }
            }

            return null;
        }

        private object Convert(ValueNode node, Type type, int line, GameObject owner = null)
        {
            if (node.Kind == ValueNode.NodeKind.Null)
            {
                return null;
            }

            if (type.IsArray)
            {
                return ConvertList(node, type.GetElementType(), line, owner, true);
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return ConvertList(node, type.GetGenericArguments()[0], line, owner, false);
            }

            if (node.Kind == ValueNode.NodeKind.Reference)
            {
                return ConvertReference(node.Text, type, line);
            }

            if (node.Kind == ValueNode.NodeKind.Prefab)
            {
                GameObject prefab = _prefabs(node.Text);

                if (prefab == null)
                {
                    Warn(line, "no prefab table " + node.Text);
                    return null;
                }

                return type == typeof(GameObject) || type == typeof(Object) ? (object) prefab : prefab.GetComponent(type);
            }

            if (node.Kind == ValueNode.NodeKind.Tuple)
            {
                return ConvertTuple(node, type, line);
            }

            if (node.Kind == ValueNode.NodeKind.Struct)
            {
                object instance = Activator.CreateInstance(type, true);

                foreach (KeyValuePair<string, ValueNode> member in node.Members)
                {
                    FieldInfo field = FindField(type, member.Key);

                    if (field == null)
                    {
                        Warn(line, type.FullName + " has no field " + member.Key + "; value skipped");
                        continue;
                    }

                    field.SetValue(instance, Convert(member.Value, field.FieldType, line, owner));
                }

                return instance;
            }

            if (node.Kind != ValueNode.NodeKind.Scalar)
            {
                throw Error(line, "a " + node.Kind + " value does not fit a field of type " + type.Name);
            }

            return ConvertScalar(node, type, line);
        }

        private object ConvertList(ValueNode node, Type elementType, int line, GameObject owner, bool asArray)
        {
            IList list = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));

            if (node.Kind != ValueNode.NodeKind.List)
            {
                throw Error(line, "a list [...] is needed for a field of " + elementType.Name + " items");
            }

            foreach (ValueNode item in node.Items)
            {
                list.Add(Convert(item, elementType, line, owner));
            }

            if (!asArray)
            {
                return list;
            }

            Array array = Array.CreateInstance(elementType, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        private object ConvertReference(string path, Type type, int line)
        {
            GameObject target;

            if (!_objects.TryGetValue(path, out target))
            {
                throw Error(line, "no object " + path + " in " + _table.Name);
            }

            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object))
            {
                return target;
            }

            if (type == typeof(Transform))
            {
                return target.transform;
            }

            Component component = target.GetComponent(type);

            if (component == null)
            {
                Warn(line, path + " has no " + type.Name + "; the field stays null");
            }

            return component;
        }

        private object ConvertTuple(ValueNode node, Type type, int line)
        {
            float[] numbers = node.Items.Select(i => float.Parse(i.Text, CultureInfo.InvariantCulture)).ToArray();
            float At(int index, float fallback) => index < numbers.Length ? numbers[index] : fallback;

            if (type == typeof(Vector2))
            {
                return new Vector2(At(0, 0), At(1, 0));
            }

            if (type == typeof(Vector3))
            {
                return new Vector3(At(0, 0), At(1, 0), At(2, 0));
            }

            if (type == typeof(Vector4))
            {
                return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            }

            if (type == typeof(Quaternion))
            {
                return new Quaternion(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
            }

            if (type == typeof(Color))
            {
                return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
            }

            if (type == typeof(Color32))
            {
                return new Color32((byte) At(0, 0), (byte) At(1, 0), (byte) At(2, 0), (byte) At(3, 255));
            }

            if (type == typeof(Rect))
            {
                return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            }

            throw Error(line, "a (...) value does not fit a field of type " + type.Name);
        }

        private object ConvertScalar(ValueNode node, Type type, int line)
        {
            string text = node.Text;

            if (type == typeof(string))
            {
                return text;
            }

            if (type == typeof(LayerMask))
            {
                return (LayerMask) int.Parse(text, CultureInfo.InvariantCulture);
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }

            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }

            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                return Placeholder(type, text, line);
            }

            throw Error(line, "'" + text + "' does not fit a field of type " + type.Name);
        }

        /// <summary>
        /// Art is blank: an asset field gets a placeholder of the field's type with the written
        /// name; the same name gives the same asset, as one asset file would. An AnimationClip field
        /// takes a clip of that name written in the table, if there is one.
        /// </summary>
        private Object Placeholder(Type type, string name, int line)
        {
            if (type == typeof(AnimationClip))
            {
                AnimationClip clip;

                if (_clips.TryGetValue(name, out clip))
                {
                    return clip;
                }
            }

            return Placeholders.Get(type, name);
        }

        private void AddCalls(Component owner, string eventMember, object unityEvent, ValueNode node, int line)
        {
            IEnumerable<ValueNode> calls = node.Kind == ValueNode.NodeKind.List ? node.Items : new[] { node };

            foreach (ValueNode call in calls)
            {
                if (call.Kind != ValueNode.NodeKind.Call)
                {
                    throw Error(line, "a UnityEvent takes calls written '@Path => Full.Type.Method'");
                }

                int dot = call.Method.LastIndexOf('.');
                Type targetType = _types.Find(call.Method.Substring(0, dot));
                string methodName = call.Method.Substring(dot + 1);

                if (targetType == null)
                {
                    Warn(line, "the type of " + call.Method + " is not in the build; call skipped");
                    continue;
                }

                GameObject target = (GameObject) ConvertReference(call.Text, typeof(GameObject), line);
                object receiver = targetType == typeof(GameObject) ? (object) target : target.GetComponent(targetType);
                var objectArgument = call.ArgumentIsReference ? (GameObject) ConvertReference(call.Argument, typeof(GameObject), line) : null;
                string argument = call.ArgumentIsReference ? null : call.Argument;
                PersistentCalls.Add(unityEvent, receiver, targetType, methodName, argument, objectArgument, line, _table.Source);

                // Kept on the owner's object, so that a copy made by Instantiate wires the copy.
                var record = owner.gameObject.AddComponent<PersistentCallRecord>();
                record.Owner = owner;
                record.EventMember = eventMember;
                record.Receiver = receiver as Object;
                record.ReceiverType = targetType.AssemblyQualifiedName;
                record.MethodName = methodName;
                record.Argument = argument;
                record.ObjectArgument = objectArgument;
                record.Source = _table.Source;
                record.Line = line;
                record.WiredOwnerId = owner.GetInstanceID();
            }
        }

        #endregion

        private Exception Error(int line, string message)
        {
            return new FormatException(string.Format("{0}:{1}: {2}", _table.Source, line, message));
        }

        private void Warn(int line, string message)
        {
            Debug.LogWarning(string.Format("[player] {0}:{1}: {2}", _table.Source, line, message));
        }
    }
}
