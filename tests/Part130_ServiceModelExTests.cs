/*
 * Hosts an echo service over four bindings on a free local port and calls it through
 * ClientCommunicationAction.Using and through a ClientBaseEx async proxy. The service refuses a
 * token that does not start with "new", and also any Authorization header other than "Bearer new",
 * with an access_token_invalid fault. The tests use that refusal to check that the refresh step
 * runs and that the call is repeated. The constructor opens a fresh host for each test and Dispose
 * closes it. CreateBinding gives the client the binding that matches the suffix of each endpoint
 * address.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
using Xunit;

namespace PritaNor.Blaise.Tests.Shared.ServiceModelEx
{
    [ServiceContract(Name = "IEchoService")]
    public interface IEchoService
    {
        [OperationContract, FaultContract(typeof(string))]
        string Echo(string token);
    }

    /// <summary>
    /// It has the same contract name as IEchoService, so the Begin/End pair maps onto the same wire
    /// operation that the service implements.
    /// </summary>
    [ServiceContract(Name = "IEchoService")]
    public interface IEchoServiceAsync
    {
        [OperationContract(AsyncPattern = true), FaultContract(typeof(string))]
        IAsyncResult BeginEcho(string token, AsyncCallback callback, object asyncState);

        string EndEcho(IAsyncResult result);
    }

    /// <summary>Answers with the token it is sent, and refuses a token (sent or in the Authorization header) but "new" the way a service refuses an expired access token.</summary>
    public class EchoService : IEchoService
    {
        public string Echo(string token)
        {
            var headers = OperationContext.Current.IncomingMessageHeaders;
            // FindHeader returns -1 when the header is absent, and then only the token itself is
            // checked.
            int index = headers.FindHeader("Authorization", "http://schemas.surveyplatform.example/2016/06/authheader");
            // For example, "new" with no header passes, "new" with header "Bearer old" is refused,
            // and "old" is refused whatever the header says.
            if (!token.StartsWith("new") || (index >= 0 && headers.GetHeader<string>(index) != "Bearer new"))
                throw new FaultException<string>("expired", "expired", new FaultCode("access_token_invalid"));
            return token;
        }
    }

    /// <summary>
    /// It reports neither token as expired; only CurrentTokens changes, when a test updates it.
    /// </summary>
    public class TokenHolder : ITokenClientProxy
    {
        public BlaiseTokens CurrentTokens { get; set; }
        public bool IsAccessTokenExpired() { return false; }
        public bool IsRefreshTokenExpired() { return false; }
    }

    public class EchoClient : ClientBase<IEchoService>
    {
        public EchoClient(Binding binding, string address) : base(binding, new EndpointAddress(address)) { }
        public string Echo(string token) { return Channel.Echo(token); }
    }

    /// <summary>An async proxy written like the project's: Execute over a ChannelBase channel that calls by operation name.</summary>
    public class EchoClientAsync : ClientBaseEx<IEchoServiceAsync>
    {
        /// <summary>
        /// Set by RefreshToken when Execute asks for fresh tokens after a refused access token.
        /// </summary>
        public bool Refreshed;
        public object[] Results;
        public Exception Error;
        /// <summary>
        /// Signalled last in the completed callback, so a waiting test finds Results and Error
        /// already written.
        /// </summary>
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        /// <summary>
        /// The proxy starts with access token "old", which the service refuses.
        /// </summary>
        public EchoClientAsync(Binding binding, string address) : base(binding, new EndpointAddress(address), new BlaiseTokens("old", "refresh")) { }
        protected override IEchoServiceAsync CreateChannel() { return new EchoChannel(this); }
        protected override void RefreshToken() { Refreshed = true; }
        protected override bool RequestNewTokens(string userName, string password) { return false; }

        public void EchoAsync(string token)
        {
            // Execute receives four things: the begin call, the argument array, an end call that
            // wraps the single result in an object[] and aborts the channel in a finally block,
            // and a completed callback that unpacks InvokeAsyncCompletedEventArgs.
            Execute((values, callback, state) => Channel.BeginEcho((string)values[0], callback, state), new object[] { token },
                    result => { try { return new object[] { Channel.EndEcho(result) }; } finally { Abort(); } },
                    state => { var e = (InvokeAsyncCompletedEventArgs)state; Results = e.Results; Error = e.Error; Done.Set(); }, null);
        }

        /// <summary>
        /// Turns the Begin/End pair into BeginInvoke/EndInvoke calls by the operation name "Echo".
        /// EndInvoke gets an empty array because the operation has no out parameters.
        /// </summary>
        private class EchoChannel : ChannelBase<IEchoServiceAsync>, IEchoServiceAsync
        {
            public EchoChannel(ClientBase<IEchoServiceAsync> client) : base(client) { }
            public IAsyncResult BeginEcho(string token, AsyncCallback callback, object asyncState) { return BeginInvoke("Echo", new object[] { token }, callback, asyncState); }
            public string EndEcho(IAsyncResult result) { return (string)EndInvoke("Echo", new object[0], result); }
        }
    }

    public class Part130_ServiceModelExTests : IDisposable
    {
        private readonly ServiceHost _host;
        private readonly string _address;

        public Part130_ServiceModelExTests()
        {
            // Each endpoint gets this address plus its binding's name as a suffix, for example
            // .../EchoZip.
            _address = "http://localhost:" + TestPorts.Free() + "/Echo";
            _host = new ServiceHost(typeof(EchoService));
            _host.AddServiceEndpoint(typeof(IEchoService), new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None), _address + "Large");
            _host.AddServiceEndpoint(typeof(IEchoService), new LargeMessageBasicSecureHttpBinding(), _address + "Secure");
            _host.AddServiceEndpoint(typeof(IEchoService), new BasicSecureHttpBinding(BasicHttpSecurityMode.None), _address + "Basic");
            // Both sides must build the same encoding, so the client's CreateBinding mirrors these
            // four bindings.
            _host.AddServiceEndpoint(typeof(IEchoService), new GZipMessageEncodingBinding(), _address + "Zip");
            _host.Open();
        }

        public void Dispose()
        {
            _host.Close();
        }

        private static Binding CreateBinding(string kind)
        {
            switch (kind)
            {
                case "Large": return new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
                case "Secure": return new LargeMessageBasicSecureHttpBinding();
                case "Basic": return new BasicSecureHttpBinding(BasicHttpSecurityMode.None);
                // Covers "Zip" and any other unknown kind.
                default: return new GZipMessageEncodingBinding();
            }
        }

        /// <summary>Each binding carries a call through Using; the large ones also carry a payload past WCF's 64 KB default, and the client ends closed.</summary>
        [Theory]
        [InlineData("Large", 200000)]
        [InlineData("Secure", 200000)]
        [InlineData("Zip", 200000)]
        [InlineData("Basic", 10)]
        public void Using_CallsTheServiceThroughEachBinding(string kind, int size)
        {
            // For a size of 200000 the token is 200003 characters, well past WCF's 65536-byte
            // default; the Basic binding only carries 13.
            string token = "new" + new string('x', size), result = null;
            var client = new EchoClient(CreateBinding(kind), _address + kind);

            ClientCommunicationAction.Using(client, c => result = c.Echo(token));

            Assert.Equal(token, result);
            // Using must close the client after a successful call.
            Assert.Equal(CommunicationState.Closed, client.State);
        }

        [Fact]
        public void GZipEncoder_WritesGZipBytes()
        {
            // Takes the message encoder out of the binding's own elements, so this is the same
            // encoder the Zip endpoint uses.
            var encoder = new GZipMessageEncodingBinding().CreateBindingElements().Find<MessageEncodingBindingElement>().CreateMessageEncoderFactory().Encoder;
            var stream = new MemoryStream();
            encoder.WriteMessage(Message.CreateMessage(MessageVersion.Soap11, "urn:echo", "new"), stream);

            // 0x1f 0x8b is the GZip magic number that starts every GZip stream.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { stream.ToArray()[0], stream.ToArray()[1] });
        }

        /// <summary>A refused access token is refreshed and the call repeated once, carrying the new token in its header; without a refresh action the fault reaches the caller and the client is not left open.</summary>
        [Fact]
        public void Using_RefreshesTokensOnlyWhenTheServiceRefusesThem()
        {
            string result = null;
            var proxy = new TokenHolder { CurrentTokens = new BlaiseTokens("old", "refresh") };
            var refreshed = new EchoClient(CreateBinding("Large"), _address + "Large");
            // The behaviour reads the tokens from proxy, and they start as "old".
            refreshed.Endpoint.EndpointBehaviors.Add(new BlaiseClientEndpointBehavior(proxy));
            // The first call is refused because of the old header. The refresh action replaces the
            // access token with "new", and the test expects the repeated call to succeed and echo
            // "new".
            ClientCommunicationAction.Using(refreshed, c => result = c.Echo("new"), () => proxy.CurrentTokens.UpdateTokens("new", "refresh"));
            Assert.Equal("new", result);

            var client = new EchoClient(CreateBinding("Large"), _address + "Large");
            // With no refresh action, the refusal of "old" reaches the caller as a fault.
            Assert.ThrowsAny<FaultException>(() => ClientCommunicationAction.Using(client, c => c.Echo("old")));
            // Closed, Faulted and Closing are all accepted; only a client left Opened fails the
            // test.
            Assert.NotEqual(CommunicationState.Opened, client.State);
        }

        /// <summary>Execute hands the results or the fault to the completed callback, and refreshes the tokens when the access token is refused.</summary>
        [Theory]
        [InlineData("new", false)]
        [InlineData("old", true)]
        public void Execute_CompletesTheCallAndRefreshesRefusedTokens(string token, bool refused)
        {
            var client = new EchoClientAsync(CreateBinding("Zip"), _address + "Zip");

            client.EchoAsync(token);

            // Waits up to 30 seconds for the completed callback, and fails if it never arrives.
            Assert.True(client.Done.WaitOne(30000));
            Assert.Equal(refused, client.Refreshed);
            Assert.Equal(refused, client.Error is FaultException);
            // Results is only read when the call succeeded, because a refused call leaves it
            // unset.
            if (!refused)
                Assert.Equal(token, client.Results[0]);
        }
    }
}
