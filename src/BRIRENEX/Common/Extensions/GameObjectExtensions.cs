using System;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace BRIRENEX.Common.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Adds a DelegateCommand to the object (which needs a collider to be clicked) that runs
        /// the method on each click.
        /// </summary>
        public static DelegateCommand CreateCommand(this GameObject target, Action method)
        {
            var command = target.AddComponent<DelegateCommand>();
            command.Init(o => method());
            return command;
        }

        /// <summary>
        /// As CreateCommand, passing the command's CommandParameter, cast to T, to the method.
        /// </summary>
        public static DelegateCommand CreateCommand<T>(this GameObject target, Action<T> method)
        {
            var command = target.AddComponent<DelegateCommand>();
            command.Init(o => method((T)o));
            return command;
        }
    }
}
