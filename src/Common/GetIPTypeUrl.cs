/*
 * Converts an IP address string into the form a URL needs. IPv4 text comes back unchanged, and
 * IPv6 text is bracketed and passed through Uri to get its host form. Anything that does not parse
 * as an address, null included, gives the empty string.
 */
using System;

using System.Net;
using System.Net.Sockets;

namespace ClonerMetro.Common
{
    public static class GetIPTypeUrl
    {
        public static string GetIpTypeUrl(string ip, bool isTypeUrl = true)
        {
            string ipTypeUrl = string.Empty;
            IPAddress ipAddress;
            if (IPAddress.TryParse(ip, out ipAddress))
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    if (!isTypeUrl)
                    {
                        ipTypeUrl = ip;
                    }
                    else
                    {
                        if (ip[0] == '[')
                        {
                            ipTypeUrl = ip;
                        }
                        else
                        {
                            ipTypeUrl = "[" + ip + "]";
                        }

                        string url = "http://" + ipTypeUrl;
                        Uri uri = null;
                        try
                        {
                            uri = new Uri(url);
                            ipTypeUrl = uri.Host;
                        }
                        catch (Exception)
                        {
                            ipTypeUrl = string.Empty;
                        }
                    }
                }
                else
                {
                    ipTypeUrl = ip;
                }
            }
            return ipTypeUrl;
        }
    }
}
