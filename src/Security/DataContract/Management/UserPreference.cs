/*
 * Carries one user preference as a type and a value; User201606 sends an array of them.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class UserPreference
    {
        [DataMember]
        public string PreferenceType { get; set; }

        [DataMember]
        public string PreferenceValue { get; set; }
    }
}
