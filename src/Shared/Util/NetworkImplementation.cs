using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The network interfaces of this device.
    /// </summary>
    public static class NetworkImplementation
    {
        /// <summary>
        /// First IPv4 address of a working interface other than loopback; null when there is none.
        /// </summary>
        public static string Android_GetLocalIpAddress()
        {
            return GetLocalAddress(AddressFamily.InterNetwork);
        }

        /// <summary>
        /// First IPv6 address of a working interface other than loopback; null when there is none.
        /// </summary>
        public static string Android_GetLocalIp6Address()
        {
            return GetLocalAddress(AddressFamily.InterNetworkV6);
        }

        internal static IEnumerable<NetworkInterface> GetWorkingInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        internal static IEnumerable<IPAddress> GetAllLocalAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces().SelectMany(x => x.GetIPProperties().UnicastAddresses).Select(x => x.Address);
        }

        private static string GetLocalAddress(AddressFamily family)
        {
            IPAddress address = GetWorkingInterfaces().SelectMany(x => x.GetIPProperties().UnicastAddresses)
                .Select(x => x.Address).FirstOrDefault(x => x.AddressFamily == family);
            return address == null ? null : address.ToString();
        }
    }
}
