/*
 * These are lowercase snake_case error codes for an invalid access token, an invalid refresh
 * token, and an action that requires login.
 */
namespace PritaNor.Blaise.Security
{
    public static class ErrorCodes
    {
        public const string AccessTokenInvalid = "access_token_invalid";
        public const string RefreshTokenInvalid = "refresh_token_invalid";
        public const string ActionRequiresLogin = "action_requires_login";
    }
}
