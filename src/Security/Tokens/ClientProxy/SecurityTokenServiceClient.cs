/*
 * Acts as a client proxy for the security token service, where each public operation forwards to
 * base.Channel, which ClientBase obtains from the CreateChannel override. That channel packs the
 * arguments into an object array, calls ChannelBase.Invoke with the operation name, and casts the
 * reply to TokenResponse. The string-based constructor passes one binding name to both
 * CreateBinding and CreateEndpoint. Because the two helpers test that name the same way, the
 * chosen binding and the address scheme stay matched.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Security.Tokens.ClientProxy {
    using PritaNor.Blaise.Shared.ServiceModelEx;
    
    
    /// <summary>
    /// Implements the service contract itself, so callers can use the client anywhere an
    /// ISecurityTokenService is expected. Every call still goes through the channel.
    /// </summary>
    public class SecurityTokenServiceClient : System.ServiceModel.ClientBase<PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService>, PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService {
        
        /// <summary>
        /// Returns a hand-written channel that routes each contract method through
        /// ChannelBase.Invoke by operation name.
        /// </summary>
        protected override PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService CreateChannel() {
            // Passing this ties the channel to this client instance. Invoke then uses the client's
            // binding and endpoint.
            return new SecurityTokenServiceClient.ConsumerServiceClientChannel(this);
        }
        
        /// <summary>
        /// Implements the contract a second time, so the four operations map onto
        /// ChannelBase.Invoke instead of a generated proxy.
        /// </summary>
        private class ConsumerServiceClientChannel : System.ServiceModel.ClientBase<PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService>.ChannelBase<PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService>, PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService {
            
            /// <summary>
            /// The client given here must be the one that owns the channel, as CreateChannel passes
            /// it.
            /// </summary>
            public ConsumerServiceClientChannel(System.ServiceModel.ClientBase<PritaNor.Blaise.Security.Tokens.IServiceContract.ISecurityTokenService> client) : 
                    base(client) {
            }
            
            public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse GetAnonymousToken() {
                object[] _args = new object[0];
                try {
                    // The operation name string must match the contract operation name exactly. An
                    // empty argument array is sent because this operation takes no parameters.
                    return ((PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse)(this.Invoke("GetAnonymousToken", _args)));
                }
                catch (System.Exception _ex) {
                    // Rethrowing with "throw _ex" resets the stack trace to this frame. Callers
                    // see the failure here rather than where the channel raised it.
                    throw _ex;
                }
            }
            
            public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse GetServiceToken(PritaNor.Blaise.Security.DataContract.Management.ServiceTokenRequest request) {
                // The array has one slot per contract parameter, in contract order. Invoke relies
                // on that position to serialize the request.
                object[] _args = new object[1];
                _args[0] = request;
                try {
                    return ((PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse)(this.Invoke("GetServiceToken", _args)));
                }
                catch (System.Exception _ex) {
                    throw _ex;
                }
            }
            
            public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse RefreshToken(PritaNor.Blaise.Security.DataContract.Tokens.RefreshTokenRequest request) {
                object[] _args = new object[1];
                _args[0] = request;
                try {
                    return ((PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse)(this.Invoke("RefreshToken", _args)));
                }
                catch (System.Exception _ex) {
                    throw _ex;
                }
            }
            
            public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse RequestToken(PritaNor.Blaise.Security.DataContract.Tokens.AccessTokenRequest request) {
                object[] _args = new object[1];
                _args[0] = request;
                try {
                    return ((PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse)(this.Invoke("RequestToken", _args)));
                }
                catch (System.Exception _ex) {
                    throw _ex;
                }
            }
        }
        
        /// <summary>
        /// Takes an explicit binding and address and does no name-based selection.
        /// </summary>
        public SecurityTokenServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
		
		/// <summary>
		/// Both base arguments come from the same binding string. For example, "NET.TCP" with
		/// machine "host1" and port 8080 yields a NetTcpBinding and a net.tcp address. An unknown
		/// name such as "ftp" yields plain HTTP and leaves the address unchanged.
		/// </summary>
		public SecurityTokenServiceClient(string binding, string machineName, int port) : 
				base(CreateBinding(binding), CreateEndpoint(binding, machineName, port)) {
		}
        
        public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse RequestToken(PritaNor.Blaise.Security.DataContract.Tokens.AccessTokenRequest request) {
            // base.Channel is built by the CreateChannel override. The call therefore reaches
            // ConsumerServiceClientChannel.RequestToken, which invokes "RequestToken".
            return base.Channel.RequestToken(request);
        }
        
        public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse RefreshToken(PritaNor.Blaise.Security.DataContract.Tokens.RefreshTokenRequest request) {
            return base.Channel.RefreshToken(request);
        }
        
        public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse GetServiceToken(PritaNor.Blaise.Security.DataContract.Management.ServiceTokenRequest request) {
            return base.Channel.GetServiceToken(request);
        }
        
        public PritaNor.Blaise.Security.DataContract.Tokens.TokenResponse GetAnonymousToken() {
            return base.Channel.GetAnonymousToken();
        }
		
		/// <summary>
		/// Maps a binding name to a configured binding. The match ignores case, so "HTTPS" and
		/// "https" both select transport security. "net.tcp" selects a TCP binding. Any other
		/// value falls through to plain HTTP, including null, empty and unknown names.
		/// </summary>
		protected static System.ServiceModel.Channels.Binding CreateBinding(string bind) {
			if (System.StringComparer.InvariantCultureIgnoreCase.Equals(bind, "https")) {
				// Transport mode encrypts the connection with HTTPS but sends no client credential
				// at the transport level.
				var secureHttpBinding = new System.ServiceModel.BasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.Transport) {
					Security = { Transport = { ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None }, Message = { ClientCredentialType = System.ServiceModel.BasicHttpMessageCredentialType.UserName } },
					MaxReceivedMessageSize = System.Int32.MaxValue,
					MaxBufferSize = System.Int32.MaxValue,
					ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas {
						MaxArrayLength = System.Int32.MaxValue,
						MaxBytesPerRead = System.Int32.MaxValue,
						MaxDepth = System.Int32.MaxValue,
						MaxNameTableCharCount = System.Int32.MaxValue,
						MaxStringContentLength = System.Int32.MaxValue
					}
				};
				
				return secureHttpBinding;
			}
			
			if (System.StringComparer.InvariantCultureIgnoreCase.Equals(bind, "net.tcp")) {
				// SecurityMode.None applies neither transport nor message security to the TCP
				// channel.
				var tcpBinding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None) {
					MaxReceivedMessageSize = System.Int32.MaxValue,
					MaxBufferSize = System.Int32.MaxValue,
					ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas {
						MaxArrayLength = System.Int32.MaxValue,
						MaxBytesPerRead = System.Int32.MaxValue,
						MaxDepth = System.Int32.MaxValue,
						MaxNameTableCharCount = System.Int32.MaxValue,
						MaxStringContentLength = System.Int32.MaxValue
					}
				};
				
				return tcpBinding;
			}
			
			// Every branch lifts every size and reader quota to Int32.MaxValue, so large token
			// payloads are never rejected for size. Only this branch sets the five-minute send and
			// receive timeouts. The other bindings keep the defaults.
			System.ServiceModel.Channels.Binding httpBinding = new PritaNor.Blaise.Shared.ServiceModelEx.LargeMessageBasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.None) {
				Security = { Transport = { ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None } },
				MaxReceivedMessageSize = System.Int32.MaxValue,
				MaxBufferSize = System.Int32.MaxValue,
				ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas {
					MaxArrayLength = System.Int32.MaxValue,
					MaxBytesPerRead = System.Int32.MaxValue,
					MaxDepth = System.Int32.MaxValue,
					MaxNameTableCharCount = System.Int32.MaxValue,
					MaxStringContentLength = System.Int32.MaxValue
				},
				ReceiveTimeout = new System.TimeSpan (0, 5, 0),
				SendTimeout = new System.TimeSpan (0, 5, 0)
			};

			return httpBinding;
		}
		
		protected static System.ServiceModel.EndpointAddress CreateEndpoint(string binding, string machineName, int port) {
			// The shared address format receives the machine name and port as its two arguments,
			// in that order. Its result is the starting address before any scheme change.
			var address = string.Format(Constants.ServiceNames.SecurityTokenServiceAddress, machineName, port);
			
			// A "net.tcp" scheme is paired with the TCP binding from CreateBinding.
			if (System.StringComparer.InvariantCultureIgnoreCase.Equals(binding, "net.tcp")) {
				address = address.Replace("http://", "net.tcp://");
			}
			else if (System.StringComparer.InvariantCultureIgnoreCase.Equals(binding, "https")) {
				address = address.Replace("http://", "https://");
			}
			
			// Any other binding name keeps the formatted address unchanged, to match the plain
			// HTTP binding that CreateBinding returns for that name.
			var endpointAddress = new System.ServiceModel.EndpointAddress(address);
			
			return endpointAddress;
		}
    }
}
#pragma warning restore 1591
