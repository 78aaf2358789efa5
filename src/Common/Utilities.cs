using System;
using System.Net;
using System.Web.Script.Serialization;

namespace ClonerMetro.Common
{
    public static class Utilities
    {
        public static bool IsJson(string s)
        {
            try
            {
                new JavaScriptSerializer().DeserializeObject(s);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsWellFormedUriString(this string url)
        {
            return Uri.IsWellFormedUriString(url, UriKind.Absolute);
        }

        public static byte[] AppendByteArray(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }

        public static byte[] AppendByteArray(byte[] a, byte b)
        {
            return AppendByteArray(a, new[] { b });
        }

        /// <summary>
        /// Parse "address[:port]" (IPv4, IPv6 with or without [], port 0 when not given or the default 80)
        /// </summary>
        /// <returns>null when the address is not an IP address</returns>
        public static IPEndPoint ParseHostPort(string hostPort)
        {
            IPAddress address;
            if (IPAddress.TryParse(hostPort, out address) && !hostPort.StartsWith("["))
            {
                return new IPEndPoint(address, 0);
            }
            Uri uri;
            if (Uri.TryCreate("http://" + hostPort, UriKind.Absolute, out uri) && IPAddress.TryParse(uri.DnsSafeHost, out address))
            {
                return new IPEndPoint(address, uri.IsDefaultPort ? 0 : uri.Port);
            }
            return null;
        }

        public static string PreparePortStringForUrl(string port)
        {
            return string.IsNullOrEmpty(port) ? string.Empty : ":" + port;
        }
    }
}
