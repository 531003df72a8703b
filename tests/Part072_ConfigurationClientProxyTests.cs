/*
 * Hosts a stubbed configuration service on a local port and calls it through the real client
 * proxy. The test checks that the park name argument reaches the operation and that the returned
 * configuration array comes back intact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Configuration.ClientProxy;
using PritaNor.Blaise.Runtime.Configuration.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part072_ConfigurationClientProxyTests
    {
        [Fact]
        public void Proxy_GetsTheConfigurationsOfAServerPark()
        {
            // The stub answers the operation by its name and builds the result from its first
            // argument. Passing "Park1" must therefore come back as "Park1/Survey1", and a lost or
            // altered argument fails the assertion.
            var service = ServiceStub.For<IConfigurationService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetServerParkConfigurations201606", args => new[] { new InstrumentConfiguration201606 { InstrumentName = (string)args[0] + "/Survey1" } } }
            });
            int port;
            using (ServiceHosting.Open<IConfigurationService>(service, ServiceNames.ConfigurationAddress, out port))
            {
                var proxy = new ConfigurationServiceClientProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty), TimeSpan.FromSeconds(30));

                Assert.Equal("Park1/Survey1", proxy.GetServerParkConfigurations201606("Park1").Single().InstrumentName);
            }
        }
    }
}
