/*
 * Asks the park's data entry service for the start page through a synchronous proxy and through an
 * asynchronous proxy over basic HTTP. Both must land on the same first field.
 */
using System;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry2.ClientProxy;
using PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part095_DataEntry2ClientProxyTests
    {
        /// <summary>
        /// Both proxies reach the park's data entry service (097 in the server park stand-in); the asynchronous one
        /// through the Begin/End form of the same operation, so both forms must meet on the wire.
        /// </summary>
        [Fact]
        public void Proxies_GetTheStartPageFromTheService()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            var tokens = new BlaiseTokens(string.Empty, string.Empty);
            var proxy = new DataEntryServiceClientProxy("localhost", park.ExternalPort, tokens);
            // The endpoint is the data entry address filled with localhost and the park's external
            // port, which is the same port the synchronous proxy uses.
            var asyncProxy = new DataEntryServiceClientProxyAsync(new BasicHttpBinding(),
                new EndpointAddress(string.Format(ServiceNames.DataEntry2Address, "localhost", park.ExternalPort)), tokens);
            var done = new ManualResetEvent(false);
            PageResponse201606 asyncPage = null;

            // The asynchronous call starts before the synchronous one, so the two requests can
            // overlap. The callback stores the page before setting the event, which makes the page
            // readable once WaitOne returns true.
            asyncProxy.GetStartResponse201606Async(Start(), null, (sender, e) => { asyncPage = e.PageResponse; done.Set(); });

            Assert.Equal("Name", proxy.GetStartResponse201606(Start()).InterviewState.CurrentFieldName);
            // Waits at most 30000 milliseconds, and a false result fails the test instead of
            // hanging it.
            Assert.True(done.WaitOne(30000));
            Assert.Equal("Name", asyncPage.InterviewState.CurrentFieldName);
        }

        /// <summary>
        /// Builds a fresh action for each call, addressed to the sample survey by its fixed id and
        /// the park's name.
        /// </summary>
        static GoToStartPageAction3 Start()
        {
            return new GoToStartPageAction3 { State = new InterviewState { InstrumentId = Guid.Parse(ServerParkDomain.SurveyId), InstrumentName = "Sample", ServerPark = ServerParkDomain.ParkName } };
        }
    }
}
