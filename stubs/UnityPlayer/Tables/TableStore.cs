// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// The tables built into the player (embedded as Tables/...):
    ///   Tables/Scenes/NAME.txt             the scene NAME; Boot.txt is the first scene (build index 0)
    ///   Tables/Prefabs/NAME.txt            a prefab that scenes and prefabs name (prefab:Prefabs/NAME)
    ///   Tables/Resources/PATH.txt          a prefab that Resources.Load(PATH) gives (prefab:Resources/PATH)
    /// A scene is made anew at every load; a prefab once, then kept as the asset that Instantiate copies.
    /// </summary>
    public sealed class TableStore
    {
        public const string FirstScene = "Boot";

        private readonly Assembly _assembly = typeof(TableStore).Assembly;
        private readonly Dictionary<string, string> _resources;
        private readonly TypeResolver _types = new TypeResolver();
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public TableStore()
        {
            _resources = _assembly.GetManifestResourceNames()
                .Where(n => n.Replace('\\', '/').StartsWith("Tables/", StringComparison.Ordinal))
                .ToDictionary(n => n.Replace('\\', '/').Substring("Tables/".Length), n => n);
        }

        public IEnumerable<string> SceneNames
        {
            get { return Names("Scenes/"); }
        }

        /// <summary>
        /// Every prefab table, by the name that prefab: takes (Prefabs/..., Resources/...).
        /// </summary>
        public IEnumerable<string> PrefabNames
        {
            get { return Names("Prefabs/").Select(n => "Prefabs/" + n).Concat(Names("Resources/").Select(n => "Resources/" + n)); }
        }

        public bool HasScene(string name)
        {
            return _resources.ContainsKey("Scenes/" + name + ".txt");
        }

        /// <summary>
        /// Makes the scene's objects and activates them, which runs their Awake and OnEnable in the
        /// order the rows are written. Gives the root named like the scene (else the first root), or
        /// null when the scene is not in the build.
        /// </summary>
        public GameObject LoadScene(string name)
        {
            Table table = Read("Scenes/" + name + ".txt");

            if (table == null)
            {
                return null;
            }

            var builder = new TableBuilder(table, _types, LoadPrefab);
            List<bool> active;
            List<GameObject> roots = builder.Build(out active);

            for (int i = 0; i < roots.Count; i++)
            {
                if (active[i])
                {
                    roots[i].SetActive(true);
                }
            }

            return roots.FirstOrDefault(r => r.name == name) ?? roots.FirstOrDefault();
        }

        /// <summary>
        /// Resources.Load of a path with a prefab table: the prefab's root GameObject (or the asked
        /// component type on it); null for other paths.
        /// </summary>
        public Object LoadResource(string path, Type type)
        {
            GameObject prefab = LoadPrefab("Resources/" + path);

            if (prefab == null)
            {
                return null;
            }

            if (type == null || type == typeof(Object) || type == typeof(GameObject))
            {
                return prefab;
            }

            return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
        }

        /// <summary>
        /// The prefab of a table under Tables/ (e.g. "Prefabs/LobbyPage"), made on first use; null if none.
        /// </summary>
        public GameObject LoadPrefab(string path)
        {
            GameObject prefab;

            if (_prefabs.TryGetValue(path, out prefab) && prefab != null)
            {
                return prefab;
            }

            Table table = Read(path + ".txt");

            if (table == null)
            {
                return null;
            }

            // Made as an asset: its objects are not in the scene and get no messages; Instantiate's
            // copies do.
            prefab = PlayerLoop.CreateAsset(() =>
            {
                var builder = new TableBuilder(table, _types, LoadPrefab);
                List<bool> active;
                List<GameObject> roots = builder.Build(out active);

                if (roots.Count != 1)
                {
                    throw new FormatException(table.Source + ": a prefab has one root object");
                }

                roots[0].SetActive(active[0]);
                return roots[0];
            });
            _prefabs[path] = prefab;
            return prefab;
        }

        private IEnumerable<string> Names(string folder)
        {
            return _resources.Keys
                .Where(k => k.StartsWith(folder, StringComparison.Ordinal))
                .Select(k => k.Substring(folder.Length, k.Length - folder.Length - ".txt".Length))
                .OrderBy(k => k, StringComparer.Ordinal);
        }

        private Table Read(string key)
        {
            string resource;

            if (!_resources.TryGetValue(key, out resource))
            {
                return null;
            }

            using (Stream stream = _assembly.GetManifestResourceStream(resource))
            using (var reader = new StreamReader(stream))
            {
                string name = Path.GetFileNameWithoutExtension(key);
                return TableReader.Read(name, "stubs/UnityPlayer/Tables/" + key, reader.ReadToEnd());
            }
        }
    }
}
