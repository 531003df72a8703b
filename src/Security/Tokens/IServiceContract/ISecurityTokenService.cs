using System.ServiceModel;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.DataContract.Tokens;

namespace PritaNor.Blaise.Security.Tokens.IServiceContract
{
    /// <summary>
    /// The security token service (STS): hands out access and refresh tokens. The operation names
    /// are the ones the client channels invoke by name.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/security/2016/06", Name = "ISecurityTokenService")]
    public interface ISecurityTokenService
    {
        /// <summary>
        /// Tokens for a user name and password.
        /// </summary>
        [OperationContract]
        TokenResponse RequestToken(AccessTokenRequest request);

        /// <summary>
        /// New tokens for a refresh token handed out before.
        /// </summary>
        [OperationContract]
        TokenResponse RefreshToken(RefreshTokenRequest request);

        [OperationContract]
        TokenResponse GetServiceToken(ServiceTokenRequest request);

        [OperationContract]
        TokenResponse GetAnonymousToken();
    }
}
