/*
 * Starts the token service on a free localhost port and drives it through
 * SecurityTokenServiceClientProxy. Tokens are granted only for the one configured user and
 * password. A refresh token works once, and reusing it faults. The using blocks dispose the
 * service when each test ends.
 */
using System.ServiceModel;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Tokens.ClientProxy;
using PritaNor.Blaise.Stubs.SecurityTokenService;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part121_SecurityTokensClientProxyTests
    {
        /// <summary>
        /// The token service stand-in on a free localhost port, for user "anna" with password "pw".
        /// </summary>
        internal static SecurityTokenService StartTokenService(out int port)
        {
            port = TestPorts.Free();
            var service = new SecurityTokenService("anna", "pw");
            service.Open(port);
            return service;
        }

        [Fact]
        public void RequestToken_GivesTokensToTheConfiguredUserOnly()
        {
            int port;
            using (StartTokenService(out port))
            {
                var proxy = new SecurityTokenServiceClientProxy("localhost", port);

                TokenResponse granted = proxy.RequestToken(new AccessTokenRequest { Username = "anna", Password = "pw" });
                // A wrong user gets a normal response with a null access token, not an exception.
                TokenResponse refused = proxy.RequestToken(new AccessTokenRequest { Username = "bob", Password = "pw" });

                Assert.False(string.IsNullOrEmpty(granted.AccessToken));
                Assert.False(string.IsNullOrEmpty(granted.RefreshToken));
                Assert.Null(refused.AccessToken);
            }
        }

        [Fact]
        public void RefreshToken_NewTokensOnceThenTheServiceFaults()
        {
            int port;
            using (StartTokenService(out port))
            {
                // This overload also names the scheme, where the other test gives only host and
                // port.
                var proxy = new SecurityTokenServiceClientProxy("http", "localhost", port);
                TokenResponse first = proxy.RequestToken(new AccessTokenRequest { Username = "anna", Password = "pw" });

                // The first refresh uses up the refresh token from the original grant.
                TokenResponse refreshed = proxy.RefreshToken(new RefreshTokenRequest { RefreshToken = first.RefreshToken });
                var fault = Assert.Throws<FaultException>(() => proxy.RefreshToken(new RefreshTokenRequest { RefreshToken = first.RefreshToken }));

                Assert.NotEqual(first.AccessToken, refreshed.AccessToken);
                // Reusing the spent token raises a FaultException whose code name is
                // refresh_token_invalid. The first refresh had returned a new access token.
                Assert.Equal("refresh_token_invalid", fault.Code.Name);
            }
        }
    }
}
