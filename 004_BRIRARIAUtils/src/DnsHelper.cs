using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Linq;

namespace BRIRARIA.Utils
{
    public static class DnsHelper
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        private static extern UInt32 DnsFlushResolverCache();

        /// <summary>
        /// Resolves a host name or IP address to an IP address in string representation
        /// </summary>
        /// <param name="hostNameOrAddress">Hostname or IP address to resolve</param>
        /// <param name="favorIpV6">Whether to favor IPV6 resolution - IPV4 is default</param>
        /// <returns>String of IP address or string.Empty</returns>
        public static string ToIPAddress(this string hostNameOrAddress, bool favorIpV6 = false)
        {
            if (string.IsNullOrEmpty(hostNameOrAddress))
            {
                return string.Empty;
            }

            try
            {
                var favoredFamily = favorIpV6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;

                var hostAddresses = System.Net.Dns.GetHostAddresses(hostNameOrAddress.Trim());
                return hostAddresses.FirstOrDefault(addr => addr.AddressFamily == favoredFamily)?.ToString()
                       ?? hostAddresses.FirstOrDefault()?.ToString()
                       ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static void FlushMyCache()
        {
            // flush local dns resolver cache
            DnsFlushResolverCache();
        }

        public static bool IsServer(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
                return false;

            if (ipAddress.Equals("127.0.0.1"))
                return false;

            IPAddress[] ipAddressList = System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName()).AddressList;

            if (ipAddressList == null) return false;

            return ipAddressList.Any(n => (n.ToString()).Equals(ipAddress));
        }
    }
}
