/*
 * Checks how the data service client proxy finds its server and how a server's reported year and
 * month map to a known data server version.
 */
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
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so this class does not run in
    /// parallel with other classes that join the same collection.
    /// </summary>
    [Collection(NetTcpLast.Name)]
    public class Part075_DataClientProxyTests
    {
        [Fact]
        public void ServerParkProxy_FindsTheDataServerThroughTheDeployServiceAndReadsItsVersion()
        {
            ServerParkDomain park = ServerParkDomain.Started;
            park.RunClient(() =>
            {
                var proxy = new DataServiceServerParkClientProxy(ServerParkDomain.ParkName, new BlaiseTokens(string.Empty, string.Empty));

                // Built from the park name alone, the proxy must end up on the configured external
                // communication port, and the live server's version must map to June20126.
                Assert.Equal(PritaNor.Blaise.Shared.Util.ConfigurationManager.ExternalCommunicationPort, proxy.Port);
                Assert.Equal(DataServerVersion.June20126, VersionHelper.GetServerVersion(proxy.GetVersionResponse()));
            });
        }

        /// <summary>
        /// The cases pin the mapping: 2014-8 gives Unknown, 2015-6 still gives September2014 and
        /// 2016-5 gives November2015. A date that lies between two versions therefore takes the
        /// older one.
        /// </summary>
        [Theory]
        [InlineData(2014, 8, DataServerVersion.Unknown)]
        [InlineData(2014, 9, DataServerVersion.September2014)]
        [InlineData(2015, 6, DataServerVersion.September2014)]
        [InlineData(2016, 5, DataServerVersion.November2015)]
        [InlineData(2017, 1, DataServerVersion.June20126)]
        public void GetServerVersion_MapsTheServerDate(int year, int month, DataServerVersion expected)
        {
            var response = new VersionResponse { CurrentVersion = new VersionInfo { Year = year, Month = month } };

            Assert.Equal(expected, VersionHelper.GetServerVersion(response));
        }
    }
}
