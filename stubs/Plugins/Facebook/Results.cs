// Stands in for the Facebook SDK for Unity: the result interfaces its calls answer with, and AccessToken.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IPayResult : IResult
    {
    }

    public class AccessToken
    {
        // Set by a sign-in, or by FB.Init from the token kept; null when signed out.
        public static AccessToken CurrentAccessToken { get; internal set; }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    internal class Result : ILoginResult, IGraphResult, IAppLinkResult, IAccessTokenRefreshResult, IPayResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get; internal set; }

        // A result carrying an error, or with a null error an empty successful one.
        internal Result(string error)
        {
            Error = error;
            ResultDictionary = new Dictionary<string, object>();
            if (error == null)
            {
                RawResult = "{}";
            }
            else
            {
                ResultDictionary["error"] = error;
                RawResult = "{\"error\":\"" + error + "\"}";
            }
        }

        public override string ToString()
        {
            return RawResult;
        }
    }
}
