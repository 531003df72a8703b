/*
 * These are the names the token service uses: the issuer string, the configuration keys for the
 * token lifetimes, the Authorization header name and its namespace, the Bearer scheme, form field
 * keys for tokens and credentials, cookie names, and the login page path. The lifetime entries are
 * key names, not the lifetimes themselves.
 */
namespace PritaNor.Blaise.Security
{
    public static class StsConstants
    {
        public const string Issuer = "Blaise STS";
        public const string ConfigAccessTokenLifetime = "StsAccessTokenLifetime";
        public const string ConfigRefreshTokenLifetime = "StsRefreshTokenLifetime";
        public const string AuthorizationHeader = "Authorization";
        public const string AuthorizationHeaderNs = "http://schemas.blaise.com/2016/06/authheader";
        public const string TokenType = "Bearer";
        public const string TokenCookieName = "Tokens";
        public const string AccessTokenFormKey = "AccessToken";
        public const string RefreshTokenFormKey = "RefreshToken";
        public const string UsernameFormKey = "Username";
        public const string PasswordFormKey = "Password";
        public const string ReturnUrlFormKey = "ReturnUrl";
        public const string LoginPageUrl = "BiLogin.aspx";
        public const string OriginalRuntimeParametersCookieName = "OriginalRuntimeParameters";
    }
}
