/*
 * Carries one claim of a user as a type and a value; User2 and User201606 send arrays of them.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/03")]
    public class IdentityClaim
    {
        [DataMember]
        public string ClaimType { get; set; }

        [DataMember]
        public string ClaimValue { get; set; }
    }
}
