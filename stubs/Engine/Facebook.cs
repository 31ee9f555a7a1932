// Stand-in for Facebook.Unity, a sign-in service: no one is ever signed in, so every call answers that at once.
using System;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppInviteResult : IResult { }

    class NotSignedIn : IGraphResult, IAppInviteResult
    {
        readonly string call;
        public NotSignedIn(string call) { this.call = call; }
        public override string ToString() { return "{\"error\":\"not signed in\",\"call\":\"" + call + "\"}"; }
    }

    public static class FB
    {
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // Calls back inside API, before it returns; the real SDK answers later, once its Graph
            // request completes.
            callback(new NotSignedIn(method + " " + query));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                callback(new NotSignedIn("AppInvite " + appLinkUrl));
            }
        }
    }
}
