/*
 * Hosts the instrument definition service and calls it through the super proxy over http on
 * localhost. It checks that an interview page comes back streamed and that an error page the
 * instrument lacks comes back null.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ClientProxy;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part006_InstrumentDefinitionClientProxyTests
    {
        [Fact]
        public void SuperProxy_GetsTheStreamedPagesOfTheInstrument()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(folder);
            byte[] preparedMeta;
            // The instrument is deployed into a fresh temporary folder, and the returned id goes
            // into the state below.
            Guid id = Part100_InstrumentDefinitionServiceTests.DeployInstrument(folder, out preparedMeta);
            var service = new InstrumentDefinitionService();
            int port;
            // Open hands back the port the host listens on, and the proxy is built with that port.
            using (ServiceHosting.Open<IInstrumentDefinitionService>(service, ServiceNames.InstrumentDefinitionAddress, out port))
            {
                // The tokens are built from two empty strings.
                var proxy = new InstrumentDefinitionServiceClientSuperProxy("http", "localhost", port, new BlaiseTokens(string.Empty, string.Empty));
                var state = new InstrumentDefinitionState { InstrumentId = id, InstrumentName = "Survey", LayoutSetName = "Main", ParallelName = "", LanguageName = "ENG" };

                StreamedInterviewPage page = proxy.GetStreamedInterviewPage(state, "Age");
                byte[] errorPage = proxy.GetStreamedErrorPage(state, "RangeError");

                // The streamed page for field Age is expected to carry exactly these two bytes.
                Assert.Equal(new byte[] { 9, 8 }, page.Page);
                // An error page named RangeError yields null rather than an exception.
                Assert.Null(errorPage);
            }
            // The folder is deleted only after the host has been disposed.
            System.IO.Directory.Delete(folder, true);
        }
    }
}
