using System;
using System.Collections.Generic;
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
    [Collection(NetTcpLast.Name)]
    public class Part064_CatiClientProxyTests
    {
        [Fact]
        public void Proxies_ReadTheVersionOfTheDataAndManagementServices()
        {
            var version = new Dictionary<string, Func<object[], object>>
            {
                { "GetVersionResponse", args => new VersionResponse { CurrentVersion = new VersionInfo { Year = 2016, Month = 6 } } }
            };
            int dataPort, managementPort;
            using (ServiceHosting.Open<ICatiDataService>(ServiceStub.For<ICatiDataService>(version), ServiceNames.CatiDataAddress, out dataPort))
            using (ServiceHosting.Open<ICatiManagementService>(ServiceStub.For<ICatiManagementService>(version), ServiceNames.CatiManagementAddress, out managementPort))
            using (ServerParkHosting.Open("Park1", managementPort, "CATI"))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var dataProxy = new CatiDataServiceClientProxy("http", "localhost", dataPort, tokens);
                var managementProxy = new CatiManagementServiceClientProxy("Park1", tokens);

                Assert.Equal(CatiServerVersion.June2016, VersionHelper.GetServerVersion(dataProxy.GetVersionResponse()));
                Assert.Equal(CatiServerVersion.June2016, VersionHelper.GetServerVersion(managementProxy.GetVersionResponse()));
            }
        }

        [Fact]
        public void DataProxy_GetsACaseOfTheDaybatchFromTheCatiService()
        {
            using (var survey = new PritaNor.Blaise.Tests.Runtime.Cati.CatiSurvey("7,52,Oslo"))
            {
                var service = new CatiDataService();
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
