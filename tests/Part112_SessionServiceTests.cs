/*
 * Hosts a SessionService over HTTP on a local port and drives one session through it. The session
 * is added for the audit trail tests' instrument with key 1001, found again by that key, closed as
 * Completed and read back by id. The version the service reports must map to March2016.
 */
using System;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Tests.AuditTrail;
using Xunit;

namespace PritaNor.Blaise.Tests.Session
{
    public class Part112_SessionServiceTests
    {
        [Fact]
        public void SessionIsCreatedContinuedAndClosedThroughTheHostedService()
        {
            string instrument = Part058_AuditTrailLogicTests.Instrument().ToString();
            int port;
            using (ServiceHosting.Open<ISessionService>(new SessionService(), ServiceNames.SessionAddress, out port))
            {
                // The proxy is built from protocol, host and the port chosen at hosting, so it
                // reaches the service hosted here.
                var proxy = new SessionServiceServerParkClientProxy("http", "localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                Guid id = proxy.AddSession(instrument, "1001");
                Assert.Equal(id, proxy.GetInfoByKeyValue2(instrument, "1001").Id);
                proxy.CloseSession3(id, SessionStatus.Completed, instrument);

                Assert.Equal(SessionStatus.Completed, proxy.GetInfoById3(id, instrument).Status);
                Assert.Equal(SessionServerVersion.March2016, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            }
        }
    }
}
