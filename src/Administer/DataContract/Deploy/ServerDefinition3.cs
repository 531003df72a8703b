/*
 * Server description in the later namespace that adds a binding and logical-root fields
 * (LogicalRoot, Location, WebsiteName) to the ServerDefinition fields, and builds endpoint
 * information for roles on this server. The copy constructor accepts any IServerDefinition, fills
 * the extra fields only when the source has them, and falls back to "http" for the binding.
 * CreateEndPointInfo picks the host name and binding, then calls CreateExternalWCFAddress to form
 * the address URI when a path is given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2014/12")]
    public class ServerDefinition3 : IServerDefinition, IHasLogicalRoot, IHasBinding
    {
        public ServerDefinition3()
        {

        }

        public ServerDefinition3(IServerDefinition clone)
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
                this.ExtraInfo = new Dictionary<String, String>(clone.ExtraInfo);
            }
            // Logical-root fields come only from sources that have them; otherwise all three stay
            // null.
            if (clone is IHasLogicalRoot)
            {
                this.LogicalRoot = (clone as IHasLogicalRoot).LogicalRoot;
                this.Location = (clone as IHasLogicalRoot).Location;
                this.WebsiteName = (clone as IHasLogicalRoot).WebsiteName;
            }
            if (clone is IHasBinding)
            {
                this.Binding = (clone as IHasBinding).Binding;
                // A null, empty or whitespace binding from the source becomes "http", so a copied
                // server always has a scheme.
                if (String.IsNullOrWhiteSpace(this.Binding) || String.IsNullOrEmpty(this.Binding))
                {
                    this.Binding = "http";
                }
            }
            else
            {
                this.Binding = "http";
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
        public virtual string Binding { get; set; }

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
            string binding = "http";
            if (!string.IsNullOrWhiteSpace(Binding))
            {
                binding = Binding;
            }
            // Only an ExternalName that equals the IPv6 address is bracketed and used as the host;
            // otherwise ExternalName is used, or Name when ExternalName is blank.
            if (!string.IsNullOrWhiteSpace(ExternalName) && ExternalName == IPAddressV6)
            {
                return string.Format("{3}://[{0}]:{1}/{2}", ExternalName, Port, location, binding);
            }
            return string.Format("{3}://{0}:{1}/{2}", string.IsNullOrWhiteSpace(ExternalName) ? Name : ExternalName, Port, location, binding);
        }

        /// <summary>
        /// ServerName prefers ExternalName over Name and Binding defaults to "http", the same host
        /// and scheme choices the address uses, except that ServerName never gets IPv6 brackets.
        /// </summary>
        public EndPointInfo2 CreateEndPointInfo(string path, string roleName)
        {
            var result = new EndPointInfo2() { Name = roleName };
            if (!string.IsNullOrWhiteSpace(ExternalName))
            {
                result.ServerName = ExternalName;
            }
            else
            {
                result.ServerName = Name;
            }
            if (!string.IsNullOrWhiteSpace(Binding))
            {
                result.Binding = Binding;
            }
            else
            {
                result.Binding = "http";
            }

            result.Port = Port;

            // With a null or empty path Address stays null; a text that does not form a valid URI
            // makes the Uri constructor throw UriFormatException.
            if (!string.IsNullOrEmpty(path))
            {
                result.Address = new Uri(CreateExternalWCFAddress(path));
            }
            return result;
        }
    }
}
