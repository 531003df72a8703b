/*
 * Checks the session client proxy against a started server park, and the mapping from a server's
 * reported date to a session server version. The class belongs to an xUnit collection, so it never
 * runs in parallel with other tests of that collection.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    [Collection(NetTcpLast.Name)]
    public class Part110_SessionClientProxyTests
    {
        [Fact]
        public void ServerParkProxy_AddsASessionAndReadsTheServerVersion()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            // Client calls run inside the park's RunClient; adding a session for the park's survey
            // with key 1001 must yield a non-empty id.
            park.RunClient(() =>
            {
                var proxy = new SessionServiceServerParkClientProxy(ServerParkDomain.ParkName, new BlaiseTokens(string.Empty, string.Empty));

                Assert.NotEqual(Guid.Empty, proxy.AddSession(ServerParkDomain.SurveyId, "1001"));
                Assert.Equal(SessionServerVersion.March2016, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            });
        }

        [Theory]
        [InlineData(2015, 6, SessionServerVersion.June2015)]
        [InlineData(2015, 8, SessionServerVersion.Unknown)]
        [InlineData(2017, 1, SessionServerVersion.March2016)]
        public void GetServerVersion_MapsTheServerDate(int year, int month, SessionServerVersion expected)
        {
            // Only year and month are set: June 2015 maps to June2015, August 2015 to Unknown, and
            // January 2017 to March2016.
            var response = new VersionResponse { CurrentVersion = new VersionInfo { Year = year, Month = month } };

            Assert.Equal(expected, VersionHelper.GetServerVersion(response));
        }
    }
}
