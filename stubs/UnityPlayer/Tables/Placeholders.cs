// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// Blank art: one placeholder asset per type and name (an AudioClip "topbar_money_up", a Sprite
    /// "default", a Material, ...), shared by every table that names it, as one asset file is. A Mesh
    /// named "Quad" is Unity's built-in quad: a 1 x 1 square around its centre.
    /// </summary>
    public static class Placeholders
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static Object Get(Type type, string name)
        {
            string key = type.FullName + "|" + name;
            Object asset;

            if (Assets.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }

            // A material is made with a shader, as the editor makes it.
            asset = type == typeof(UnityEngine.Material) ? new UnityEngine.Material(UnityEngine.Shader.Find("Diffuse")) : (Object) Activator.CreateInstance(type, true);

            if (asset is UnityEngine.Mesh mesh && name == "Quad")
            {
                mesh.vertices = new[] { new UnityEngine.Vector3(-0.5f, -0.5f, 0), new UnityEngine.Vector3(0.5f, -0.5f, 0), new UnityEngine.Vector3(-0.5f, 0.5f, 0), new UnityEngine.Vector3(0.5f, 0.5f, 0) };
                mesh.RecalculateBounds();
            }

            asset.name = name;
            Assets[key] = asset;
            return asset;
        }

        public static void Clear()
        {
            Assets.Clear();
        }
    }
}
