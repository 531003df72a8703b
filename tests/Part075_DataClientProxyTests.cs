using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    [Collection(NetTcpLast.Name)]
    public class Part075_DataClientProxyTests
    {
        [Fact]
        public void ServerParkProxy_ReadsAndSavesDataAndReadsTheServerVersion()
        {
            var saved = new List<string>();
            var service = ServiceStub.For<IDataService>(new Dictionary<string, Func<object[], object>>
            {
                { "ExecuteReadDataAction201606", args => new DataResponse2 { CompressedData = new byte[] { 1, 2, 3 } } },
                { "ExecuteVoidResponseAction201606", args => { saved.Add(((SaveDataAction201606)args[0]).State.RuleSessionId); return new VoidResponse2(); } },
                { "GetVersionResponse", args => new VersionResponse { CurrentVersion = new VersionInfo { Year = 2016, Month = 6 } } }
            });
            int port;
            using (ServiceHosting.Open<IDataService>(service, ServiceNames.DataAddress, out port))
            using (ServerParkHosting.Open("Park1", port, "DATA"))
            {
                var proxy = new DataServiceServerParkClientProxy("Park1", new BlaiseTokens(string.Empty, string.Empty));

                Assert.Equal(new byte[] { 1, 2, 3 }, proxy.ExecuteReadDataAction201606(new ReadDataAction201606 { LockID = "L1" }).CompressedData);
                Assert.NotNull(proxy.ExecuteVoidResponseAction201606(new SaveDataAction201606 { State = new DataState { RuleSessionId = "S1" } }));
                Assert.Equal(new[] { "S1" }, saved);
                Assert.Equal(DataServerVersion.June20126, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            }
        }

        [Theory]
        [InlineData(2014, 8, DataServerVersion.Unknown)]
        [InlineData(2014, 9, DataServerVersion.September2014)]
        [InlineData(2016, 5, DataServerVersion.November2015)]
        [InlineData(2017, 1, DataServerVersion.June20126)]
        public void GetServerVersion_MapsTheServerDate(int year, int month, DataServerVersion expected)
        {
            var response = new VersionResponse { CurrentVersion = new VersionInfo { Year = year, Month = month } };

            Assert.Equal(expected, VersionHelper.GetServerVersion(response));
        }
    }
}
