/*
 * Request contract carrying a client id plus username and password, serialized through data
 * contract attributes.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Tokens
{
    /// <summary>
    /// The namespace must match the peer's contract, or deserialization will not map the elements.
    /// </summary>
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class AccessTokenRequest
    {
        [DataMember]
        public string ClientId { get; set; }
        
        [DataMember]
        public string Username { get; set; }
        
        [DataMember]
        public string Password { get; set; }
    }
}
