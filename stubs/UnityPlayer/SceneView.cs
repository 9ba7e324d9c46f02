// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    /// <summary>
    /// What a person would see: the active objects as a tree, and the text of the visible labels
    /// (BitMapLabel, UnityEngine.UI.Text, TextMesh), read by reflection so the player needs none
    /// of them to build.
    /// </summary>
    public static class SceneView
    {
        private static readonly string[] LabelTypes =
        {
            "BRIRENEX.Common.Fonts.BitmapFont.BitMapLabel",
            "UnityEngine.UI.Text",
            "UnityEngine.TextMesh"
        };

        /// <summary>
        /// The active root objects, in the order they were made.
        /// </summary>
        public static List<GameObject> Roots()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent == null)
                .Select(t => t.gameObject)
                .ToList();
        }

        public static string PathOf(GameObject gameObject)
        {
            var names = new List<string>();

            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                names.Insert(0, t.name);
            }

            return string.Join("/", names);
        }

        /// <summary>
        /// The active objects of a name, or of a path ("Parent/Child", from a root or any depth), in
        /// hierarchy order; failing those, the UI labels (UnityEngine.UI.Text) showing that text, as a
        /// person picks one of several buttons made from one prefab by what it reads.
        /// </summary>
        public static IEnumerable<GameObject> FindActive(string nameOrPath)
        {
            bool found = false;

            foreach (GameObject gameObject in ActiveObjects())
            {
                string path = PathOf(gameObject);

                if (gameObject.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath, StringComparison.Ordinal))
                {
                    found = true;
                    yield return gameObject;
                }
            }

            if (found)
            {
                yield break;
            }

            foreach (GameObject gameObject in ActiveObjects())
            {
                var label = gameObject.GetComponent<UnityEngine.UI.Text>();

                if (label != null && label.text == nameOrPath)
                {
                    yield return gameObject;
                }
            }
        }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in Roots())
            {
                foreach (GameObject gameObject in Walk(root))
                {
                    yield return gameObject;
                }
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }

            yield return gameObject;

            foreach (Transform child in gameObject.transform)
            {
                foreach (GameObject descendant in Walk(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The active objects as an indented tree, each with its label text if it shows one.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            var labels = new List<string>();

            foreach (GameObject root in Roots())
            {
                Write(root, 0, text, labels);
            }

            text.AppendLine("labels:");

            foreach (string label in labels)
            {
                text.AppendLine("  " + label);
            }

            return text.ToString();
        }

        private static void Write(GameObject gameObject, int depth, StringBuilder text, List<string> labels)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            text.Append(' ', depth * 2).Append(gameObject.name);
            string label = LabelText(gameObject);

            if (label != null)
            {
                text.Append("  \"").Append(label).Append('"');
                labels.Add(PathOf(gameObject) + ": " + label);
            }

            text.AppendLine();

            foreach (Transform child in gameObject.transform)
            {
                Write(child.gameObject, depth + 1, text, labels);
            }
        }

        /// <summary>
        /// The text of the object's enabled, not transparent label component, or null.
        /// </summary>
        public static string LabelText(GameObject gameObject)
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                if (component == null || !LabelTypes.Any(n => IsOrDerives(component.GetType(), n)))
                {
                    continue;
                }

                var behaviour = component as Behaviour;

                if (behaviour != null && !behaviour.enabled)
                {
                    continue;
                }

                // A label faded out to a transparent colour shows nothing.
                PropertyInfo color = component.GetType().GetProperty("color", BindingFlags.Instance | BindingFlags.Public);

                if (color != null && color.PropertyType == typeof(Color) && ((Color) color.GetValue(component)).a <= 0f)
                {
                    continue;
                }

                PropertyInfo property = component.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                object value = property != null ? property.GetValue(component) : null;
                return value as string ?? string.Empty;
            }

            return null;
        }

        private static bool IsOrDerives(Type type, string fullName)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                if (current.FullName == fullName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
