using System.Collections.Generic;
using System.Text;

namespace BRIRENEX.Common.Network.Requests
{
    /// <summary>
    /// One request to the server: its command, the full URL it goes to, and its parameters.
    /// </summary>
    public class BaseServerRequest
    {
        public const string UidParamName = "uid";
        public const string SidParamName = "sid";

        private readonly List<KeyValuePair<string, string>> _vars = new List<KeyValuePair<string, string>>();

        private string _uid;
        private string _sid;

        public BaseServerRequest(string cmd)
        {
            Cmd = cmd;
        }

        #region Properties

        public string Cmd { get; private set; }

        /// <summary>
        /// The full URL of the request; null until Initialize is called.
        /// </summary>
        public string Servlet { get; private set; }

        /// <summary>
        /// The parameters in the order they were added. A key may appear more than once, and each
        /// occurrence is sent.
        /// </summary>
        public IList<KeyValuePair<string, string>> Vars
        {
            get
            {
                return _vars;
            }
        }

        /// <summary>
        /// The user id, sent as the "uid" parameter. Setting it again replaces the earlier value.
        /// </summary>
        public string Uid
        {
            get
            {
                return _uid;
            }
            set
            {
                _uid = value;
                SetParam(UidParamName, value);
            }
        }

        /// <summary>
        /// The user's signature, sent as the "sid" parameter. Setting it again replaces the earlier
        /// value.
        /// </summary>
        public string Sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
                SetParam(SidParamName, value);
            }
        }

        #endregion

        #region Public methods

        public void Initialize(string servlet)
        {
            Servlet = servlet;
        }

        /// <summary>
        /// Points the request at another URL, keeping its command and parameters.
        /// </summary>
        public void UpdateServlet(string servlet)
        {
            Servlet = servlet;
        }

        public void SetCmd(string cmd)
        {
            Cmd = cmd;
        }

        /// <summary>
        /// Appends a parameter, even if the key is already there. A null value is sent as an empty
        /// string.
        /// </summary>
        public void AddSafeParamToVars(string key, string value)
        {
            _vars.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
        }

        public override string ToString()
        {
            var str = new StringBuilder();
            str.Append("[BaseServerRequest] Cmd: ").Append(Cmd);
            str.Append(", Servlet: ").Append(Servlet);
            str.Append(", Vars:");

            foreach (var pair in _vars)
            {
                str.Append(' ').Append(pair.Key).Append(" = ").Append(pair.Value).Append(';');
            }

            return str.ToString();
        }

        #endregion

        /// <summary>
        /// Replaces the first parameter with this key, or appends it when there is none.
        /// </summary>
        private void SetParam(string key, string value)
        {
            var pair = new KeyValuePair<string, string>(key, value ?? string.Empty);

            for (var i = 0; i < _vars.Count; i++)
            {
                if (_vars[i].Key == key)
                {
                    _vars[i] = pair;
                    return;
                }
            }

            _vars.Add(pair);
        }
    }
}
