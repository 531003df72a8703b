/*
 * Holds one server's contract fields and turns them into an endpoint description. The copy
 * constructor accepts any IServerDefinition and gives the new object its own roles array and extra
 * info dictionary, so later edits on either side stay separate. It takes the logical root fields
 * only from sources that carry them. CreateEndPointInfo picks the server name and port, and when a
 * path is given it asks CreateExternalWCFAddress for an http URI built from host, port and path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    /// <summary>
    /// DataContractSerializer matches this namespace when reading, so data written under another
    /// namespace will not deserialize into this type.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/12")]
    public class ServerDefinition2 : IServerDefinition, IHasLogicalRoot
    {
        public ServerDefinition2()
        {

        }

        /// <summary>
        /// Same deep copy as ServerDefinition, plus the logical root fields when the source has
        /// them.
        /// </summary>
        public ServerDefinition2(IServerDefinition clone)
        {
            this.Name = clone.Name;
            this.ExternalName = clone.ExternalName;
            this.IPAddressV4 = clone.IPAddressV4;
            this.IPAddressV6 = clone.IPAddressV6;
            this.Port = clone.Port;
            this.Status = clone.Status;
            if (clone.Roles != null)
            {
                this.Roles = new string[clone.Roles.Length];
                clone.Roles.CopyTo(this.Roles, 0);
            }
            if (clone.ExtraInfo != null)
            {
                // The copied dictionary uses the default case-sensitive key comparer, whatever
                // comparer the source dictionary used.
                this.ExtraInfo = new Dictionary<String, String>(clone.ExtraInfo);
            }
            // Sources without a logical root leave LogicalRoot, Location and WebsiteName null.
            if (clone is IHasLogicalRoot)
            {
                this.LogicalRoot = (clone as IHasLogicalRoot).LogicalRoot;
                this.Location = (clone as IHasLogicalRoot).Location;
                this.WebsiteName = (clone as IHasLogicalRoot).WebsiteName;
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

        [DataMember]
        public string LogicalRoot { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string WebsiteName { get; set; }
        private string CreateExternalWCFAddress(string location)
        {
            if (!string.IsNullOrWhiteSpace(ExternalName) && ExternalName == IPAddressV6)
            {
                return string.Format("http://[{0}]:{1}/{2}", ExternalName, Port, location);
            }
            if (!string.IsNullOrWhiteSpace(ExternalName))
            {
                return string.Format("http://{0}:{1}/{2}", ExternalName, Port, location);
            }
            // Name is used without a blank check, so a null Name leaves the host part empty.
            return string.Format("http://{0}:{1}/{2}", Name, Port, location);
        }

        /// <summary>
        /// ServerName prefers ExternalName, as the address host in CreateExternalWCFAddress
        /// does.
        /// </summary>
        public EndPointInfo CreateEndPointInfo(string path, string roleName)
        {
            // Name holds the role, not the server; the server's own name goes into ServerName.
            var result = new EndPointInfo() { Name = roleName };
            if (!string.IsNullOrWhiteSpace(ExternalName))
            {
                result.ServerName = ExternalName;
            }
            else
            {
                result.ServerName = Name;
            }

            // The port is copied even when no address is built, so callers get it either way.
            result.Port = Port;

            // With a null or empty path, Address is left null; a malformed host makes the Uri
            // constructor throw.
            if (!string.IsNullOrEmpty(path))
            {
                result.Address = new Uri(CreateExternalWCFAddress(path));
            }
            return result;
        }
    }
}
