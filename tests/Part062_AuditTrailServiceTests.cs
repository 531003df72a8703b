/*
 * Hosts AuditTrailService in the test process and drives it through the client proxy. Events and a
 * key value sent to the host are flushed and then read back through the same proxy. The instrument
 * comes from the registration helper of the logic tests, because the service answers empty for an
 * instrument with no configuration.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy;
using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
using PritaNor.Blaise.Runtime.AuditTrail.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.AuditTrail
{
    public class Part062_AuditTrailServiceTests
    {
        [Fact]
        public void EventsSentToTheHostedServiceAreStoredAndReadBack()
        {
            Guid instrument = Part058_AuditTrailLogicTests.Instrument(), session = Guid.NewGuid();
            int port;
            // Open reports the port the host listens on, and the host lasts for the using block.
            using (ServiceHosting.Open<IAuditTrailService>(new AuditTrailService(), ServiceNames.AuditTrailAddress, out port))
            {
                var proxy = new AuditTrailServiceClientProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                proxy.AddEvents201606(new EventInfoCollection { InstrumentId = instrument, SessionId = session, Events = new[] { new EventInfo { TimeStamp = DateTime.Now, Content = "<StartSession/>" } } });
                proxy.SpecifyKeyValue201606(instrument, session, "1001");
                // Flush runs before the reads, as it does in the logic tests.
                AuditTrailService.Flush();

                Assert.Equal("<StartSession/>", proxy.GetSessionEvents(instrument, session, null).Single().Content);
                Assert.Equal(new[] { session }, proxy.GetSessionIdsByKeyValue(instrument, "1001"));
                // An instrument without a configuration fails in the logic; the service answers empty.
                Assert.Empty(proxy.GetSessionEvents(Guid.NewGuid(), session, null));
            }
        }
    }
}
