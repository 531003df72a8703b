/*
 * Sends a user in the 2016/03 shape: the IUser members plus Claims. Each member is declared again
 * instead of inherited from User, so all of them serialize under this class's 2016/03 namespace.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/03")]
    public class User2 : IUser2
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string[] Roles { get; set; }

        [DataMember]
        public string[] ServerParks { get; set; }

        [DataMember]
        public IdentityClaim[] Claims { get; set; }
    }
}
