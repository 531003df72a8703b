/*
 * Sends a user in the 2013/03 contract shape; Roles and ServerParks are arrays of names, and the
 * password is a string member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2013/03")]
    public class User : IUser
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
    }
}
