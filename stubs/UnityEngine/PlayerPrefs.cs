// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The device's key/value store, kept in PlayerPrefs.json in Application.persistentDataPath; Save writes it
    /// (the player's pause and quit save too). A value is read back only as the type it was written with.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, string> s_Values;

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string raw = Get(key, "i:");
            int value;
            return raw != null && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string raw = Get(key, "f:");
            float value;
            return raw != null && float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + (value ?? string.Empty));
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
            }
        }

        /// <summary>Writes the values to disk.</summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null)
                {
                    return;
                }
                File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
            }
        }

        /// <summary>Forgets the values in memory; they are read again from disk on next use.</summary>
        internal static void Unload()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        try
                        {
                            s_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? s_Values;
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
                        }
                    }
                }
                return s_Values;
            }
        }

        private static void Set(string key, string typedValue)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            lock (s_Lock)
            {
                Values[key] = typedValue;
            }
        }

        private static string Get(string key, string typePrefix)
        {
            if (key == null)
            {
                return null;
            }
            lock (s_Lock)
            {
                string stored;
                if (Values.TryGetValue(key, out stored) && stored.StartsWith(typePrefix, StringComparison.Ordinal))
                {
                    return stored.Substring(typePrefix.Length);
                }
                return null;
            }
        }
    }
}
