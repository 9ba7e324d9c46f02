// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines. A plain local
// sign-in as a test user, graph answers from friends.json beside this file, app requests recorded.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook;
using UnityEngine;

/// <summary>
/// The SDK's entry point. Nothing goes over the network: FB.Login signs the test user in at once,
/// FB.API answers the graph paths the game asks for from friends.json, and FB.AppRequest records
/// the request. Every callback comes on the next frame, as the SDK's answers come after the call.
/// </summary>
public static class FB
{
    #region Consts

    private const string Granted = "granted";
    private const string Declined = "declined";
    private const string PublicProfile = "public_profile";

    #endregion

    #region Fields

    private static readonly List<Action> PendingAnswers = new List<Action>();

    /// <summary>
    /// Status of each permission asked for in this session, by name, in the order first asked.
    /// </summary>
    private static readonly Dictionary<string, string> PermissionStatuses = new Dictionary<string, string>();

    private static readonly List<AppRequestRecord> SentAppRequests = new List<AppRequestRecord>();

    private static long _lastRequestId = 1000000000;
    private static string _accessToken;
    private static string _accessTokenExpiresAt = string.Empty;

    #endregion

    #region Properties

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    /// <summary>
    /// The session's token; empty when nobody is signed in.
    /// </summary>
    public static string AccessToken
    {
        get { return _accessToken ?? string.Empty; }
    }

    /// <summary>
    /// How the test user answers FB.Login. Accept unless a test sets otherwise.
    /// </summary>
    public static TestLoginAnswer LoginAnswer { get; set; }

    /// <summary>
    /// The link the app was opened from, as the platform hands it over (the player's --link); null
    /// when it was not opened from a link.
    /// </summary>
    public static string DeepLink { get; set; }

    /// <summary>
    /// The app requests sent so far, oldest first.
    /// </summary>
    public static IList<AppRequestRecord> AppRequests
    {
        get { return SentAppRequests.AsReadOnly(); }
    }

    #endregion

