/*
 * Request contract holding only a refresh token string, serialized through data contract
 * attributes.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Tokens
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class RefreshTokenRequest
    {
        [DataMember]
        public string RefreshToken { get; set; }
    }
}
