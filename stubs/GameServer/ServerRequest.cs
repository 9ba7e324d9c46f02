// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// One request as the client sends it: the path, and the query and form values in the order
    /// they came. A key may repeat ("fids", "tokens", "data"), so values are kept as a list.
    /// </summary>
    public sealed class ServerRequest
    {
        private readonly List<KeyValuePair<string, string>> _values;

        public ServerRequest(string method, string path, IEnumerable<KeyValuePair<string, string>> values)
        {
            Method = method ?? "GET";
            Path = NormalisePath(path);
            _values = new List<KeyValuePair<string, string>>(values ?? Enumerable.Empty<KeyValuePair<string, string>>());
            Command = Get("cmd");
        }

        public string Method { get; }

        /// <summary>
        /// The path without a trailing "/" ("/" itself stays).
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The "cmd" value, or, when the request named none, the command the path alone stands for.
        /// </summary>
        public string Command { get; set; }

        public IReadOnlyList<KeyValuePair<string, string>> Values => _values;

        /// <summary>
        /// The first value for the key, or null when the key is absent.
        /// </summary>
        public string Get(string key)
        {
            foreach (var pair in _values)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        public IList<string> GetAll(string key)
        {
            return _values.Where(p => p.Key == key).Select(p => p.Value).ToList();
        }

        public bool Has(string key)
        {
            return _values.Any(p => p.Key == key);
        }

        /// <summary>
        /// The user the request speaks for: "uid", then "cid" (the purchase and fetch calls name
        /// the user only there).
        /// </summary>
        public string UserId
        {
            get
            {
                var uid = Get("uid");
                return string.IsNullOrEmpty(uid) ? Get("cid") : uid;
            }
        }

        public bool TryGetLong(string key, out long value)
        {
            return long.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public bool TryGetInt(string key, out int value)
        {
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Parses "a=1&amp;b=x+y&amp;a=2" keeping order and repeats. "+" is a space, as forms send it.
        /// </summary>
        public static List<KeyValuePair<string, string>> ParseUrlEncoded(string text)
        {
            var result = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            if (text[0] == '?')
            {
                text = text.Substring(1);
            }
            foreach (var part in text.Split('&'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                var eq = part.IndexOf('=');
                var key = eq < 0 ? part : part.Substring(0, eq);
                var value = eq < 0 ? string.Empty : part.Substring(eq + 1);
                result.Add(new KeyValuePair<string, string>(Unescape(key), Unescape(value)));
            }
            return result;
        }

        /// <summary>
        /// Reads the text fields of a multipart/form-data body (what a form with files sends).
        /// </summary>
        public static List<KeyValuePair<string, string>> ParseMultipart(string body, string boundary)
        {
            var result = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(body) || string.IsNullOrEmpty(boundary))
            {
                return result;
            }
            var parts = body.Split(new[] { "--" + boundary }, StringSplitOptions.None);
            foreach (var part in parts)
            {
                var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                {
                    continue;
                }
                var headers = part.Substring(0, headerEnd);
                var nameAt = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                if (nameAt < 0)
                {
                    continue;
                }
                var nameStart = nameAt + 6;
                var nameEnd = headers.IndexOf('"', nameStart);
                if (nameEnd < 0)
                {
                    continue;
                }
                var value = part.Substring(headerEnd + 4);
                if (value.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    value = value.Substring(0, value.Length - 2);
                }
                result.Add(new KeyValuePair<string, string>(headers.Substring(nameStart, nameEnd - nameStart), value));
            }
            return result;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(Method).Append(' ').Append(Path);
            foreach (var pair in _values)
            {
                sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
            return sb.ToString();
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static string NormalisePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "/";
            }
            while (path.Length > 1 && path.EndsWith("/", StringComparison.Ordinal))
            {
                path = path.Substring(0, path.Length - 1);
            }
            return path;
        }
    }
}
