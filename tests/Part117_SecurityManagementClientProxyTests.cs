/*
 * Hosts a stubbed ISecurityManagementService whose GetRoles returns one fixed role. It connects
 * SecurityManagementServiceClientProxy to it on localhost and checks that the role reaches the
 * caller through the service channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.ClientProxy;
using PritaNor.Blaise.Security.Management.IServiceContract;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part117_SecurityManagementClientProxyTests
    {
        [Fact]
        public void Proxy_GetsTheRolesFromTheService()
        {
            // GetRoles is the only operation given a handler, and it is the only call the test
            // makes through the proxy.
            var service = ServiceStub.For<ISecurityManagementService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetRoles", args => new[] { new Role { Id = 1, Name = "Interviewer" } } }
            });
            int port;
            // Open returns through out the port it listened on. The using block closes the host
            // when the test ends.
            using (ServiceHosting.Open<ISecurityManagementService>(service, ServiceNames.SecurityManagementAddress, out port))
            {
                var proxy = new SecurityManagementServiceClientProxy("localhost", port, new BlaiseTokens(string.Empty, string.Empty));

                Assert.Equal("Interviewer", proxy.GetRoles().Single().Name);
            }
        }
    }
}
