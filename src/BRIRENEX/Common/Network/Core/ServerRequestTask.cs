using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using UnityEngine;

namespace BRIRENEX.Common.Network.Core
{
    /// <summary>
    /// Sends one server request and hands its reply to the response method on a later frame, on
    /// the main thread. The request is a GET: the command goes as the "cmd" parameter, followed by
    /// the request's vars in their order, repeated keys included. The task removes itself when it
    /// is done.
    /// </summary>
    public class ServerRequestTask : MonoBehaviour
    {
        private const string CmdParamName = "cmd";

        /// <summary>
        /// Starts the exchange. A transport error or a time-out is retried up to maxRetries more
        /// times; then the response method gets (cmd, body, error), where error is null or empty on
        /// success and otherwise the transport or HTTP error text (the body, if any, comes along).
        /// A fire-and-forget request is sent the same way, but its reply is handed to no one.
        /// </summary>
        public void Send(string cmd, string servlet, IEnumerable<KeyValuePair<string, string>> vars, Action<string, string, string> responseMethod, float timeoutSec, int maxRetries, bool isFireAndForget)
        {
            var url = CreateRequestUrl(cmd, servlet, vars);

            StartCoroutine(SendRequest(cmd, url, responseMethod, timeoutSec, maxRetries, isFireAndForget));
        }

        private IEnumerator SendRequest(string cmd, string url, Action<string, string, string> responseMethod, float timeoutSec, int maxRetries, bool isFireAndForget)
        {
            string response = null;
            string error = null;
            var attempt = 0;

            while (true)
            {
                WWW www = null;
                try
                {
                    www = new WWW(url);
                }
                catch (Exception e)
                {
                    response = null;
                    error = string.Format("Request {0} to {1} could not be sent: {2}", cmd, url, e.Message);
                }

                if (www != null)
                {
                    // Game time, not wall-clock time, measures the time-out.
                    var elapsedSec = 0f;
                    while (!www.isDone && elapsedSec < timeoutSec)
                    {
                        yield return null;
                        elapsedSec += Time.deltaTime;
                    }

                    if (www.isDone)
                    {
                        response = www.text;
                        error = www.error;
                    }
                    else
                    {
                        response = null;
                        error = string.Format("Request {0} timed out after {1} seconds", cmd, timeoutSec.ToString(CultureInfo.InvariantCulture));
                    }

                    www.Dispose();
                }

                if (string.IsNullOrEmpty(error) || attempt >= maxRetries)
                {
                    break;
                }

                attempt++;
                Debug.LogWarning(string.Format("Request {0} failed ({1}), retry {2} of {3}", cmd, error, attempt, maxRetries));
            }

            Destroy(this);

            if (!isFireAndForget && responseMethod != null)
            {
                responseMethod(cmd, response, error);
            }
        }

        private static string CreateRequestUrl(string cmd, string servlet, IEnumerable<KeyValuePair<string, string>> vars)
        {
            var url = new StringBuilder(servlet);
            url.Append(servlet != null && servlet.Contains("?") ? '&' : '?');
            AppendParam(url, CmdParamName, cmd);

            if (vars != null)
            {
                foreach (var pair in vars)
                {
                    url.Append('&');
                    AppendParam(url, pair.Key, pair.Value);
                }
            }

            return url.ToString();
        }

        private static void AppendParam(StringBuilder url, string key, string value)
        {
            url.Append(Uri.EscapeDataString(key ?? string.Empty));
            url.Append('=');
            url.Append(Uri.EscapeDataString(value ?? string.Empty));
        }
    }
}
