/*
 * Hosts a stub reporting service and checks both proxies against it. The synchronous proxy fetches
 * a report by instrument and park, and the asynchronous proxy fetches the version with a handler
 * passed to each call. The second test shows that such a handler runs once, for its own call, and
 * is not kept for later calls on the same proxy.
 */
using System;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Administer.Reporting.ClientProxy;
using PritaNor.Blaise.Administer.Reporting.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;
using AsyncProxy = PritaNor.Blaise.Administer.Reporting.ClientProxy.Async.ReportingServiceClientProxy;

namespace PritaNor.Blaise.Tests.Administer
{
    public class Part020_ReportingClientProxyTests
    {
        /// <summary>
        /// A minimal reporting service: a report dated by the instrument's park, version 2015/06.
        /// </summary>
        private class ReportingService : IReportingService
        {
            public ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark)
            {
                // The instrument id is ignored, so a new Guid in the test still finds the report.
                // Any park other than "Park1" gets null.
                return serverpark == "Park1" ? new ReportingInfo { ReportDate = new DateTime(2016, 6, 1) } : null;
            }

            public VersionResponse GetVersionResponse()
            {
                return new VersionResponse { CurrentVersion = new VersionInfo { Year = 2015, Month = 6 } };
            }
        }

        [Fact]
        public void Proxies_GetTheReportAndTheVersionFromTheService()
        {
            int port;
            using (ServiceHosting.Open<IReportingService>(new ReportingService(), ServiceNames.ReportingAddress, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new ReportingServiceClientProxy("localhost", port, tokens);
                var asyncProxy = new AsyncProxy("localhost", port, tokens);
                var done = new ManualResetEvent(false);
                VersionResponse version = null;

                // The handler is passed with the call instead of being attached to an event. It
                // stores the response and then sets done.
                asyncProxy.GetVersionResponseAsync(null, (sender, e) => { version = e.VersionResponse; done.Set(); });

                Assert.Equal(new DateTime(2016, 6, 1), proxy.GetReportingInfoForSurvey(Guid.NewGuid(), "Park1").ReportDate);
                Assert.True(done.WaitOne(10000));
                Assert.Equal(2015, version.CurrentVersion.Year);
            }
        }

        [Fact]
        public void AHandlerGivenToAnAsyncCall_RunsForThatCallOnly()
        {
            int port;
            using (ServiceHosting.Open<IReportingService>(new ReportingService(), ServiceNames.ReportingAddress, out port))
            {
                var asyncProxy = new AsyncProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty));
                int first = 0;
                // An AutoResetEvent resets itself after each successful wait, so one event can
                // signal the first call and the second call separately.
                var done = new AutoResetEvent(false);

                asyncProxy.GetVersionResponseAsync(null, (sender, e) => { first++; done.Set(); });
                Assert.True(done.WaitOne(10000));
                asyncProxy.GetVersionResponseAsync(null, (sender, e) => done.Set());
                Assert.True(done.WaitOne(10000));

                // If the first handler had stayed attached, the second call would also have run it
                // and raised first to 2.
                Assert.Equal(1, first);
            }
        }
    }
}
