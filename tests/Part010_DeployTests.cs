/*
 * Checks that a park definition upgraded from ServerParkDefinition3 survives a
 * DataContractSerializer round trip through ContractWire as the 2016/03 contract, keeping its run
 * mode, ports and roles, and that upgrading a definition without servers gives an empty server
 * list.
 */
using PritaNor.Blaise.Administer.DataContract.Deploy;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part010_DeployTests
    {
        [Fact]
        public void ParkDefinition_UpgradedFromVersion3_TravelsAsServerParkDefinition201603()
        {
            var old = new ServerParkDefinition3 { Name = "Park", RunMode = RunMode.ThickClientWithFallback, Servers = new[] { new ServerDefinition2 { Name = "localhost", Port = 8031, Roles = new[] { "RESOURCE" } } } };

            var got = ContractWire.RoundTrip(new ServerParkDefinition201603(old), out var xml);

            Assert.Equal("{http://schemas.surveydeploy.example/deploy/2016/03}ServerParkDefinition", xml.Name.ToString());
            Assert.Equal(RunMode.ThickClientWithFallback, got.RunMode);
            // Nothing in the old definition sets a session mode, yet the upgraded one is expected
            // to arrive as Local.
            Assert.Equal(SessionMode.Local, got.SessionMode);
            Assert.Equal(new[] { "RESOURCE" }, got.Servers[0].Roles);
            Assert.Equal(8031, got.Servers[0].Port);
        }

        [Fact]
        public void ParkDefinition_UpgradedFromOneWithoutServers_HasNoServers()
        {
            Assert.Empty(new ServerParkDefinition201603(new ServerParkDefinition3 { Name = "Park" }).Servers);
        }
    }
}
