/*
 * Server park contract for the 2013/03 namespace, the smallest park shape: name, servers, location
 * and website name, with no load balancer. Servers pass through SetServers, which rebuilds each as
 * a new ServerDefinition or stores an empty array for null input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    /// <summary>
    /// The contract name matches the later park classes, so only the namespace separates this shape
    /// on the wire.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03", Name = "ServerParkDefinition")]
    public class ServerParkDefinitionMarch : IServerParkDefinition
    {
        public ServerParkDefinitionMarch()
        {

        }
        /// <summary>
        /// A source whose servers were never set gives an empty list, as SetServers stores it.
        /// </summary>
        public ServerParkDefinitionMarch(IServerParkDefinition clone)
        {
            this.Name = clone.Name;
            SetServers(clone.GetServers());
            this.Location = clone.Location;
            this.WebsiteName = clone.WebsiteName;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ServerDefinition[] Servers { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string WebsiteName { get; set; }

        /// <summary>
        /// Returns the stored array, not a copy, so changes to its elements show in this park.
        /// </summary>
        public IEnumerable<IServerDefinition> GetServers()
        {
            return Servers;
        }

        /// <summary>
        /// Extra members of richer server types, such as a binding, are lost because
        /// ServerDefinition copies only the base fields.
        /// </summary>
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
