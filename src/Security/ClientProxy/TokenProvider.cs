/*
 * Static helpers that produce BlaiseTokens in three ways: a pair built from constant strings, a
 * pair obtained by logging in to the security token service with a user name and password, or an
 * anonymous pair from that service. Each service call creates a new token service proxy from the
 * given binding, host and port.
 */
using System.Security;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Tokens.ClientProxy;

namespace PritaNor.Blaise.Security.ClientProxy
{
    public static class TokenProvider
    {
        public static BlaiseTokens GetServiceToken()
        {
            return new BlaiseTokens("fakeToken", "fakeToken");
        }


        /// <summary>
        /// The SecureString is turned into a plain string for the request, and the response is
        /// wrapped as it comes, with no check for an empty access token, unlike RequestNewTokens.
        /// </summary>
        public static BlaiseTokens GetBlaiseTokens(string binding, string stsHost, int stsPort, string userName, SecureString password)
        {
            var response = (new SecurityTokenServiceClientProxy(binding, stsHost, stsPort)).RequestToken(new AccessTokenRequest
                                                                                                       {
                                                                                                           Username = userName,
                                                                                                           Password = Security.NormalString(password)
                                                                                                       });
            return new BlaiseTokens(response.AccessToken, response.RefreshToken);
        }


        public static BlaiseTokens GetAnonymousToken(string binding, string stsHost, int stsPort)
        {
            var response = (new SecurityTokenServiceClientProxy(binding, stsHost, stsPort)).GetAnonymousToken();

            return new BlaiseTokens(response.AccessToken, response.RefreshToken);
        }
    }
}
