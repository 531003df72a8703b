/*
 * Wire contract for a role, serialized in the 2016/06 namespace together with its actions and
 * their permission values.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class Role
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Each entry pairs an action with Deny (0) or Allow (1).
        /// </summary>
        [DataMember]
        public ActionPermission[] Permissions { get; set; }
    }
}
