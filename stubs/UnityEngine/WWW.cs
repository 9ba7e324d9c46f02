// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// An HTTP request (GET, or POST with a form or bytes) done for real in the background; a coroutine can yield it to
    /// wait until it is done. While one is in flight the frame loop moves game time no faster than the wall clock since it
    /// was sent, so a reply that comes is in before game time passes it, and one that never comes lets the game's own
    /// time-outs run out. A reply is taken in at the start of a frame, never during the frame that sent the request.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private readonly string m_Url;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private readonly ManualResetEventSlim m_Finished = new ManualResetEventSlim(false);
        private readonly Stopwatch m_SinceSent = Stopwatch.StartNew();
        private readonly double m_SentAt = Time.s_UnscaledTime;
        private volatile bool m_IsDone;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        private Texture2D m_Texture;

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form)
            : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData)
            : this(url, postData, null)
        {
        }

        /// <summary>POST when there are data, GET otherwise.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            lock (PlayerLoop.s_Downloads)
            {
                PlayerLoop.s_Downloads.Add(this);
            }
            Task.Run(() => Run(url, postData, headers));
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_IsDone ? 1f : 0f; }
        }



        /// <summary>Null on success; otherwise the HTTP status ("404 Not Found") or the transport failure.</summary>
        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        /// <summary>The body as UTF-8 text ("" until done).</summary>
        public string text
        {
            get
            {
                if (!m_IsDone)
                {
                    return string.Empty;
                }
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public byte[] bytes
        {
            get { return m_IsDone ? m_Bytes : new byte[0]; }
        }

        /// <summary>Response headers, names in upper case as Unity gives them ("STATUS" is the status line).</summary>
        public Dictionary<string, string> responseHeaders
        {
            get { return m_IsDone ? m_ResponseHeaders : new Dictionary<string, string>(); }
        }

        /// <summary>A placeholder texture sized from the downloaded image.</summary>
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (m_IsDone)
                    {
                        m_Texture.LoadImage(m_Bytes);
                    }
                }
                return m_Texture;
            }
        }

        /// <summary>There are no asset bundles here: always null.</summary>
        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        public void Dispose()
        {
            m_Cancel.Cancel();
            lock (PlayerLoop.s_Downloads)
            {
                PlayerLoop.s_Downloads.Remove(this);
            }
        }

        /// <summary>
        /// Blocks until the reply is in, or until the wall clock has run since the request was sent as long as the
        /// stand-in's clock (unscaled) will have run at <paramref name="unscaledTime"/>; a reply in by then is done.
        /// </summary>
        internal void Wait(double unscaledTime)
        {
            TimeSpan left = TimeSpan.FromSeconds(unscaledTime - m_SentAt) - m_SinceSent.Elapsed;
            if (left > TimeSpan.Zero)
            {
                m_Finished.Wait(left);
            }
            m_IsDone = m_Finished.IsSet;
        }

        private async Task Run(string address, byte[] postData, Dictionary<string, string> headers)
        {
            byte[] body = new byte[0];
            string failure = null;
            Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = new Uri(address).LocalPath;
                    if (File.Exists(path))
                    {
                        body = File.ReadAllBytes(path);
                    }
                    else
                    {
                        failure = "Couldn't open file " + path;
                    }
                }
                else
                {
                    using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, address))
                    {
                        string contentType = "application/x-www-form-urlencoded";
                        if (postData != null)
                        {
                            request.Content = new ByteArrayContent(postData);
                        }
                        if (headers != null)
                        {
                            foreach (KeyValuePair<string, string> header in headers)
                            {
                                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                {
                                    contentType = header.Value;
                                }
                                else
                                {
                                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                                }
                            }
                        }
                        if (request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                        using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
                        {
                            body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
                            responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                            {
                                responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                            }
                            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                            {
                                responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                            }
                            if (!response.IsSuccessStatusCode)
                            {
                                failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                failure = m_Cancel.IsCancellationRequested ? "aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                SocketException socket = e.InnerException as SocketException;
                if (socket != null && socket.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    failure = "Couldn't connect to server";
                }
                else if (socket != null && socket.SocketErrorCode == SocketError.HostNotFound)
                {
                    failure = "Couldn't resolve host '" + new Uri(address).Host + "'";
                }
                else
                {
                    failure = e.Message;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            m_Bytes = body;
            m_Error = failure;
            m_ResponseHeaders = responseHeaders;
            m_Finished.Set();
        }
    }
}
