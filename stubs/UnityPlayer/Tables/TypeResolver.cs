// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// Finds a type by its full name in the game's assembly (SlotsClub), the engine (UnityEngine)
    /// and the other loaded assemblies, so the tables name the game's classes as strings and the
    /// player builds whether or not a class is in the game's build yet.
    /// </summary>
    public sealed class TypeResolver
    {
        private readonly List<Assembly> _assemblies = new List<Assembly>();
        private readonly Dictionary<string, Type> _found = new Dictionary<string, Type>();

        public TypeResolver()
        {
            _assemblies.Add(typeof(UnityEngine.GameObject).Assembly);

            try
            {
                _assemblies.Add(Assembly.Load("SlotsClub"));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("[player] the game's assembly SlotsClub is not loaded: " + e.Message);
            }
        }

        public Type Find(string fullName)
        {
            Type type;

            if (_found.TryGetValue(fullName, out type))
            {
                return type;
            }

            foreach (Assembly assembly in Candidates())
            {
                type = assembly.GetType(fullName, false);

                if (type != null)
                {
                    break;
                }
            }

            _found[fullName] = type;
            return type;
        }

        private IEnumerable<Assembly> Candidates()
        {
            foreach (Assembly assembly in _assemblies)
            {
                yield return assembly;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!_assemblies.Contains(assembly) && !assembly.IsDynamic)
                {
                    yield return assembly;
                }
            }
        }
    }
}
