/*
 * Checks the CATI data client proxy from two sides, and checks the mapping of server versions. One
 * test builds the proxy from the running server park's name and asks it for the server version.
 * Another hosts a CatiDataService itself on a free port, creates a daybatch in process first, and
 * then selects a case over the wire. The version theory needs no service at all: it feeds
 * VersionResponse values straight to VersionHelper.
 */
using System;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Cati.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel, so these do not
    /// overlap with the other NetTcpLast classes.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part064_CatiClientProxyTests
    {
        // The proxy finds the park's CATI server through the park's deploy service and reaches its service
        // (066, hosted by the server park stand-in).
        [Fact]
        public void DataProxy_ReachesTheCatiServiceOfTheServerPark()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            park.RunClient(() =>
            {
                var proxy = new CatiDataServiceClientProxy(ServerParkDomain.ParkName, new BlaiseTokens(string.Empty, string.Empty), true);

                // The proxy was given only the park name, so its port comes from the park lookup
                // and must equal the configured external communication port.
                Assert.Equal(PritaNor.Blaise.Shared.Util.ConfigurationManager.ExternalCommunicationPort, proxy.Port);
                Assert.Equal(CatiServerVersion.June2016, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            });
        }

        [Fact]
        public void DataProxy_GetsACaseOfTheDaybatchFromTheCatiService()
        {
            using (var survey = new PritaNor.Blaise.Tests.Runtime.Cati.CatiSurvey("7,52,Oslo"))
            {
                var service = new CatiDataService();
                // The daybatch is built before hosting, directly on the service object, so the
                // proxy's select finds the case already in it.
                service.SendVoidResponse201606(new CreateDaybatchAction201606 { MainInstrumentId = survey.InstrumentId, ServerPark = PritaNor.Blaise.Tests.Runtime.Cati.CatiSurvey.Park });
                int port;
                using (ServiceHosting.Open<ICatiDataService>(service, ServiceNames.CatiDataAddress, out port))
                {
                    var proxy = new CatiDataServiceClientProxy("http", "localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                    var selected = proxy.GetActionResponse201606(new SelectFormAction201606 { MainInstrumentId = survey.InstrumentId, ServerPark = PritaNor.Blaise.Tests.Runtime.Cati.CatiSurvey.Park, State = new CatiState { InterviewerName = "anna" } });
                    Assert.Equal("7", ((KeyValueKey)selected.KeyValue).KeyValue.Trim());
                }
            }
        }

        [Theory]
        [InlineData(2016, 3, CatiServerVersion.March2016)]
        [InlineData(2015, 11, CatiServerVersion.Unknown)]
        public void GetServerVersion_TellsMarchFromOlderServers(int year, int month, CatiServerVersion expected)
        {
            var response = new VersionResponse { CurrentVersion = new VersionInfo { Year = year, Month = month } };

            Assert.Equal(expected, VersionHelper.GetServerVersion(response));
        }
    }
}
