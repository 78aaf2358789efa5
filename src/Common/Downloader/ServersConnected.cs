using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Diagnostics;

namespace ClonerMetro.Common.Downloader
{
    using System.ComponentModel;
    using Common;

    [DesignerCategory("Code")]
    public static class ServersConnected
    {
        /// <summary>
        /// Runs once, during type initialization. If GetListPrinterInfo throws, every later access
        /// to this class fails with TypeInitializationException.
        /// </summary>
        private static Dictionary<ServerConnectionInfo, bool> listServerConnected = GetListPrinterInfo();

        /// <summary>
        /// Get list printer information.
        /// </summary>
        /// <returns>If exception will return null.</returns>
        private static Dictionary<ServerConnectionInfo, bool> GetListPrinterInfo()
        {
            lock (typeof(ServersConnected))
            {
                Dictionary<ServerConnectionInfo, bool> tmpListServerConnected = new Dictionary<ServerConnectionInfo, bool>(new ServerConnectionInfo.EqualityComparer());

                try
                {
                    // An empty printer list causes the settings to be loaded first.
                    if (PrinterData.gPrinterList.Count <= 0)
                    {
                        PrinterData.InitSetting();
                    }

                    foreach (PRINT_SETTING printer in PrinterData.gPrinterList)
                    {
                        // Only printers with cert_bSavePass set are added, and only when neither
                        // address form is already present.
                        if (!tmpListServerConnected.ContainsKey(new ServerConnectionInfo("http://" + printer.ipv4Address, null, null)) && !tmpListServerConnected.ContainsKey(new ServerConnectionInfo("http://" + printer.ipv6Address, null, null)) && printer.cert_bSavePass)
                        {
                            if (!string.IsNullOrEmpty(printer.ipv4Address) || !string.IsNullOrEmpty(printer.ipv6Address))
                            {
                                // IPv4 is preferred; the IPv6 address is used only when IPv4 is
                                // empty.
                                if (!string.IsNullOrEmpty(printer.ipv4Address))
                                {
                                    string tmpPrinterURL = printer.ipv4Address;

                                    if (!printer.ipv4Address.Contains("http://"))
                                    {
                                        tmpPrinterURL = "http://" + printer.ipv4Address;
                                    }

                                    if (tmpPrinterURL.IsWellFormedUriString())
                                    {
                                        ServerConnectionInfo info = new ServerConnectionInfo("http://" + new Uri(tmpPrinterURL).Host, printer.cert_id, printer.cert_pass);
                                        // Dictionary.Add throws on a duplicate key, for example
                                        // two printers on the same host. The exception is logged
                                        // and rethrown, which fails type initialization.
                                        tmpListServerConnected.Add(info, true);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(printer.ipv6Address))
                                {
                                    string tmpPrinterURL = GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);

                                    if (!printer.ipv6Address.Contains("http://"))
                                    {
                                        tmpPrinterURL = "http://" + tmpPrinterURL;
                                    }

                                    if (tmpPrinterURL.IsWellFormedUriString())
                                    {
                                        ServerConnectionInfo info = new ServerConnectionInfo("http://" + new Uri(tmpPrinterURL).Host, printer.cert_id, printer.cert_pass);
                                        tmpListServerConnected.Add(info, true);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + ex.Message);
                    throw ex;
                }

                return tmpListServerConnected;
            }
        }

        #region Properties
        /// <summary>
        /// List printer URL was connected.
        /// </summary>
        public static Dictionary<ServerConnectionInfo, bool> ListServerConnected
        {
            // Returns the shared dictionary itself, not a copy. The lock covers only the read of
            // the reference.
            get
            {
                lock (typeof(ServersConnected))
                {
                    return listServerConnected;
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Determine whether the given server url was in ListServerConnected.
        /// </summary>
        /// <param name="url">The server (printer URL) to locate in the collection.</param>
        /// <returns>True if the collection contains an element with the specified key; otherwise, false</returns>
        public static bool IsContain(string url, string userName, string password)
        {
            lock (typeof(ServersConnected))
            {
                // new Uri throws for a relative or malformed string.
                Uri uri = new Uri(url);
                ServerConnectionInfo server = new ServerConnectionInfo("http://" + uri.Host, userName, password);
                return ServersConnected.ListServerConnected.ContainsKey(server);
            }
        }

        public static void AddServerConnectionInfo(string url, string userName, string password, bool isConnected)
        {
            lock (typeof(ServersConnected))
            {
                // https is rewritten to http so both schemes map to the same key. The key keeps
                // only the host anyway.
                if (!url.Contains("http://") && !url.Contains("https://"))
                {
                    url = "http://" + url;
                }
                else if (url.Contains("https://"))
                {
                    url = url.Replace("https://", "http://");
                }

                Uri uri = null;

                try
                {
                    uri = new Uri(url);
                }
                catch (Exception)
                {
                    // A malformed URL is ignored silently and nothing is recorded.
                    return;
                }

                ServerConnectionInfo server = new ServerConnectionInfo("http://" + uri.Host, userName, password);

                if (isConnected)
                {
                    if (!ServersConnected.ListServerConnected.ContainsKey(server))
                    {
                        ServersConnected.ListServerConnected.Add(server, isConnected);
                    }
                    else
                    {
                        // RemoveServerConnectionInfo normalizes the URL the same way and takes the
                        // same lock again. Monitor locks are re-entrant, so this does not
                        // deadlock.
                        ServersConnected.RemoveServerConnectionInfo(url, userName, password);
                        ServersConnected.ListServerConnected.Add(server, isConnected);
                    }
                }
                else
                {
                    var serverInfoCollection = ServersConnected.ListServerConnected.Where(t => t.Key.Url == server.Url).Select(m => m.Key).ToList();

                    if (serverInfoCollection.Count > 0)
                    {
                        foreach (ServerConnectionInfo item in serverInfoCollection)
                        {
                            ServersConnected.ListServerConnected.Remove(item);
                        }
                    }

                    // Convert from true to false.
                    ServersConnected.ListServerConnected.Add(server, false);
                }
            }
        }

        /// <summary>
        /// Remove server connection information from list server.
        /// </summary>
        /// <param name="url">Server URL will be removed.</param>
        public static void RemoveServerConnectionInfo(string url, string userName, string password)
        {
            lock (typeof(ServersConnected))
            {
                if (!url.Contains("http://") && !url.Contains("https://"))
                {
                    url = "http://" + url;
                }
                else if (url.Contains("https://"))
                {
                    url = url.Replace("https://", "http://");
                }

                // Unlike AddServerConnectionInfo, a malformed URL throws here instead of being
                // ignored.
                Uri uri = new Uri(url);

                ServerConnectionInfo server = new ServerConnectionInfo("http://" + uri.Host, userName, password);

                if (ServersConnected.ListServerConnected.ContainsKey(server))
                {
                    ServersConnected.ListServerConnected.Remove(server);
                }
            }
        }

        public static ServerConnectionInfo GetServerConnectionInfo(string url, string userName, string password)
        {
            lock (typeof(ServersConnected))
            {
                Uri uri = new Uri(url);

                ServerConnectionInfo serverInfo = new ServerConnectionInfo("http://" + uri.Host, userName, password);

                if (ServersConnected.ListServerConnected.ContainsKey(serverInfo))
                {
                    // Returns the stored key object, so callers can index ListServerConnected with
                    // it. SingleOrDefault throws if more than one stored key shares the Url.
                    return ServersConnected.ListServerConnected.Where(t => t.Key.Url == serverInfo.Url).Select(m => m.Key).ToList().SingleOrDefault();
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
