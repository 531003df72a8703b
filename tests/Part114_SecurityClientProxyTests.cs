/*
 * Tests the security client proxies against an in-process token service, started by
 * Part121_SecurityTokensClientProxyTests.StartTokenService, which hands back the port it listens
 * on. Two private proxies derive from the synchronous and asynchronous token proxy bases and
 * expose their protected refresh and log-on calls to the tests. The tests cover getting tokens by
 * user and password, refreshing held tokens and what happens when the refresh token is already
 * spent, and the retry pattern that reruns a call on a new proxy after the tokens change. They
 * also cover the message inspector's bearer header and reading back a park definition stored by
 * ServerParkDefinitionLogic.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.ServerParkLogic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Security.Tokens.IServiceContract;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part114_SecurityClientProxyTests
    {
        /// <summary>
        /// A synchronous proxy on the token service's own address, as the service proxies derive.
        /// </summary>
        private class TokenServiceUserProxy : TokenClientProxy
        {
            /// <summary>
            /// Host is fixed to localhost and the port comes from the started service; the tokens
            /// object is shared with the caller.
            /// </summary>
            public TokenServiceUserProxy(int port, BlaiseTokens tokens)
                : base("localhost", port, ServiceNames.SecurityTokenServiceAddress, tokens)
            {
            }

            public override ServicePortKind ServiceConfigurationPortKind()
            {
                return ServicePortKind.Management;
            }

            public void Refresh()
            {
                // RefreshTokenAction returns a delegate, and the second pair of parentheses
                // invokes it, updating the tokens this proxy holds.
                RefreshTokenAction()();
            }
        }

        private class TokenServiceAsyncProxy : TokenClientProxyAsync<ISecurityTokenService>
        {
            public TokenServiceAsyncProxy(int port, BlaiseTokens tokens)
                : base(new BasicHttpBinding(), new EndpointAddress(string.Format(ServiceNames.SecurityTokenServiceAddress, "localhost", port)), ServiceNames.SecurityTokenServiceAddress, tokens)
            {
            }

            public override ServicePortKind ServiceConfigurationPortKind()
            {
                return ServicePortKind.Management;
            }

            public bool LogOn(string userName, string password)
            {
                // RequestNewTokens is protected, so this wrapper exposes it. It returns false for
                // a user the service refuses.
                return RequestNewTokens(userName, password);
            }
        }

        [Fact]
        public void TokenProvider_GetsTokensForTheUserAndNoneForAWrongPassword()
        {
            int port;
            using (Part121_SecurityTokensClientProxyTests.StartTokenService(out port))
            {
                // A wrong password still returns a BlaiseTokens object, only without an access
                // token, so no exception has to be caught.
                BlaiseTokens tokens = TokenProvider.GetBlaiseTokens(string.Empty, "localhost", port, "anna", "pw".ToSecureString());
                BlaiseTokens refused = TokenProvider.GetBlaiseTokens(string.Empty, "localhost", port, "anna", "wrong".ToSecureString());

                Assert.True(tokens.HasAccessToken && tokens.HasRefreshToken);
                Assert.False(refused.HasAccessToken);
            }
        }

        [Fact]
        public void AsyncProxy_HoldsTheTokensOfASuccessfulLogOnOnly()
        {
            int port;
            using (Part121_SecurityTokensClientProxyTests.StartTokenService(out port))
            {
                // Starts with empty tokens. The proxy writes into this same object, so the test
                // reads the outcome from tokens directly.
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new TokenServiceAsyncProxy(port, tokens);

                // The refused log-on leaves the shared tokens empty; only the later successful one
                // fills both the access and the refresh token.
                Assert.False(proxy.LogOn("bob", "pw"));
                Assert.False(tokens.HasAccessToken);
                Assert.True(proxy.LogOn("anna", "pw"));
                Assert.True(tokens.HasAccessToken && tokens.HasRefreshToken);
            }
        }

        [Fact]
        public void RefreshTokenAction_RenewsTheHeldTokensOrFallsBackToAnonymous()
        {
            int port;
            using (Part121_SecurityTokensClientProxyTests.StartTokenService(out port))
            {
                BlaiseTokens tokens = TokenProvider.GetBlaiseTokens(string.Empty, "localhost", port, "anna", "pw".ToSecureString());
                // Both values are saved before the refresh so the test can see each one replaced.
                string firstAccessToken = tokens.AccessToken;
                string spentRefreshToken = tokens.RefreshToken;
                var proxy = new TokenServiceUserProxy(port, tokens);

                proxy.Refresh();
                Assert.NotEqual(firstAccessToken, tokens.AccessToken);
                Assert.NotEqual(spentRefreshToken, tokens.RefreshToken);

                // A second token set is built from the already spent refresh token. Refreshing it
                // still changes the access token but leaves the refresh token as it was.
                var stale = new BlaiseTokens(firstAccessToken, spentRefreshToken);
                new TokenServiceUserProxy(port, stale).Refresh();
                Assert.NotEqual(firstAccessToken, stale.AccessToken);
                Assert.Equal(spentRefreshToken, stale.RefreshToken);
            }
        }

        [Fact]
        public void RetryPattern_RepeatsTheCallOnANewProxyAfterTheTokensChange()
        {
            int port;
            using (Part121_SecurityTokensClientProxyTests.StartTokenService(out port))
            {
                BlaiseTokens tokens = TokenProvider.GetBlaiseTokens(string.Empty, "localhost", port, "anna", "pw".ToSecureString());
                var proxies = new List<TokenServiceUserProxy>();
                var accessTokensUsed = new List<string>();

                // The action records the access token its proxy holds and refreshes on its first
                // run only, which changes the shared tokens. The retry then asks the factory for a
                // second proxy and reruns the action, which sees the new access token.
                RetryPattern.RetryAsyncAction(proxy =>
                                              {
                                                  accessTokensUsed.Add(proxy.CurrentTokens.AccessToken);
                                                  if (accessTokensUsed.Count == 1)
                                                  {
                                                      proxy.Refresh();
                                                  }
                                              },
                                              () =>
                                              {
                                                  proxies.Add(new TokenServiceUserProxy(port, tokens));
                                                  return proxies[proxies.Count - 1];
                                              },
                                              tokens);

                // Exactly one retry happened: two proxies were built and the action ran twice.
                Assert.Equal(2, proxies.Count);
                Assert.Equal(2, accessTokensUsed.Count);
                Assert.NotEqual(accessTokensUsed[0], accessTokensUsed[1]);
            }
        }

        [Fact]
        public void RetryPattern_RepeatsEachCallOnlyOnTheFirstTokenChangeAfterIt()
        {
            // No service runs here. The actions only record a name and never call their proxy, so
            // port 1 is never contacted.
            var tokens = new BlaiseTokens("access1", "refresh1");
            var calls = new List<string>();
            RetryPattern.RetryAsyncAction(proxy => calls.Add("first"), () => new TokenServiceUserProxy(1, tokens), tokens);
            RetryPattern.RetryAsyncAction(proxy => calls.Add("second"), () => new TokenServiceUserProxy(1, tokens), tokens);

            // The first token change may rerun the registered actions; the second must add no
            // further calls.
            tokens.UpdateTokens("access2", "refresh2");
            int callsAfterFirstChange = calls.Count;
            tokens.UpdateTokens("access3", "refresh3");
            Assert.Equal(callsAfterFirstChange, calls.Count);
        }

        [Theory]
        [InlineData("abc", "Bearer abc")]
        [InlineData("", null)]
        public void JwtTokenMessageInspector_AddsTheBearerHeaderOnlyWithAToken(string accessToken, string expectedHeader)
        {
            Message request = Message.CreateMessage(MessageVersion.Soap11, "RequestToken");

            // BeforeSendRequest takes the message by ref; the second argument is passed as null.
            new JwtTokenMessageInspector(accessToken).BeforeSendRequest(ref request, null);

            int index = request.Headers.FindHeader("Authorization", "http://schemas.surveyplatform.example/2016/06/authheader");
            // FindHeader returns a negative index when the header is absent, which maps to null.
            // That matches the expected null for the empty-token row, and "Bearer abc" for the
            // token row.
            Assert.Equal(expectedHeader, index < 0 ? null : request.Headers.GetHeader<string>(index));
        }

        // The in-process data entry finds a park where 012's ServerParkDefinitionLogic keeps the parks of the
        // deploy folder's settings.
        [Fact]
        public void ServerParkReadLogic_ReadsTheParkThatServerParkDefinitionLogicStored()
        {
            // The static database file is saved, set to null for the test, and restored in finally
            // so later tests see the original value.
            string databaseFile = ServerParkDefinitionLogic.DatabaseFile;
            ServerParkDefinitionLogic.DatabaseFile = null;
            try
            {
                // A unique name per run keeps this park from clashing with one stored by an
                // earlier run.
                string name = "Park" + System.Guid.NewGuid().ToString("N");
                new ServerParkDefinitionLogic().CreateServerParkDefinition(new ServerParkDefinition201603 { Name = name, Location = "Surveys", LoadBalancer = "http://localhost:8033", MasterAddress = "", Servers = new ServerDefinition3[0] });

                // The provider is called with false as its second argument and must return the
                // park just created.
                Assert.Equal(name, ServerParkDefinitionProvider.GetServerParkdefinition(name, false).Name);
            }
            finally
            {
                ServerParkDefinitionLogic.DatabaseFile = databaseFile;
            }
        }
    }
}
