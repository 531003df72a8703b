/*
 * Calls the started park's deploy service through both client proxies: the synchronous one over
 * basic http and, after SetupTcp, over net.tcp, and the event-based one, whose results arrive on
 * GetListOfInstrumentsCompleted. Each test expects Master as the server type and Sample as the
 * only listed survey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy.Async;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Administer
{
    /// <summary>
    /// In the NetTcp collection, so NetTcpLast runs it after the other collections, because SQLite
    /// files opened after net.tcp channels report a locked database.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part013_DeployClientProxyTests
    {
        private static readonly BlaiseTokens NoTokens = new BlaiseTokens(string.Empty, string.Empty);

        [Fact]
        public void Proxies_ListTheInstrumentsAndReadTheServerType()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var proxy = new DeployServiceClientProxy("localhost", park.ManagementPort, NoTokens);
            var asyncProxy = new DeployServiceClientSuperProxy(new BasicHttpBinding(), string.Format(ServiceNames.DeployAddress, "localhost", park.ManagementPort), NoTokens);
            var done = new ManualResetEvent(false);
            InstrumentMeta[] instruments = null;
            asyncProxy.GetListOfInstrumentsCompleted += (sender, e) => { instruments = e.Instruments; done.Set(); };

            // The call returns before the reply arrives; the handler stores the list and sets the
            // event, and the test waits on it for up to ten seconds after the synchronous checks.
            asyncProxy.GetListOfInstrumentsAsync(null);

            Assert.Equal(ServerType.Master, proxy.GetServerType());
            Assert.Equal("Sample", proxy.GetListOfInstruments().Single().InstrumentName);
            Assert.True(done.WaitOne(10000));
            Assert.Equal("Sample", instruments.Single().InstrumentName);
        }

        [Fact]
        public void CatiInstrumentsAsync_SendsTheRoleAndRaisesTheListEvent()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var asyncProxy = new DeployServiceClientSuperProxy(new BasicHttpBinding(), string.Format(ServiceNames.DeployAddress, "localhost", park.ManagementPort), NoTokens);
            var done = new ManualResetEvent(false);
            GetListOfInstrumentsCompletedEventArgs result = null;
            asyncProxy.GetListOfInstrumentsCompleted += (sender, e) => { result = e; done.Set(); };

            // The CATI list for the dial role comes back through the same completed event; the
            // park is expected to send an empty list with no error.
            asyncProxy.GetCatiInstrumentsAsync(CatiSurveyRoles.DialRole, null);

            Assert.True(done.WaitOne(10000));
            Assert.Null(result.Error);
            Assert.Empty(result.Instruments);
        }

        [Fact]
        public void SetupTcp_CallsTheServiceOverNetTcp()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var proxy = new DeployServiceClientProxy("localhost", park.ManagementPort, NoTokens);

            // SetupTcp switches this proxy to net.tcp, and the GetServerType call after it must
            // still answer Master.
            proxy.SetupTcp("Blaise Administer", 1200000, 1200000);

            Assert.Equal(ServerType.Master, proxy.GetServerType());
        }
    }
}
