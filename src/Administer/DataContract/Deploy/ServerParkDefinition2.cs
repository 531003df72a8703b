/*
 * Describes a park of servers under the 2013/12 contract namespace. The copy constructor passes
 * the source's servers through SetServers, which rebuilds each one as a ServerDefinition2 and so
 * keeps its logical root fields when present. Load balancer and master address are copied only
 * from sources that implement those interfaces. GetServers hands back the stored array itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    /// <summary>
    /// Adds MasterAddress, and stores its servers as ServerDefinition2.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/12", Name = "ServerParkDefinition")]
    public class ServerParkDefinition2 : IServerParkDefinition, IHasLoadBalancer, IHasMasterAddress
    {
        public ServerParkDefinition2()
        {

        }

        /// <summary>
        /// Each optional field is copied only when the source implements that interface; otherwise
        /// it stays null.
        /// </summary>
        public ServerParkDefinition2(IServerParkDefinition clone)
        {
            this.Name = clone.Name;
            SetServers(clone.GetServers());
            this.Location = clone.Location;
            this.WebsiteName = clone.WebsiteName;
            if (clone is IHasLoadBalancer)
            {
                this.LoadBalancer = (clone as IHasLoadBalancer).LoadBalancer;
            }
            if (clone is IHasMasterAddress)
            {
                this.MasterAddress = (clone as IHasMasterAddress).MasterAddress;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ServerDefinition2[] Servers { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string WebsiteName { get; set; }

        [DataMember]
        public string LoadBalancer { get; set; }

        [DataMember]
        public string MasterAddress { get; set; }

        public IEnumerable<IServerDefinition> GetServers()
        {
            // This returns the live array, not a copy, and it is null after the parameterless
            // constructor until servers are set.
            return Servers;
        }

        /// <summary>
        /// A null argument yields an empty array, never null.
        /// </summary>
        public void SetServers(IEnumerable<IServerDefinition> servers)
        {
            if (servers != null)
            {
                // ToArray runs the copies at once, so each server is copied now. A null element
                // makes the copy constructor throw.
                Servers = servers.Select(x => new ServerDefinition2(x)).ToArray();
            }
            else
            {
                Servers = new ServerDefinition2[0];
            }
        }
    }
}
