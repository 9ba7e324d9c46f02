// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityPlayer
{
    /// <summary>
    /// The player's command line: --data DIR, --link URL, --resources DIR.
    /// </summary>
    public sealed class PlayerOptions
    {
        /// <summary>
        /// Folder for PlayerPrefs and the persistent data (Application.persistentDataPath).
        /// </summary>
        public string DataFolder;

        /// <summary>
        /// A deep link handed in as the platform would when it starts the app from a link.
        /// </summary>
        public string Link;

        /// <summary>
        /// The game's Resources folder (text assets); by default src/Assets/Resources of this source tree.
        /// </summary>
        public string ResourcesFolder;

        public static PlayerOptions Parse(string[] args)
        {
            var options = new PlayerOptions();

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;

                switch (args[i])
                {
                    case "--data":
                        options.DataFolder = Required(args[i], value);
                        i++;
                        break;
                    case "--link":
                        options.Link = Required(args[i], value);
                        i++;
                        break;
                    case "--resources":
                        options.ResourcesFolder = Required(args[i], value);
                        i++;
                        break;
                    default:
                        throw new ArgumentException("unknown option " + args[i] + "; options: --data DIR, --link URL, --resources DIR");
                }
            }

            return options;
        }

        internal string DataFolderOrDefault()
        {
            return DataFolder ?? Path.Combine(Path.GetTempPath(), "SlotsClubPlayer");
        }

        internal string ResourcesFolderOrDefault()
        {
            if (ResourcesFolder != null)
            {
                return ResourcesFolder;
            }

            // Written into the assembly at build time: this source tree's src/Assets/Resources.
            string built = typeof(PlayerOptions).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Where(a => a.Key == "ResourcesFolder").Select(a => a.Value).FirstOrDefault();
            return built != null ? Path.GetFullPath(built) : Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets", "Resources");
        }

        private static string Required(string option, string value)
        {
            if (value == null)
            {
                throw new ArgumentException(option + " needs a value");
            }

            return value;
        }
    }
}
