/*
 * Response contract returning an access token and a refresh token, both as plain strings.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Tokens
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class TokenResponse
    {
        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public string RefreshToken { get; set; }
    }
}