    #region SDK calls

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse = null)
    {
        Answer(() =>
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        });
    }

    /// <summary>
    /// Signs the test user in and asks for the permissions in scope (names separated by commas).
    /// A cancel leaves the session as it was; a refusal fails with an error.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        var answer = LoginAnswer;
        Answer(() =>
        {
            switch (answer)
            {
                case TestLoginAnswer.Refuse:
                    Reply(callback, new FBResult(string.Empty, "The test user refused to sign in."));
                    return;

                case TestLoginAnswer.Cancel:
                    Reply(callback, new FBResult(LoginText(true)));
                    return;
            }

            if (!IsLoggedIn)
            {
                IsLoggedIn = true;
                _accessToken = "TEST" + Guid.NewGuid().ToString("N");
                _accessTokenExpiresAt = DateTimeOffset.UtcNow.AddDays(60).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
                PermissionStatuses[PublicProfile] = Granted;
            }

            var status = answer == TestLoginAnswer.RefusePermissions ? Declined : Granted;
            foreach (var permission in SplitScope(scope))
            {
                if (permission != PublicProfile)
                {
                    PermissionStatuses[permission] = status;
                }
            }

            Reply(callback, new FBResult(LoginText(false)));
        });
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        _accessToken = null;
        _accessTokenExpiresAt = string.Empty;
        PermissionStatuses.Clear();
    }

    /// <summary>
    /// Answers the graph paths "me" (?fields=...), "me/permissions", "me/picture" and "me/friends"
    /// for the signed-in test user; any other path, or no session, gets an error.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        Answer(() =>
        {
            if (!IsLoggedIn)
            {
                Reply(callback, new FBResult(string.Empty, "An active access token must be used to query information about the current user."));
                return;
            }

            var parts = (query ?? string.Empty).Split(new[] { '?' }, 2);
            var path = parts[0].Trim('/');
            var parameters = ParseParameters(parts.Length > 1 ? parts[1] : string.Empty);

            JsonObject reply;
            switch (path)
            {
                case "me":
                    reply = MeReply(parameters);
                    break;

                case "me/permissions":
                    reply = PermissionsReply();
                    break;

                case "me/picture":
                    reply = PictureReply(parameters);
                    break;

                case "me/friends":
                    reply = FriendsReply();
                    break;

                default:
                    Reply(callback, new FBResult(string.Empty, "Unsupported get request: " + query));
                    return;
            }

            Reply(callback, new FBResult(reply.ToJsonString()));
        });
    }

    /// <summary>
    /// Sends the request to the recipients in "to" (at most maxRecipients of them) and records it.
    /// With nobody to send to, the dialog counts as cancelled.
    /// </summary>
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback)
    {
        Answer(() =>
        {
            if (!IsLoggedIn)
            {
                Reply(callback, new FBResult(string.Empty, "An active access token must be used to send app requests."));
                return;
            }

            var recipients = (to ?? new string[0]).Where(id => !string.IsNullOrEmpty(id)).ToList();
            if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value)
            {
                recipients = recipients.Take(maxRecipients.Value).ToList();
            }

            if (recipients.Count == 0)
            {
                Reply(callback, new FBResult(new JsonObject { ["cancelled"] = true }.ToJsonString()));
                return;
            }

            _lastRequestId++;
            var requestId = _lastRequestId.ToString(CultureInfo.InvariantCulture);
            SentAppRequests.Add(new AppRequestRecord(requestId, message, recipients.AsReadOnly(), data, title));
            Debug.Log("FB stand-in: app request " + requestId + " to " + string.Join(",", recipients) + " data " + data);

            var toArray = new JsonArray();
            foreach (var id in recipients)
            {
                toArray.Add(id);
            }
            Reply(callback, new FBResult(new JsonObject { ["request"] = requestId, ["to"] = toArray }.ToJsonString()));
        });
    }

    /// <summary>
    /// The link the game was opened from; empty when it was not opened from a link.
    /// </summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        var link = DeepLink ?? string.Empty;
        Answer(() => Reply(callback, new FBResult(link)));
    }

    #endregion

    #region Graph answers

    private static JsonObject MeReply(IDictionary<string, string> parameters)
    {
        var me = TestUserData.Default.Me;
        string fields;
        var names = parameters.TryGetValue("fields", out fields) ? SplitScope(fields) : new[] { "id", "name" };

        var reply = new JsonObject();
        foreach (var name in names)
        {
            var value = me[name];
            if (value != null)
            {
                reply[name] = value.DeepClone();
            }
        }
        return reply;
    }

    private static JsonObject PermissionsReply()
    {
        var data = new JsonArray();
        foreach (var permission in PermissionStatuses)
        {
            data.Add(new JsonObject { ["permission"] = permission.Key, ["status"] = permission.Value });
        }
        return new JsonObject { ["data"] = data };
    }

    /// <summary>
    /// The test user has no photo of their own, so the picture is the empty silhouette.
    /// </summary>
    private static JsonObject PictureReply(IDictionary<string, string> parameters)
    {
        return new JsonObject
        {
            ["data"] = new JsonObject
            {
                ["height"] = ParseInt(parameters, "height"),
                ["width"] = ParseInt(parameters, "width"),
                ["is_silhouette"] = true,
                ["url"] = string.Empty
            }
        };
    }

    private static JsonObject FriendsReply()
    {
        var friends = TestUserData.Default.Friends;
        var data = new JsonArray();
        foreach (var friend in friends)
        {
            data.Add(friend.DeepClone());
        }
        return new JsonObject
        {
            ["data"] = data,
            ["summary"] = new JsonObject { ["total_count"] = friends.Count }
        };
    }

    private static string LoginText(bool isCancelled)
    {
        var text = new JsonObject
        {
            ["is_logged_in"] = IsLoggedIn,
            ["user_id"] = IsLoggedIn ? (string)TestUserData.Default.Me["id"] : string.Empty,
            ["access_token"] = AccessToken,
            ["access_token_expires_at"] = _accessTokenExpiresAt
        };
        if (isCancelled)
        {
            text["cancelled"] = true;
        }
        return text.ToJsonString();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Runs the answer on the next frame, in the order the calls were made.
    /// </summary>
    private static void Answer(Action answer)
    {
        PendingAnswers.Add(answer);
        PlayerLoop.Ticked -= DeliverAnswers;
        PlayerLoop.Ticked += DeliverAnswers;
    }

    private static void DeliverAnswers()
    {
        var answers = PendingAnswers.ToArray();
        PendingAnswers.Clear();
        foreach (var answer in answers)
        {
            try
            {
                answer();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static void Reply(FacebookDelegate callback, FBResult result)
    {
        if (callback != null)
        {
            callback(result);
        }
    }

    private static string[] SplitScope(string scope)
    {
        return (scope ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
    }

    private static IDictionary<string, string> ParseParameters(string queryString)
    {
        var parameters = new Dictionary<string, string>();
        foreach (var pair in queryString.Split('&'))
        {
            var keyValue = pair.Split(new[] { '=' }, 2);
            if (keyValue[0].Length > 0)
            {
                parameters[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : string.Empty;
            }
        }
        return parameters;
    }

    private static int ParseInt(IDictionary<string, string> parameters, string name)
    {
        string text;
        int value;
        return parameters.TryGetValue(name, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    #endregion
}
