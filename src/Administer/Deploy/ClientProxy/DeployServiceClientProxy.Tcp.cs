using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PritaNor.Blaise.Administer.Deploy.ClientProxy
{
    public partial class DeployServiceClientProxy
    {
        private NetTcpBinding _tcpBinding;

        /// <summary>
        /// Sets the proxy up to reach the deploy service over net.tcp instead of http: the address
        /// takes the net.tcp scheme and each client gets a TCP binding, named after the calling
        /// application, with the given send and receive timeouts in milliseconds.
        /// </summary>
        public void SetupTcp(string applicationName, int sendTimeout, int receiveTimeout)
        {
            Binding = "net.tcp";
            _tcpBinding = new NetTcpBinding(SecurityMode.None)
            {
                Name = applicationName,
                SendTimeout = TimeSpan.FromMilliseconds(sendTimeout),
                ReceiveTimeout = TimeSpan.FromMilliseconds(receiveTimeout),
                MaxReceivedMessageSize = Int32.MaxValue
            };
        }

        /// <summary>
        /// The TCP binding once SetupTcp has run; otherwise the http binding of the base class.
        /// </summary>
        protected override Binding CreateBinding()
        {
            return _tcpBinding ?? base.CreateBinding();
        }
    }
}
