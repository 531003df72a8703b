/*
 * Client-side WCF message inspector that adds a bearer Authorization header, built from a stored
 * access token, to each outgoing request; replies pass through untouched. The token can be
 * replaced through AccessToken between calls, and BeforeSendRequest reads the current value each
 * time, so later requests carry the new token.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace PritaNor.Blaise.Security.ClientProxy
{
    public class JwtTokenMessageInspector : IClientMessageInspector
    {
        private string _accessToken;

        public JwtTokenMessageInspector(string accessToken)
        {
            _accessToken = accessToken;
        }

        public string AccessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }

        private string GetTokenHeader()
        {
            return "Bearer " + _accessToken;
        }

        private bool HasAccessToken()
        {
            return !string.IsNullOrEmpty(_accessToken);
        }

        #region IClientMessageInspector Members

        /// <summary>
        /// Returns null as the correlation state because AfterReceiveReply does nothing with it;
        /// when the token is null or empty, no header is added at all.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // add access token header to outgoing request
            if (HasAccessToken())
            {
                MessageHeader header = new MessageHeader<string>(GetTokenHeader())
                            .GetUntypedHeader("Authorization", "http://schemas.surveyplatform.example/2016/06/authheader");
                request.Headers.Add(header);
            }
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {

        }

        #endregion
    }
}
