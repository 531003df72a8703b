using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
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

    /// <summary>Answers with the token it is sent, and refuses any token but "new" the way a service refuses an expired access token.</summary>
    public class EchoService : IEchoService
    {
        public string Echo(string token)
        {
            if (!token.StartsWith("new"))
                throw new FaultException<string>("expired", "expired", new FaultCode("access_token_invalid"));
            return token;
        }
    }

    public class EchoClient : ClientBase<IEchoService>
    {
        public EchoClient(Binding binding, string address) : base(binding, new EndpointAddress(address)) { }
        public string Echo(string token) { return Channel.Echo(token); }
    }

    public class Part130_ServiceModelExTests : IDisposable
    {
        private readonly ServiceHost _host;
        private readonly string _address;

        public Part130_ServiceModelExTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _address = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/Echo";
            listener.Stop();
            _host = new ServiceHost(typeof(EchoService));
            _host.AddServiceEndpoint(typeof(IEchoService), new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None), _address + "Large");
            _host.AddServiceEndpoint(typeof(IEchoService), new LargeMessageBasicSecureHttpBinding(), _address + "Secure");
            _host.AddServiceEndpoint(typeof(IEchoService), new BasicSecureHttpBinding(BasicHttpSecurityMode.None), _address + "Basic");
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
            string token = "new" + new string('x', size), result = null;
            var client = new EchoClient(CreateBinding(kind), _address + kind);

            ClientCommunicationAction.Using(client, c => result = c.Echo(token));

            Assert.Equal(token, result);
            Assert.Equal(CommunicationState.Closed, client.State);
        }

        [Fact]
        public void GZipEncoder_WritesGZipBytes()
        {
            var encoder = new GZipMessageEncodingBinding().CreateBindingElements().Find<MessageEncodingBindingElement>().CreateMessageEncoderFactory().Encoder;
            var stream = new MemoryStream();
            encoder.WriteMessage(Message.CreateMessage(MessageVersion.Soap11, "urn:echo", "new"), stream);

            Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { stream.ToArray()[0], stream.ToArray()[1] });
        }

        /// <summary>A refused access token is refreshed and the call repeated once; without a refresh action the fault reaches the caller and the client is not left open.</summary>
        [Fact]
        public void Using_RefreshesTokensOnlyWhenTheServiceRefusesThem()
        {
            string token = "old", result = null;
            ClientCommunicationAction.Using(new EchoClient(CreateBinding("Large"), _address + "Large"), c => result = c.Echo(token), () => token = "new");
            Assert.Equal("new", result);

            var client = new EchoClient(CreateBinding("Large"), _address + "Large");
            Assert.ThrowsAny<FaultException>(() => ClientCommunicationAction.Using(client, c => c.Echo("old")));
            Assert.NotEqual(CommunicationState.Opened, client.State);
        }
    }
}
