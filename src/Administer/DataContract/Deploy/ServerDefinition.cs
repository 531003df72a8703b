/*
 * Serializable server description holding names, IPv4 and IPv6 addresses, port, status, role names
 * and extra key-value data. The copy constructor gives the new object its own role array and
 * dictionary, so changing them does not touch the source. Properties are virtual, so subclasses
 * can override them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03")]
    public class ServerDefinition : IServerDefinition
    {
        public ServerDefinition()
        {

        }
        public ServerDefinition(IServerDefinition clone)
        {
            this.Name = clone.Name;
            this.ExternalName = clone.ExternalName;
            this.IPAddressV4 = clone.IPAddressV4;
            this.IPAddressV6 = clone.IPAddressV6;
            this.Port = clone.Port;
            this.Status = clone.Status;
            // A null Roles or ExtraInfo on the source stays null here rather than becoming empty.
            if (clone.Roles != null)
            {
                this.Roles = new string[clone.Roles.Length];
                clone.Roles.CopyTo(this.Roles, 0);
            }
            if (clone.ExtraInfo != null)
            {
                // The copied dictionary uses the default string comparer, not the source
                // dictionary's comparer.
                this.ExtraInfo = new Dictionary<String, String>(clone.ExtraInfo);
            }
        }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string ExternalName { get; set; }

        [DataMember]
        public virtual string IPAddressV4 { get; set; }

        [DataMember]
        public virtual string IPAddressV6 { get; set; }

        [DataMember]
        public virtual int Port { get; set; }

        [DataMember]
        public virtual string[] Roles { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual Dictionary<String, String> ExtraInfo { get; set; }
    }
}
