// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader, known by name only: nothing is drawn.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name; the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (Shaders)
            {
                Shader shader;
                if (!Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    Shaders[name] = shader;
                }
                return shader;
            }
        }
    }
}
