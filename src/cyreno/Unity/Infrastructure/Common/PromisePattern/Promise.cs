using System.Collections;
using UnityEngine;

namespace cyreno.Unity.Infrastructure.Common.PromisePattern
{
    /// <summary>
    /// Turns Unity's asynchronous operations into deferreds. The waiting runs as a coroutine on a
    /// hidden object that survives scene loads.
    /// </summary>
    public static class Promise
    {
        private static PromiseRunner _runner;

        /// <summary>
        /// Resolved with the request itself once it is done, whether it succeeded or not: the
        /// callback reads text and error from it.
        /// </summary>
        public static Deferred<WWW> AsPromise(WWW www)
        {
            var deferred = new Deferred<WWW>();
            Runner.StartCoroutine(WaitForRequest(www, deferred));

            return deferred;
        }

        private static IEnumerator WaitForRequest(WWW www, Deferred<WWW> deferred)
        {
            yield return www;

            deferred.Resolve(www);
        }

        /// <summary>
        /// Made on first use, and again if something destroyed it.
        /// </summary>
        private static PromiseRunner Runner
        {
            get
            {
                if (_runner == null)
                {
                    var runnerObject = new GameObject("PromiseRunner");
                    Object.DontDestroyOnLoad(runnerObject);
                    _runner = runnerObject.AddComponent<PromiseRunner>();
                }

                return _runner;
            }
        }
    }
}
