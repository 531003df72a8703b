/*
 * Hosts an in-process stub notify service on a port chosen by ServiceHosting.Open, then drives it
 * through NotifyServiceClientSuperProxy on localhost. The test checks both the machine id the
 * proxy returns and the notifications the stub recorded. The stub writes each call into a shared
 * list, which the test compares once the proxy calls have returned.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Notify.ClientProxy;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part017_NotifyClientProxyTests
    {
        /// <summary>
        /// A minimal notify service: it answers with its machine id and records what it is told.
        /// </summary>
        private class NotifyService : INotifyService
        {
            /// <summary>
            /// One entry per call, in arrival order: the action followed by the instrument name, or
            /// "server:port" for a webserver change. This lets one assertion compare the whole
            /// sequence.
            /// </summary>
            public readonly List<string> Told = new List<string>();

            public string GetMachineId() { return "machine-1"; }
            public void NotifyInstrumentDeployed(InstrumentMeta meta) { Told.Add("Deployed " + meta.InstrumentName); }
            public void NotifyInstrumentRemoved(InstrumentMeta meta) { Told.Add("Removed " + meta.InstrumentName); }
            public void NotifyInstrumentActivated(InstrumentMeta meta) { Told.Add("Activated " + meta.InstrumentName); }
            public void NotifyInstrumentDeactivated(InstrumentMeta meta) { Told.Add("Deactivated " + meta.InstrumentName); }
            public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port) { Told.Add(newWebserver + ":" + port); }
        }

        [Fact]
        public void SuperProxy_NotifiesTheServerAndReadsItsMachineId()
        {
            var service = new NotifyService();
            int port;
            // Open hands back the port it listens on through the out parameter. The using block
            // disposes the returned host when the test ends.
            using (ServiceHosting.Open<INotifyService>(service, ServiceNames.NotifyAddress, out port))
            {
                var proxy = new NotifyServiceClientSuperProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                proxy.NotifyInstrumentDeployed(new InstrumentMeta { InstrumentName = "Survey1" });
                proxy.NotifyInstrumentChangedWebserver(new InstrumentMeta { InstrumentName = "Survey1" }, "web2", "81");

                Assert.Equal("machine-1", proxy.GetMachineId());
                // Two calls give exactly two entries, in call order. The webserver change records
                // only the new server and port, not the instrument name.
                Assert.Equal(new[] { "Deployed Survey1", "web2:81" }, service.Told);
            }
        }
    }
}
