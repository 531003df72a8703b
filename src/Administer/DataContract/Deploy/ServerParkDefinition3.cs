/*
 * Server park contract for the 2014/09 namespace that adds a master address and run mode to the
 * earlier park fields and stores servers as ServerDefinition2. The copy constructor drops the CATI
 * role from every server and leaves out servers with no other role, while SetServers copies
 * servers with their roles as given. LoadBalancer, MasterAddress and RunMode are copied only when
 * the source has them, so they keep their defaults otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2014/09", Name = "ServerParkDefinition")]
    public class ServerParkDefinition3 : IServerParkDefinition, IHasLoadBalancer, IHasMasterAddress, IHasRunMode
    {
        public ServerParkDefinition3()
        {

        }

        public ServerParkDefinition3(IServerParkDefinition clone)
        {
            Name = clone.Name;
            // A null server list from the source is treated as empty, giving an empty Servers
            // array.
            Servers = CloneServerDefinitionWithoutCATI(clone.GetServers() ?? new IServerDefinition[0]);
            Location = clone.Location;
            WebsiteName = clone.WebsiteName;
            if (clone is IHasLoadBalancer)
            {
                LoadBalancer = (clone as IHasLoadBalancer).LoadBalancer;
            }
            if (clone is IHasMasterAddress)
            {
                MasterAddress = (clone as IHasMasterAddress).MasterAddress;
            }

            if (clone is IHasRunMode)
            {
                RunMode = (clone as IHasRunMode).RunMode;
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

        [DataMember]
        public RunMode RunMode { get; set; }

        public IEnumerable<IServerDefinition> GetServers()
        {
            return Servers;
        }

        public void SetServers(IEnumerable<IServerDefinition> servers)
        {
            if (servers != null)
            {
                Servers = servers.Select(x => new ServerDefinition2(x)).ToArray();
            }
            else
            {
                Servers = new ServerDefinition2[0];
            }
        }

        /// <summary>
        /// Keeps input order. Example: roles {"CATI", "Web"} keep the server with only "Web"; roles
        /// {"cati"} leave the server out, because the comparison ignores case.
        /// </summary>
        public static ServerDefinition2[] CloneServerDefinitionWithoutCATI(IEnumerable<IServerDefinition> servers)
        {
            List<ServerDefinition2> dummy = new List<ServerDefinition2>();

            foreach (var server in servers)
            {
                var roles = server.Roles.Where(r => string.Compare(r, "CATI", true) != 0).ToArray();

                if ((roles != null) && (roles.Count() > 0))
                {
                    // The filtered array replaces whatever roles the new ServerDefinition2 took
                    // from the source.
                    ServerDefinition2 serverDefinition2 = new ServerDefinition2(server);
                    serverDefinition2.Roles = roles;
                    dummy.Add(serverDefinition2);
                }
            }

            return dummy.ToArray();
        }
    }
}
