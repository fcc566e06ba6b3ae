// Stand-in for the Facebook SDK (Facebook.Unity): FB, AccessToken and the result interfaces, as the
// game calls them. No Facebook here: the log-in signs in a local user whose id is the setting
// SIGNIN_USER_ID; without it the log-in is cancelled. ShareLink posts for a signed-in user (else it is
// cancelled); AppRequest sends the invite to the friends listed in FB_INVITE_TO (comma-separated
// ids: the ones the player picks in Facebook's dialog); none picked: cancelled. Callbacks run at once.
// LogAppEvent writes to the log. A reset of the engine (EngineLoop.Clear(true)) signs the user out.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<in T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IShareResult : IResult { }

    public interface IAppRequestResult : IResult { }

    public class AccessToken
    {
        internal AccessToken(string userId) { UserId = userId; }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; }
    }

    class Result : ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }

        public static readonly Result Cancel = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
    }

    public static class FB
    {
        static int posts, requests;

        static FB() { EngineLoop.Cleared += () => AccessToken.CurrentAccessToken = null; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string id = Environment.GetEnvironmentVariable("SIGNIN_USER_ID");
            if (string.IsNullOrEmpty(id))
            {
                callback?.Invoke(Result.Cancel);
                return;
            }
            AccessToken.CurrentAccessToken = new AccessToken(id);
            callback?.Invoke(new Result { RawResult = JsonSerializer.Serialize(new { user_id = id, permissions = string.Join(",", permissions) }) });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Result.Cancel);
                return;
            }
            callback?.Invoke(new Result { RawResult = JsonSerializer.Serialize(new { postId = AccessToken.CurrentAccessToken.UserId + "_" + ++posts }) });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            string picked = Environment.GetEnvironmentVariable("FB_INVITE_TO");
            if (!IsLoggedIn || string.IsNullOrEmpty(picked))
            {
                callback?.Invoke(Result.Cancel);
                return;
            }
            callback?.Invoke(new Result { RawResult = JsonSerializer.Serialize(new { request = (++requests).ToString(), to = picked }) });
        }

        public static void LogAppEvent(string logEvent) => Debug.Log("FB app event: " + logEvent);
    }
}
