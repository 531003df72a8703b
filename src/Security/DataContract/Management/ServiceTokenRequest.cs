/*
 * Request contract pairing a service name with a proof string for data contract serialization.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class ServiceTokenRequest
    {
        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string Proof { get; set; }
    }
}
