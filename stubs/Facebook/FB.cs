// Stand-in for the Facebook SDK's FB (Facebook.Unity; the SDK is not available here): sign-in never succeeds.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }
    public enum ShareDialogMode { AUTOMATIC, NATIVE, WEB, FEED }

    // Callbacks are answered at once, each with an error result.
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub, while the SDK reports true once a login has produced a
        /// current access token.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        /// <summary>
        /// Answers at once with an error result and a null token, whereas the SDK shows its login
        /// dialog and calls back when the user finishes.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null) callback(new Result());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null) callback(new Result());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null) callback(new Result());
        }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IGraphResult : IResult { IList<object> ResultList { get; } }
    public interface IAppLinkResult : IResult { string Url { get; } }

    // The one answer of the stand-in: not signed in, nothing shared, no data.
    class Result : ILoginResult, IShareResult, IGraphResult, IAppLinkResult
    {
        public string Error { get { return "sign-in not available"; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return null; } }
        public AccessToken AccessToken { get { return null; } }
        public string PostId { get { return null; } }
        public IList<object> ResultList { get { return new List<object>(); } }
        public string Url { get { return null; } }
    }
}
