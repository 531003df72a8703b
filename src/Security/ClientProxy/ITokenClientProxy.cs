/*
 * Contract for proxies that expose their current token pair and report whether the access or
 * refresh token has expired.
 */
using PritaNor.Blaise.Security.Shared;

namespace PritaNor.Blaise.Security.ClientProxy
{
    public interface ITokenClientProxy
    {
        BlaiseTokens CurrentTokens { get; }

        bool IsAccessTokenExpired();

        bool IsRefreshTokenExpired();
    }
}
