// Stand-in for the Facebook Unity SDK: a stand-in user (Alex, or another of its people a test names) signs in at once with the others as friends; graph calls, app requests and invites are answered from that user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions.ToList();
        }

        /// <summary>The signed-in session's token; null when signed out.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    /// <summary>Callbacks run synchronously, before the call returns.</summary>
    public static class FB
    {
        private const int PictureSize = 50;

        /// <summary>The stand-in's people: the one signed in and, all the others, that one's friends.</summary>
        private static readonly (string Id, string Name, double Timezone)[] People =
        {
            ("10000000000001", "Alex Sample", 0),
            ("10000000000002", "Bea Sample", 0),
            ("10000000000003", "Carl Sample", 0),
            ("10000000000004", "Dana Sample", 5.5)
        };

        /// <summary>Who signs in: Alex, unless a test's own call names another of the people.</summary>
        public static string StandInUserId = People[0].Id;

        /// <summary>The permissions the user declines in the login dialogs: none, unless a test's own call names some.</summary>
        public static string[] StandInDeclined = new string[0];

        private static (string Id, string Name, double Timezone)[] Friends
        {
            get { return People.Where(p => p.Id != StandInUserId).ToArray(); }
        }

        private static Dictionary<string, object> Profile()
        {
            var (_, name, timezone) = People.Single(p => p.Id == StandInUserId);
            return new Dictionary<string, object>
            {
                { "id", StandInUserId },
                { "name", name },
                { "first_name", name.Split(' ')[0] },
                { "last_name", name.Split(' ')[1] },
                { "email", name.ToLowerInvariant().Replace(' ', '.') + "@mail.localhost" },
                { "gender", "male" },
                { "link", "http://facebook.localhost/" + StandInUserId },
                { "locale", "en_US" },
                { "updated_time", "2016-01-01T00:00:00+0000" },
                { "birthday", "01/31/1990" },
                { "timezone", timezone },
                { "verified", true }
            };
        }

        private static long _lastId;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.UtcNow; }
        }

        /// <summary>Starts signed out: only an authResponse from an earlier login's RawResult resumes that session.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = null;
            if (!string.IsNullOrEmpty(authResponse))
            {
                var login = (Dictionary<string, object>)MiniJSON.Json.Deserialize(authResponse);
                var expiration = DateTimeOffset.FromUnixTimeSeconds((long)login["expiration_timestamp"]).UtcDateTime;
                if ((string)login["user_id"] == StandInUserId && expiration > DateTime.UtcNow)
                {
                    AccessToken.CurrentAccessToken = new AccessToken((string)login["access_token"], StandInUserId, expiration,
                        ((List<object>)login["permissions"]).Cast<string>());
                }
            }
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            // Only writes to the log and sends no app activation event, unlike the SDK.
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Grants the permissions at once with no login dialog, unlike the SDK. Declines come
            // only from StandInDeclined.
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = Graph(query, method, formData);
            if (callback != null)
                callback(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Result result;
            if (!IsLoggedIn)
            {
                result = Failed("OAuthException: an active access token is required");
            }
            else
            {
                var recipients = (to ?? Friends.Select(f => f.Id)).Except(excludeIds ?? Enumerable.Empty<string>())
                    .Take(maxRecipients ?? int.MaxValue).ToList();
                // Sends nothing and shows no dialog. Recipients are taken from the friends here
                // instead of being chosen by the user, as in the SDK.
                result = Answer(new { request = (++_lastId).ToString(), to = recipients });
                result.To = recipients;
            }
            if (callback != null)
                callback(result);
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                // Shows no invite dialog and always reports it completed, unlike the SDK.
                if (callback != null)
                    callback(Answer(new { didComplete = true, appLinkUrl = appLinkUrl.ToString() }));
            }
        }

        /// <summary>Grants the permissions on top of those the current session holds, with a fresh token.</summary>
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions.ToList() : new List<string>();
            granted.AddRange((permissions ?? Enumerable.Empty<string>()).Except(granted).Except(StandInDeclined));
            var expiration = DateTime.UtcNow.AddDays(60);
            var token = new AccessToken("fb-" + StandInUserId + "-" + Guid.NewGuid().ToString("N"), StandInUserId, expiration, granted);
            AccessToken.CurrentAccessToken = token;

            var result = Answer(new
            {
                user_id = StandInUserId,
                access_token = token.TokenString,
                expiration_timestamp = new DateTimeOffset(expiration).ToUnixTimeSeconds(),
                permissions = granted
            });
            result.AccessToken = token;
            if (callback != null)
                callback(result);
        }

        private static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn)
                return Failed("OAuthException: an active access token is required");

            var parts = query.Split('?', 2);
            var path = parts[0].Trim('/');
            var arguments = (parts.Length > 1 ? parts[1] : string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : string.Empty);

            if (method == HttpMethod.GET && path == "me")
            {
                string fields;
                var wanted = arguments.TryGetValue("fields", out fields) ? fields.Split(',') : new[] { "name" };
                return Answer(Profile().Where(p => p.Key == "id" || wanted.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value));
            }
            if (method == HttpMethod.GET && path == "me/picture")
                return new Result { RawResult = string.Empty, Texture = new Texture2D(PictureSize, PictureSize) };
            if (method == HttpMethod.GET && path == "me/friends")
                return Answer(new { data = Friends.Select(f => new { name = f.Name, id = f.Id }), summary = new { total_count = Friends.Length } });
            if (method == HttpMethod.POST && path.StartsWith("me/"))
            {
                if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                    return Failed("(#200) Requires extended permission: publish_actions");
                if (formData == null || formData.Count == 0)
                    return Failed("(#100) The post has no content");
                return Answer(new { id = StandInUserId + "_" + (++_lastId) });
            }
            return Failed("(#2500) Unknown path components: /" + path);
        }

        private static Result Answer(object json)
        {
            return new Result { RawResult = JsonSerializer.Serialize(json) };
        }

        private static Result Failed(string error)
        {
            return new Result { Error = error, RawResult = JsonSerializer.Serialize(new { error = new { message = error } }) };
        }
    }
}
