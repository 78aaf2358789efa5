/*
 * Holds a URL with the username and password used for it; the values are set once in the
 * constructor and read through getters that lock the instance.
 */
using System.Collections.Generic;

namespace ClonerMetro.Common.Downloader
{
    public class ServerConnectionInfo
    {
        private string url;
        private string username;
        private string password;

        public string Url
        {
            get { lock (this) { return this.url; } }
        }
        public string UserName
        {
            get { lock (this) { return this.username; } }
        }
        public string Password
        {
            get { lock (this) { return this.password; } }
        }

        public ServerConnectionInfo(string url, string userName, string password)
        {
            this.url = url;
            this.username = userName;
            this.password = password;
        }


        /// <summary>
        /// Identity is the URL alone, compared as exact case-sensitive text, so two entries for the
        /// same URL with different credentials are equal. Both objects and their url must be
        /// non-null.
        /// </summary>
        public class EqualityComparer : IEqualityComparer<ServerConnectionInfo>
        {
            public bool Equals(ServerConnectionInfo x, ServerConnectionInfo y)
            {
                return x.url == y.url;
            }


            public int GetHashCode(ServerConnectionInfo obj)
            {
                return obj.url.GetHashCode();
            }
        }
    }
}
