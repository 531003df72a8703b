/*
 * Server park contract for the 2013/09 namespace, holding a name, servers, location, website name
 * and a load balancer. GetServers and SetServers expose the servers as IServerDefinition, so any
 * park shape can be copied into this one, and SetServers rebuilds each entry as a new
 * ServerDefinition with only the base server fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    /// <summary>
    /// The contract name is shared with the other park classes, so the namespace alone tells the
    /// shapes apart on the wire.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/09", Name = "ServerParkDefinition")]
    public class ServerParkDefinition : IServerParkDefinition, IHasLoadBalancer
    {
        public ServerParkDefinition()
        {

        }

        public ServerParkDefinition(IServerParkDefinition clone)
        {
            this.Name = clone.Name;
            // Servers go through SetServers, so a source with null servers gives an empty array
            // here.
            SetServers(clone.GetServers());
            this.Location = clone.Location;
            this.WebsiteName = clone.WebsiteName;
            if (clone is IHasLoadBalancer)
            {
                // LoadBalancer is copied only from sources that have one; otherwise it stays null.
                this.LoadBalancer = (clone as IHasLoadBalancer).LoadBalancer;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ServerDefinition[] Servers { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string WebsiteName { get; set; }

        [DataMember]
        public string LoadBalancer { get; set; }

        /// <summary>
        /// Returns the stored array, not a copy, and null when Servers is null.
        /// </summary>
        public IEnumerable<IServerDefinition> GetServers()
        {
            return Servers;
        }

        public void SetServers(IEnumerable<IServerDefinition> servers)
        {
            if (servers != null)
            {
                Servers = servers.Select(x => new ServerDefinition(x)).ToArray();
            }
            else
            {
                Servers = new ServerDefinition[0];
            }
        }
    }
}
