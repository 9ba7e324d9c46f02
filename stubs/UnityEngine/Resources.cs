// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Assets by path. Text files under PlayerLoop.ResourcesFolder ("X.xml", "X.txt", "X.json", "X.bytes" ... answer
    /// Load("X")) come back as TextAssets; other assets (prefabs, art) come from PlayerLoop.ResourceLoader; art that it
    /// does not give comes back as a blank placeholder of the asked type. The same path gives the same object again.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<(string, Type), Object[]> s_LoadedAll = new Dictionary<(string, Type), Object[]>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Object found;
            if (s_Loaded.TryGetValue((path, systemTypeInstance), out found) && found != null)
            {
                return found;
            }
            found = null;
            bool textType = systemTypeInstance.IsAssignableFrom(typeof(TextAsset));
            if (textType)
            {
                found = LoadText(path, false);
            }
            if (found == null)
            {
                found = AskLoader(path, systemTypeInstance);
            }
            if (found == null && IsArt(systemTypeInstance))
            {
                found = Blank(systemTypeInstance, LastSegment(path));
            }
            if (found != null)
            {
                s_Loaded[(path, systemTypeInstance)] = found;
            }
            return found;
        }

        /// <summary>The editor's load by file path (with its extension), relative to the Resources folder or the project.</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (assetPath == null)
            {
                return null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(assetPath, true);
                if (text != null)
                {
                    return text;
                }
            }
            string withoutExtension = Path.ChangeExtension(assetPath, null);
            return Load(withoutExtension, type);
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        /// <summary>
        /// Everything at the path: the text assets of a folder, the sprites of a sheet (one placeholder per &lt;sprite n="..."&gt;
        /// of the sheet's XML), or what the player's loader gives for it.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Object[] found;
            if (s_LoadedAll.TryGetValue((path, systemTypeInstance), out found))
            {
                return found;
            }
            List<Object> result = new List<Object>();
            string folder = Path.Combine(PlayerLoop.ResourcesFolder, path ?? string.Empty);
            if (Directory.Exists(folder) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (Array.IndexOf(s_TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        result.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
                    }
                }
            }
            else if (systemTypeInstance == typeof(Sprite))
            {
                result.AddRange(SheetSprites(path));
            }
            if (result.Count == 0)
            {
                Object single = AskLoader(path, systemTypeInstance);
                if (single != null)
                {
                    result.Add(single);
                }
            }
            found = result.ToArray();
            s_LoadedAll[(path, systemTypeInstance)] = found;
            return found;
        }

        /// <summary>Nothing to free here: the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }


        internal static void ClearCache()
        {
            s_Loaded.Clear();
            s_LoadedAll.Clear();
        }

        private static TextAsset LoadText(string path, bool withExtension)
        {
            string basePath = Path.Combine(PlayerLoop.ResourcesFolder, path);
            if (withExtension)
            {
                if (File.Exists(basePath))
                {
                    return new TextAsset(Path.GetFileNameWithoutExtension(basePath), File.ReadAllBytes(basePath));
                }
                string fromProject = Path.Combine(Path.GetDirectoryName(Application.dataPath), path);
                return File.Exists(fromProject) ? new TextAsset(Path.GetFileNameWithoutExtension(fromProject), File.ReadAllBytes(fromProject)) : null;
            }
            foreach (string extension in s_TextExtensions)
            {
                string file = basePath + extension;
                if (File.Exists(file))
                {
                    return new TextAsset(LastSegment(path), File.ReadAllBytes(file));
                }
            }
            return null;
        }

        private static Object AskLoader(string path, Type type)
        {
            Func<string, Type, Object> loader = PlayerLoop.ResourceLoader;
            if (loader == null)
            {
                return null;
            }
            try
            {
                Object asset = PlayerLoop.CreateAsset(() => loader(path, type));
                return asset != null && type.IsInstanceOfType(asset) ? asset : null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        private static bool IsArt(Type type)
        {
            return type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) || type == typeof(Material)
                || type == typeof(AudioClip) || type == typeof(Font) || type == typeof(Mesh) || type == typeof(AnimationClip);
        }

        private static Object Blank(Type type, string name)
        {
            Object blank;
            if (type == typeof(Sprite))
            {
                blank = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                blank = new Texture2D(2, 2);
            }
            else if (type == typeof(Material))
            {
                blank = new Material(Shader.Find("Diffuse"));
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
            }
            blank.name = name;
            return blank;
        }

        /// <summary>Placeholder sprites named after the entries of the sheet's XML (TexturePacker's &lt;sprite n x y w h&gt;).</summary>
        private static List<Object> SheetSprites(string path)
        {
            List<Object> sprites = new List<Object>();
            TextAsset sheet = LoadText(path, false);
            if (sheet == null)
            {
                return sprites;
            }
            XElement root;
            try
            {
                root = XDocument.Parse(sheet.text).Root;
            }
            catch (System.Xml.XmlException)
            {
                return sprites;
            }
            int width = (int)Number(root, "width", 1024f);
            int height = (int)Number(root, "height", 1024f);
            Texture2D texture = new Texture2D(width, height);
            texture.name = LastSegment(path);
            foreach (XElement entry in root.Descendants("sprite"))
            {
                XAttribute n = entry.Attribute("n");
                if (n == null)
                {
                    continue;
                }
                float w = Number(entry, "w", 2f);
                float h = Number(entry, "h", 2f);
                float x = Number(entry, "x", 0f);
                float y = height - Number(entry, "y", 0f) - h;
                Sprite sprite = Sprite.Create(texture, new Rect(x, y, w, h), new Vector2(0.5f, 0.5f));
                sprite.name = n.Value;
                sprites.Add(sprite);
            }
            return sprites;
        }

        private static float Number(XElement element, string attribute, float fallback)
        {
            XAttribute value = element.Attribute(attribute);
            float result;
            return value != null && float.TryParse(value.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : fallback;
        }

        private static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
    }
}
