// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

using System;
using System.IO;
using System.Text.Json.Nodes;

namespace Facebook
{
    /// <summary>
    /// The test user and their friends, read once from friends.json beside this file. It is found
    /// by walking up from the working folder, then from the program's folder, to stubs/Facebook.
    /// </summary>
    internal sealed class TestUserData
    {
        private const string DataFileName = "friends.json";

        private static TestUserData _default;

        private TestUserData(JsonObject me, JsonArray friends)
        {
            Me = me;
            Friends = friends;
        }

        public static TestUserData Default
        {
            get { return _default ?? (_default = Load()); }
        }

        /// <summary>
        /// The user's own fields: "id", "name", "email".
        /// </summary>
        public JsonObject Me { get; private set; }

        /// <summary>
        /// Each friend as {"id", "name"}.
        /// </summary>
        public JsonArray Friends { get; private set; }

        private static TestUserData Load()
        {
            var path = FindDataFile(Directory.GetCurrentDirectory()) ?? FindDataFile(AppContext.BaseDirectory);
            if (path == null)
            {
                throw new FileNotFoundException("stubs/Facebook/" + DataFileName + " was not found above the working or program folder.");
            }

            var root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            return new TestUserData(root["me"].AsObject(), root["friends"].AsArray());
        }

        private static string FindDataFile(string folder)
        {
            for (var dir = new DirectoryInfo(folder); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, "stubs", "Facebook", DataFileName);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }
    }
}
