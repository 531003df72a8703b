using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace PritaNor.Blaise.Shared.Util
{
    public static class Network
    {
        /// <summary>
        /// True when the name is "localhost" or the name of this machine, or resolves to a loopback
        /// address or an address of this machine. A name that does not resolve is not local.
        /// </summary>
        public static bool IsLocalmachine(string machineName)
        {
            if (string.Equals(machineName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                return true;

            try
            {
                return Dns.GetHostAddresses(machineName).Any(IsLocalAddress);
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the name or one of the addresses (either may be empty) denotes this machine.
        /// </summary>
        public static bool IsLocalMachine(string machineName, string ipAddressV4, string ipAddressV6)
        {
            return IsLocalmachine(machineName) || IsLocalAddress(ipAddressV4) || IsLocalAddress(ipAddressV6);
        }

        /// <summary>
        /// Services on this machine are called directly; another machine is reached through WCF.
        /// </summary>
        public static bool UseWCF(string machineName)
        {
            return !IsLocalmachine(machineName);
        }

        public static string GetIPv4Address(string machineName)
        {
            return GetAddress(machineName, AddressFamily.InterNetwork);
        }

        public static string GetIPv6Address(string machineName)
        {
            return GetAddress(machineName, AddressFamily.InterNetworkV6);
        }

        /// <summary>
        /// The host name that DNS gives for a name or address; the name itself when it does not resolve.
        /// </summary>
        public static string ResolveDnsName(string machineName)
        {
            try
            {
                return Dns.GetHostEntry(machineName).HostName;
            }
            catch (SocketException)
            {
                return machineName;
            }
        }

        /// <summary>
        /// True when a network other than a mobile data link is up (Wi-Fi, or a wired LAN).
        /// </summary>
        public static bool IsWifiAvailable()
        {
            return NetworkImplementation.GetWorkingInterfaces().Any(x => !IsMobile(x.NetworkInterfaceType));
        }

        public static bool IsMobileNetworkAvailable()
        {
            return NetworkImplementation.GetWorkingInterfaces().Any(x => IsMobile(x.NetworkInterfaceType));
        }

        private static bool IsMobile(NetworkInterfaceType type)
        {
            return type == NetworkInterfaceType.Ppp || type == NetworkInterfaceType.Wwanpp || type == NetworkInterfaceType.Wwanpp2;
        }

        private static bool IsLocalAddress(string address)
        {
            IPAddress ip;
            return IPAddress.TryParse(address, out ip) && IsLocalAddress(ip);
        }

        private static bool IsLocalAddress(IPAddress address)
        {
            return IPAddress.IsLoopback(address) || NetworkImplementation.GetAllLocalAddresses().Contains(address);
        }

        private static string GetAddress(string machineName, AddressFamily family)
        {
            IPAddress address = Dns.GetHostAddresses(machineName).FirstOrDefault(x => x.AddressFamily == family);
            return address == null ? null : address.ToString();
        }
    }
}
