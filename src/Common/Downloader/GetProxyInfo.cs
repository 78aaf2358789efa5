/*
 * Keeps one shared system proxy whose credentials follow ProxySetting.PassProxyUserName and
 * PassProxyPassword. The proxy is created on first use and rebuilt whenever the stored credential
 * pair no longer matches the settings. A double-checked lock ensures that only one thread rebuilds
 * at a time.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace ClonerMetro.Common.Downloader
{
    using Common;

    [DesignerCategory("Code")]
    public sealed class GetProxyInfo
    {
        private static object syncRoot = new Object();
        private static volatile IWebProxy instance = null;
        private static string currentProxyUserName = string.Empty;
        private static string currentProxyPassword = string.Empty;

        /// <summary>
        /// Records the pair it was built with so that Instance can detect a later change. If both
        /// values are empty, the proxy keeps whatever credentials the system proxy already had.
        /// </summary>
        private static IWebProxy ProcessGetProxy(string userName, string password)
        {
            currentProxyUserName = userName;
            currentProxyPassword = password;

            IWebProxy result = null;
            result = WebRequest.GetSystemWebProxy();

            if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
            {
                ICredentials credential = new NetworkCredential(userName, password);
                result.Credentials = credential;
            }

            return result;
        }

        public static IWebProxy Instance
        {
            get
            {
                // The first check runs without the lock as a fast path. The repeat inside the lock
                // stops a second thread from rebuilding again after another thread has already
                // done so. For example, once the proxy dialog stores a new password, the next read
                // builds a fresh proxy.
                if (instance == null || 
                    currentProxyUserName != ProxySetting.PassProxyUserName ||
                    currentProxyPassword != ProxySetting.PassProxyPassword)
                {
                    lock (syncRoot)
                    {
                        if (instance == null ||
                            currentProxyUserName != ProxySetting.PassProxyUserName ||
                            currentProxyPassword != ProxySetting.PassProxyPassword)
                        {
                            instance = ProcessGetProxy(ProxySetting.PassProxyUserName, ProxySetting.PassProxyPassword);
                        }
                    }
                }

                return instance;
            }
        }
    }
}
