/*
 * Decides whether the server behind a URL can be reached. Under a lock on the instance it builds a
 * host-only key, returns false at once when ServersConnected already records that host as
 * unreachable, and otherwise runs a live probe in which any exception counts as unreachable.
 */
using ClonerMetro.Common.Downloader;
using System;
namespace ClonerMetro.Common
{
 public   class CheckServerConnectionEnable
    {
       public  bool IsServerConnectionEnable(string url)
        {
            bool result = false;
            Uri uri = null;
            ServerConnectionInfo serverConnectionInfo = null;
            InternalCheckSeverConnectionEnable check;
            lock (this)
            {
               
                result = false;
                //check can conntion in key so that can conntion
                uri = new Uri(url);

                serverConnectionInfo = new ServerConnectionInfo(uri.Host, null, null);

                // Only a cached false skips the probe; a cached true or an unknown host still
                // probes. A null or malformed url throws from new Uri, outside the try.
                if (ServersConnected.ListServerConnected.ContainsKey(serverConnectionInfo))
                {
                    if (ServersConnected.ListServerConnected[serverConnectionInfo] == false)
                        return ServersConnected.ListServerConnected[serverConnectionInfo];
                }

                try
                {
                    check = new InternalCheckSeverConnectionEnable();
                    result = check.IsServerConnectionEnable(url);
                }
                catch (Exception )
                {
                    result = false;
                }
                return result;
            }
           
        }
      
    }
}
