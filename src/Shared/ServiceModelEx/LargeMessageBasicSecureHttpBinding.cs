using System.ServiceModel;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Large-message binding without client credentials on the transport (see
    /// BasicSecureHttpBinding); without arguments it runs over plain http, like BasicHttpBinding.
    /// </summary>
    public class LargeMessageBasicSecureHttpBinding : LargeMessageBasicHttpBinding
    {
        public LargeMessageBasicSecureHttpBinding()
            : this(BasicHttpSecurityMode.None)
        {
        }

        public LargeMessageBasicSecureHttpBinding(BasicHttpSecurityMode securityMode)
            : base(securityMode)
        {
            Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
        }
    }
}
