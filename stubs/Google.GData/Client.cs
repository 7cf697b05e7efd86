// Stand-in for Google.GData.Client (the Google GData client library is not served by any registry).
// Only the members CALSAFEN calls. Google's sign-in is a plain stand-in that hands out tokens; no network is used.
using System;

namespace Google.GData.Client
{
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException(string message) : base(message) { }
    }

    public class AtomContent
    {
        public string Content { get; set; }
    }

    /// <summary>
    /// An entry of a feed: a contact or a group.
    /// </summary>
    public class Entry
    {
        public string Self { get; internal set; }
        public string Title { get; set; }
        public DateTime Updated { get; internal set; }
        public bool Deleted { get; internal set; }
    }

    public class OAuth2Parameters
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string Scope { get; set; }
        public string AccessCode { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime TokenExpiry { get; set; }
    }

    public class RequestSettings
    {
        public RequestSettings(string applicationName, OAuth2Parameters parameters)
        {
            ApplicationName = applicationName;
            OAuth2Parameters = parameters;
        }

        public string ApplicationName { get; private set; }
        public OAuth2Parameters OAuth2Parameters { get; private set; }
    }

    /// <summary>
    /// Sign-in stand-in: every code is accepted and exchanged for a token of one stand-in account.
    /// </summary>
    public static class OAuthUtil
    {
        public const string ACCOUNT = "calsafen.user@gmail.com";

        public static string CreateOAuth2AuthorizationUrl(OAuth2Parameters parameters)
        {
            return string.Format("https://accounts.google.com/o/oauth2/auth?client_id={0}&redirect_uri={1}&scope={2}&response_type=code",
                Uri.EscapeDataString(parameters.ClientId ?? ""), Uri.EscapeDataString(parameters.RedirectUri ?? ""), Uri.EscapeDataString(parameters.Scope ?? ""));
        }

        public static void GetAccessToken(OAuth2Parameters parameters)
        {
            if (string.IsNullOrEmpty(parameters.AccessCode))
                throw new InvalidCredentialsException("invalid_grant");
            parameters.RefreshToken = "refresh-" + Guid.NewGuid().ToString("N");
            RefreshAccessToken(parameters);
        }

        public static void RefreshAccessToken(OAuth2Parameters parameters)
        {
            if (string.IsNullOrEmpty(parameters.RefreshToken))
                throw new InvalidCredentialsException("invalid_grant");
            parameters.AccessToken = "access-" + Guid.NewGuid().ToString("N");
            parameters.TokenExpiry = DateTime.Now.AddHours(1);
        }

        /// <summary>
        /// The userinfo (v1) JSON of the account that a token belongs to.
        /// </summary>
        public static string GetUserInfo(string accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
                throw new InvalidCredentialsException("invalid_token");
            return "{\"id\":\"1\",\"email\":\"" + ACCOUNT + "\",\"verified_email\":true}";
        }
    }
}
