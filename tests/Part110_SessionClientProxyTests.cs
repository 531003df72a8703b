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
            var sessionId = Guid.NewGuid();
            var service = ServiceStub.For<ISessionService>(new Dictionary<string, Func<object[], object>>
            {
                { "AddSession", args => (string)args[0] == "Survey1" ? sessionId : Guid.Empty },
                { "GetVersionResponse", args => new VersionResponse { CurrentVersion = new VersionInfo { Year = 2015, Month = 11 } } }
            });
            int port;
            using (ServiceHosting.Open<ISessionService>(service, ServiceNames.SessionAddress, out port))
            using (ServerParkHosting.Open("Park1", port, "SESSION"))
            {
                var proxy = new SessionServiceServerParkClientProxy("Park1", new BlaiseTokens(string.Empty, string.Empty));

                Assert.Equal(sessionId, proxy.AddSession("Survey1", "1001"));
                Assert.Equal(SessionServerVersion.November2015, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            }
        }

        [Theory]
        [InlineData(2015, 6, SessionServerVersion.June2015)]
        [InlineData(2015, 8, SessionServerVersion.Unknown)]
        [InlineData(2017, 1, SessionServerVersion.March2016)]
        public void GetServerVersion_MapsTheServerDate(int year, int month, SessionServerVersion expected)
        {
            var response = new VersionResponse { CurrentVersion = new VersionInfo { Year = year, Month = month } };

            Assert.Equal(expected, VersionHelper.GetServerVersion(response));
        }
    }
}
