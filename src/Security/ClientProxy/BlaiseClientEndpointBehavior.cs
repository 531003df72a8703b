using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace PritaNor.Blaise.Security.ClientProxy
{
    /// <summary>
    /// Endpoint behavior that makes every outgoing call carry the proxy's access token. The token
    /// is read from the proxy at each send, so a call repeated after a token refresh goes out with
    /// the new token.
    /// </summary>
    public class BlaiseClientEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        private readonly ITokenClientProxy _proxy;

        public BlaiseClientEndpointBehavior(ITokenClientProxy proxy)
        {
            _proxy = proxy;
        }

        #region IEndpointBehavior Members

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion

        #region IClientMessageInspector Members

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            return new JwtTokenMessageInspector(_proxy.CurrentTokens.AccessToken).BeforeSendRequest(ref request, channel);
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        #endregion
    }
}
