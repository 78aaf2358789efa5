/*
 * Checks, as one step of a download chain, whether a server answers, and classifies the HTTP
 * outcome. It shares the ServersConnected cache with other code. A host already recorded as
 * unreachable (false) is reported without a new request. A failed request records the host as
 * false. A successful ProcessRequest records the final URL and credentials as connected.
 * ProcessCheckConnectionWhenDownload follows redirects and, on authentication responses, asks the
 * user through DlgInputPasscode and retries itself. It returns the URL and credentials it finally
 * used through its out parameters.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Reflection;

namespace ClonerMetro.Common.Downloader
{
    using Common.Extension;

    [DesignerCategory("Code")]
    public class InternalCheckSeverConnectionEnable : BaseDownloadChain
    {
        /// <summary>
        /// Sends no credentials. It returns false only from the cache; otherwise it returns true
        /// once any response arrives, or it throws.
        /// </summary>
        public bool IsServerConnectionEnable(string url)
        {
            lock (this)
            {

                ServicePointManager.ServerCertificateValidationCallback = this.ValidateServerCertificate;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // The cast selects the constructor that takes ICredentials.
                GetHttpWebRequest httpGet = new GetHttpWebRequest(url, (ICredentials)null, defaultUserAgent, defaultProxy);
                httpGet.TimeoutType = timeoutType;

                // The cache is keyed by host, so the scheme, port and path of url do not matter
                // here.
                ServerConnectionInfo serverInfo = ServersConnected.GetServerConnectionInfo(url, null, null);

                // Check only if the ServersConnected list is contain the server is found and conveted to false.
                if (serverInfo != null && !ServersConnected.ListServerConnected[serverInfo])
                {
                    // This value is always false at this point, because the condition above just
                    // checked it.
                    return ServersConnected.ListServerConnected[serverInfo];
                }
                else
                {
                    try
                    {
                        // Any response counts as connected; its status code is only logged.
                        using (HttpWebResponse webResponse = httpGet.ResultHttpWebRequest.BetterGetResponse() as HttpWebResponse)
                        {
                            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + "->HTTP CONNECTED STATUS CODE : " + webResponse.StatusCode);
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Records the host as disconnected, so later checks for it return at once
                        // without a network request.
                        ServersConnected.AddServerConnectionInfo(url, null, null, false);

                        Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + ex.Message);
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// True only for a status from 100 to 206, possibly after redirects or prompts. The URL and
        /// credentials actually used are then stored as connected, replacing any earlier entry for
        /// that key.
        /// </summary>
        public override bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                bool result = false;
                outUrl = url;
                outUserName = userName;
                outPassword = password;
                currentStepStatus = DownloadResult.NotDefine;

                result = ProcessCheckConnectionWhenDownload(url, userName, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);

                if (result)
                {
                    ServersConnected.AddServerConnectionInfo(outUrl, outUserName, outPassword, true);
                }

                return result;
            }
        }

        /// <summary>
        /// Test connection to internal server (printer server) when download.
        /// </summary>
        /// <param name="url">internal server (printer server) URL</param>
        /// <param name="userName">Username for authentication.</param>
        /// <param name="password">Password for authentication.</param>
        /// <param name="connectionStatus">Connection status include: Connected, Unauthorized, Proxy Authentication Required(407), Client Error(4XX), Server Error (5XX), NotDefine, Unable to Connect.</param>
        /// <param name="outUrl">Real URL.</param>
        /// <returns></returns>
        private bool ProcessCheckConnectionWhenDownload(string url, string userName, string password, out DownloadResult connectionStatus, out string outUrl, out string outUsername, out string outPassword)
        {
            lock (this)
            {
                // Each recursive call builds a new request from its own URL and credentials.
                GetHttpWebRequest httpGet = new GetHttpWebRequest(url, userName, password, defaultUserAgent, defaultProxy);
                httpGet.TimeoutType = timeoutType;

                ServicePointManager.ServerCertificateValidationCallback = this.ValidateServerCertificate;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // Reading ResultHttpWebRequest here creates the request, so the TimeoutType set
                // above is already applied. Address is the request's own URI.
                ServerConnectionInfo serverInfo = ServersConnected.GetServerConnectionInfo(httpGet.ResultHttpWebRequest.Address.AbsoluteUri, null, null);

                // The out values default to this call's inputs. Recursive calls overwrite them
                // with the values from the deepest call.
                outUrl = url;
                outUsername = userName;
                outPassword = password;

                // A host cached as unreachable is reported as Disconnected, and no request is
                // sent.
                if (serverInfo != null && !ServersConnected.ListServerConnected[serverInfo])
                {
                    connectionStatus = DownloadResult.Disconnected;
                    return ServersConnected.ListServerConnected[serverInfo];
                }

                try
                {
                    using (HttpWebResponse webResponse = httpGet.ResultHttpWebRequest.BetterGetResponse() as HttpWebResponse)
                    {
                        Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + "->HTTP CONNECTED STATUS CODE : " + webResponse.StatusCode);

                        // GetHashCode on an enum yields its underlying integer, so these are
                        // numeric status comparisons. For example, 200 falls in 100..206, giving
                        // NormalConnection and true.
                        if (HttpStatusCode.Continue.GetHashCode() <= webResponse.StatusCode.GetHashCode() && webResponse.StatusCode.GetHashCode() <= HttpStatusCode.PartialContent.GetHashCode())
                        {
                            connectionStatus = DownloadResult.NormalConnection;
                            return true;
                        }
                        if (webResponse.StatusCode == HttpStatusCode.NotFound)
                        {
                            connectionStatus = DownloadResult.FileNotExist;
                            return false;
                        }
                        
                        if (webResponse.StatusCode.GetHashCode() >= HttpStatusCode.MultipleChoices.GetHashCode() && webResponse.StatusCode.GetHashCode() <= HttpStatusCode.TemporaryRedirect.GetHashCode())
                        {
                            string redirectURL = webResponse.Headers["Location"];

                            if (!string.IsNullOrEmpty(redirectURL))
                            {
                                return ProcessCheckConnectionWhenDownload(new Uri(webResponse.ResponseUri, redirectURL).AbsoluteUri, userName, password, out connectionStatus, out outUrl, out outUsername, out outPassword);
                            }
                            else
                            {
                                connectionStatus = DownloadResult.AccessError;
                                return false;
                            }
                        }

                        // 401 and 403 share one path; only the stored status differs.
                        if (webResponse.StatusCode == HttpStatusCode.Unauthorized || webResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                connectionStatus = DownloadResult.UnAuthorized;
                            }
                            else
                            {
                                connectionStatus = DownloadResult.Forbidden;
                            }

                            // Only printer servers prompt for credentials. The retry uses the
                            // entered credentials against the request's Address. On cancel it
                            // returns false and keeps the UnAuthorized or Forbidden status.
                            if (serverType == ServerType.Printer)
                            {
                                DlgInputPasscode dlgInputPasscode = new DlgInputPasscode(parrent, DlgInputPasscode.TypeInputDialog.Normal);
                                dlgInputPasscode.url = url;

                                if (dlgInputPasscode.ShowDialog(parrent) == System.Windows.Forms.DialogResult.OK)
                                {
                                    return ProcessCheckConnectionWhenDownload(httpGet.ResultHttpWebRequest.Address.AbsoluteUri, dlgInputPasscode.cert_id, dlgInputPasscode.cert_pass, out connectionStatus, out outUrl, out outUsername, out outPassword);
                                }
                                else
                                {
                                    return false;
                                }
                            }

                            return false;
                        }

                        // Proxy credentials are requested whatever the server type. Storing them
                        // in ProxySetting causes GetProxyInfo.Instance to build a new proxy on its
                        // next read. The retry keeps the original server credentials.
                        if (webResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            DlgInputPasscode dlgInputPasscode = new DlgInputPasscode(parrent, DlgInputPasscode.TypeInputDialog.Proxy);

                            if (dlgInputPasscode.ShowDialog(parrent) == System.Windows.Forms.DialogResult.OK)
                            {
                                // Update new value for ProxyPassword setting.
                                ProxySetting.PassProxyUserName = dlgInputPasscode.cert_id;
                                ProxySetting.PassProxyPassword = dlgInputPasscode.cert_pass;

                                // The credentials are written to the proxy INI file only when the
                                // user chose to save them.
                                if (dlgInputPasscode.cert_bSavePass)
                                {
                                    IniFileHandle proxyIniFile = new IniFileHandle(AppSetting.gProxySettingFilePath);
                                    proxyIniFile.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername, dlgInputPasscode.cert_id);
                                    proxyIniFile.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword, dlgInputPasscode.cert_pass);
                                }

                                return ProcessCheckConnectionWhenDownload(httpGet.ResultHttpWebRequest.Address.AbsoluteUri, userName, password, out connectionStatus, out outUrl, out outUsername, out outPassword);
                            }
                            else
                            {
                                connectionStatus = DownloadResult.ProxyAuthenticationRequired;
                                return false;
                            }
                        }

                        // Covers 400..417. Statuses 401, 403, 404 and 407 in that range were
                        // already handled above.
                        if (webResponse.StatusCode != HttpStatusCode.Unauthorized && webResponse.StatusCode.GetHashCode() >= HttpStatusCode.BadRequest.GetHashCode() && webResponse.StatusCode.GetHashCode() <= HttpStatusCode.ExpectationFailed.GetHashCode())
                        {
                            connectionStatus = DownloadResult.ClientError;

                            return false;
                        }
                        // Covers 500..505.
                        if (webResponse.StatusCode.GetHashCode() >= HttpStatusCode.InternalServerError.GetHashCode() && webResponse.StatusCode.GetHashCode() <= HttpStatusCode.HttpVersionNotSupported.GetHashCode())
                        {
                            connectionStatus = DownloadResult.ServerError;
                            return false;
                        }

                        // Any other status, for example 418, ends with NotDefine and false.
                        connectionStatus = DownloadResult.NotDefine;

                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Called inside the catch, ResultHttpWebRequest returns the request that is
                    // already cached, so its Address is the URI that failed.
                    UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, ex, httpGet.ResultHttpWebRequest.Address.AbsoluteUri);
                    throw ex;
                }
            }
        }
    }
}
