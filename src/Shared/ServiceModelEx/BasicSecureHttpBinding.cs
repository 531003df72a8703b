using System.ServiceModel;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Basic http binding that asks for no client credentials on the transport: the caller's
    /// identity travels in the token header that BlaiseClientEndpointBehavior adds, not in HTTP
    /// authentication.
    /// </summary>
    public class BasicSecureHttpBinding : BasicHttpBinding
    {
        public BasicSecureHttpBinding(BasicHttpSecurityMode securityMode)
            : base(securityMode)
        {
            Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
        }
    }
}
