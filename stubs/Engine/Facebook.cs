// Stands in for the Facebook SDK for Unity: a local sign-in service. Init and login succeed at once
// for one local user, and the profile query answers that user's name and a placeholder picture.
using System;
using System.Collections.Generic;
using System.IO;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public List<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            // onHideUnity is ignored here; the SDK calls it when its own interface covers or
            // uncovers the game.
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Every permission asked for is granted; with the SDK the user can decline some of
            // them or cancel the login.
            AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = Environment.UserName,
                Permissions = new List<string>(permissions)
            };
            callback(new Result
            {
                ResultDictionary = new Dictionary<string, object> { { "user_id", Environment.UserName } }
            });
        }

        /// <summary>
        /// Answers the profile query for the signed-in user, whatever the query.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var url = new Uri(Path.Combine(AppContext.BaseDirectory, "placeholder.png")).AbsoluteUri;
            var data = new Dictionary<string, object> { { "url", url } };
            callback(new Result
            {
                ResultDictionary = new Dictionary<string, object>
                {
                    { "id", Environment.UserName },
                    { "name", Environment.UserName },
                    { "picture", new Dictionary<string, object> { { "data", data } } }
                }
            });
        }
    }
}
