using System;

using UnityEngine;

namespace cyreno.Unity.Infrastructure.Core {
    /// <summary>
    /// The infrastructure library's own trace. It writes to the Unity console only; the game's
    /// file and server logs are not involved.
    /// </summary>
    public static class Logger {
        public static void Log(String message) {
            Debug.Log(message);
        }
    }
}
