// Stand-in for Google.GData.Client (the Google GData client library is not served by any registry).
// Only the members CALSAFEN calls. Google's sign-in is a plain stand-in (a local approval page, then tokens); no network is used.
using System;
using System.Collections.Generic;
using System.IO;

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
    /// Sign-in stand-in: the authorization URL leads to a local page standing for Google's approval page
    /// (the URL's fragment names it), whose title carries a new code as "Success code=...", as Google's does.
    /// Only a code handed out so is exchanged, once, for a token of one stand-in account.
    /// </summary>
    public static class OAuthUtil
    {
        public const string ACCOUNT = "calsafen.user@gmail.com";

        const string APPROVAL = "https://accounts.google.com/o/oauth2/approval";

        static readonly HashSet<string> _codes = new HashSet<string>();

        public static string CreateOAuth2AuthorizationUrl(OAuth2Parameters parameters)
        {
            var code = Guid.NewGuid().ToString("N");
            lock (_codes) _codes.Add(code);
            var page = Path.Combine(Path.GetTempPath(), "google-approval-" + code + ".html");
            File.WriteAllText(page, "<html><head><title>Success code=" + code + "</title></head><body>Google sign-in stand-in: signed in as " + ACCOUNT + "</body></html>");
            return new Uri(page).AbsoluteUri + "#" + APPROVAL;
        }

        public static void GetAccessToken(OAuth2Parameters parameters)
        {
            lock (_codes)
                if (parameters.AccessCode == null || !_codes.Remove(parameters.AccessCode))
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
