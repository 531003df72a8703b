/*
 * Describes a park of servers under the 2014/12 contract namespace and stores them as
 * ServerDefinition3, so each server carries a binding. The copy constructor filters servers
 * through CloneServerDefinitionWithoutCATI, while SetServers copies them unfiltered. Load
 * balancer, master address, run mode and the public flag are copied only when the source
 * implements the matching interface. Otherwise they keep their defaults: null, default RunMode and
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2014/12", Name = "ServerParkDefinition")]
    public class ServerParkDefinition4 : IServerParkDefinition, IHasLoadBalancer, IHasMasterAddress, IHasRunMode, IHasIsPublic
    {
        /// <summary>
        /// Starts with an empty server array, unlike the earlier versions, which leave it null.
        /// </summary>
        public ServerParkDefinition4()

        {
            Servers = new ServerDefinition3[0];
        }

        /// <summary>
        /// Servers become ServerDefinition3 with CATI roles removed, so a binding defaults to http.
        /// </summary>
        public ServerParkDefinition4(IServerParkDefinition clone)
        {
            Name = clone.Name;
            // The fallback to an empty sequence is needed because the filter's foreach would throw
            // on a null source list.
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

            if (clone is IHasIsPublic)
            {
                // A source without IHasIsPublic leaves IsPublic false.
                IsPublic = (clone as IHasIsPublic).IsPublic;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ServerDefinition3[] Servers { get; set; }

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

        /// <summary>
        /// Keeps every role and server; a null argument yields an empty array.
        /// </summary>
        public void SetServers(IEnumerable<IServerDefinition> servers)
        {
            if (servers != null)
            {
                Servers = servers.Select(x => new ServerDefinition3(x)).ToArray();
            }
            else
            {
                Servers = new ServerDefinition3[0];
            }
        }

        /// <summary>
        /// With no Order set, DataContractSerializer writes members alphabetically, so where this
        /// property sits in the class does not change the wire layout.
        /// </summary>
        [DataMember]
        public bool IsPublic { get; set; }

        /// <summary>
        /// Same CATI filter as in ServerParkDefinition3, but producing ServerDefinition3, which
        /// also copies the binding.
        /// </summary>
        public static ServerDefinition3[] CloneServerDefinitionWithoutCATI(IEnumerable<IServerDefinition> servers)
        {
            List<ServerDefinition3> dummy = new List<ServerDefinition3>();

            foreach (var server in servers)
            {
                // The ignore-case compare drops "cati", "Cati" and so on, and it keeps null roles,
                // because null compares as less than "CATI".
                var roles = server.Roles.Where(r => string.Compare(r, "CATI", true) != 0).ToArray();

                // A server with zero remaining roles is skipped, so the result can be shorter than
                // the input. The remaining servers keep their order.
                if ((roles != null) && (roles.Count() > 0))
                {
                    ServerDefinition3 serverDefinition2 = new ServerDefinition3(server);
                    serverDefinition2.Roles = roles;
                    dummy.Add(serverDefinition2);
                }
            }

            return dummy.ToArray();
        }
    }
}
