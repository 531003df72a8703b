/*
 * A WCF client for a security token service that implements ISecurityTokenService in two ways.
 * Each public token method builds a new SecurityTokenServiceClient through CreateProxy, using the
 * server name, port and scheme fixed at construction, and runs one call through
 * ClientCommunicationAction.Using. CreateChannel instead supplies a nested channel that sends the
 * same four operations by name through ChannelBase.Invoke.
 */
namespace PritaNor.Blaise.Security.Tokens.ClientProxy {
	using System;
	using System.ServiceModel;
	using PritaNor.Blaise.Security.DataContract.Management;
	using PritaNor.Blaise.Security.DataContract.Tokens;
	using PritaNor.Blaise.Security.Tokens.IServiceContract;
	using PritaNor.Blaise.Shared.ServiceModelEx;

	public class SecurityTokenServiceClientProxy : ClientBase<ISecurityTokenService>, ISecurityTokenService {
		/// <summary>
		/// An empty binding leaves CreateProxy on plain HTTP with no transport security.
		/// </summary>
		public SecurityTokenServiceClientProxy (string serverName, int port) 
			: this(string.Empty, serverName, port) {
		}
		
		public SecurityTokenServiceClientProxy (string binding, string serverName, int port) {
			Port = port;
			ServerName = serverName;
			Binding = binding;
		}
		
		private string Binding { get; set; }
		
		public string ServerName { get; private set; }
		
		public int Port { get; private set; }
		
		protected override ISecurityTokenService CreateChannel () {
			return new SecurityTokenServiceClientProxy.ConsumerServiceClientChannel(this);
		}
		
		/// <summary>
		/// The address comes from formatting the service address constant with ServerName and Port.
		/// </summary>
		internal SecurityTokenServiceClient CreateProxy () {
			var httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);
			var address = string.Format(Constants.ServiceNames.SecurityTokenServiceAddress, ServerName, Port);
			
			// The comparison ignores case, so "HTTPS" also switches to transport security, while
			// null, empty or any other value keeps plain HTTP.
			if (!string.IsNullOrEmpty(Binding) && Binding.ToLowerInvariant() == "https") {
				httpBinding = new BasicSecureHttpBinding (BasicHttpSecurityMode.Transport);
				address = address.Replace ("http", Binding);
			}
			
			// Both branches send no client credential at the HTTP level.
			httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
			var endPointAddress = new EndpointAddress(address);
			var proxy = new SecurityTokenServiceClient(httpBinding, endPointAddress);
			
			return proxy;
		}
		
		public TokenResponse RequestToken (AccessTokenRequest request) {
			TokenResponse result = null;
			
			// The lambda writes the reply into the captured local, so result stays null unless the
			// call inside Using runs and returns.
			ClientCommunicationAction.Using<SecurityTokenServiceClient>(this.CreateProxy(), client => result = client.RequestToken(request));
			
			return result;
		}
		
		public TokenResponse RefreshToken (RefreshTokenRequest request) {
			TokenResponse result = null;
			
			ClientCommunicationAction.Using<SecurityTokenServiceClient>(this.CreateProxy(), client => result = client.RefreshToken(request));
			
			return result;
		}
		
		public TokenResponse GetServiceToken (ServiceTokenRequest request) {
			TokenResponse result = null;
			
			ClientCommunicationAction.Using<SecurityTokenServiceClient>(this.CreateProxy(), client => result = client.GetServiceToken(request));
			
			return result;
		}
		
		public TokenResponse GetAnonymousToken () {
			TokenResponse result = null;
			
			ClientCommunicationAction.Using<SecurityTokenServiceClient>(this.CreateProxy(), client => result = client.GetAnonymousToken());
			
			return result;
		}
		
		/// <summary>
		/// Each method packs its arguments into an object array and calls Invoke with an operation
		/// name string, which must match the contract's operation names.
		/// </summary>
		private class ConsumerServiceClientChannel : ClientBase<ISecurityTokenService>.ChannelBase<ISecurityTokenService>, ISecurityTokenService {
			public ConsumerServiceClientChannel (ClientBase<ISecurityTokenService> client) 
				: base(client) {
			}
			
			public TokenResponse GetAnonymousToken () {
				var args = new object[0];
				try {
					return (TokenResponse)this.Invoke("GetAnonymousToken", args);
				}
				catch (Exception ex) {
					// The caught exception is thrown again unchanged, so callers see the same
					// exception object Invoke raised.
					throw ex;
				}
			}
			
			public TokenResponse GetServiceToken (ServiceTokenRequest request) {
				var args = new object[1];
				args[0] = request;
				try {
					return (TokenResponse)this.Invoke("GetServiceToken", args);
				}
				catch (Exception ex) {
					throw ex;
				}
			}
			
			public TokenResponse RefreshToken (RefreshTokenRequest request) {
				var args = new object[1];
				args[0] = request;
				try {
					return (TokenResponse)this.Invoke("RefreshToken", args);
				}
				catch (Exception ex) {
					throw ex;
				}
			}
			
			public TokenResponse RequestToken (AccessTokenRequest request) {
				var args = new object[1];
				args[0] = request;
				try {
					return (TokenResponse)this.Invoke("RequestToken", args);
				}
				catch (Exception ex) {
					throw ex;
				}
			}
		}
	}
}
