using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// One action of a role or user with its permission as an int: see ActionPermissionBitVal.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class ActionPermission
    {
        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public int Permission { get; set; }
    }
}
