/*
 * Serializable role with a name and port; the copy constructor turns any IRoleInfo into this
 * contract type.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [DataContract(Namespace = "http://www.contracts.example/deploy/2013/03")]
    public class RoleInfo : IRoleInfo
    {
        public RoleInfo()
        {

        }
        public RoleInfo(IRoleInfo clone)
        {
            this.Name = clone.Name;
            this.Port = clone.Port;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Port { get; set; }

    }
}
