/*
 * Chain step that downloads the URL into folderPath/fileName and recovers from some error statuses
 * by retrying. It follows redirects, asks for printer credentials on 401 or 403 and asks for proxy
 * credentials on 407; each retry is a recursive call to ProcessDownload. The out parameters carry
 * the URL and credentials of the attempt that finally ran, so a successful result records those in
 * ServersConnected. Statuses it cannot handle, failures with no HTTP response and non-web
 * exceptions go to the inherited handler and are rethrown.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using ClonerMetro.Common.Extension;
using System.Windows.Forms;
using ClonerMetro.HandleException.Exceptions;
using System.Diagnostics;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class InternalDownloadChangeSpec : BaseDownloadChain
    {
        private string folderPath;
        private string fileName;
        public InternalDownloadChangeSpec(string folderPath, string fileName)
            : base()
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }
        /// <summary>
        /// Returns true with Successfully after a completed download. It returns false with
        /// AccessError, UnAuthorized, Forbidden or False when a handled status stops the attempt,
        /// and throws otherwise.
        /// </summary>
        public override bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                try
                {
                    bool result = false;
                    result = ProcessDownload(url, userName, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);
                    if (result)
                        ServersConnected.AddServerConnectionInfo(outUrl, outUserName, outPassword, true);
                    return result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private bool ProcessDownload(string url, string userName, string password, out DownloadResult downloadStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                bool isSuccessed = false;
                // Starts as False, so a cancelled proxy prompt returns false with this status.
                downloadStatus = DownloadResult.False;
                // The out values start as the inputs; a recursive retry overwrites them with its
                // own.
                outUrl = url;
                outUserName = userName;
                outPassword = password;
                ICredentials credential = null;
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    credential = new NetworkCredential(userName, password);
                try
                {
                    if (!Directory.Exists(folderPath))
                        Directory.CreateDirectory(folderPath);

                    using (ClonerWebClient client = new ClonerWebClient(timeoutType))
                    {
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;//set to use TLS 1.2 to solve download issue
                        client.Headers.Add("user-agent", defaultUserAgent);
                        // Assigned even when defaultProxy is null, which for WebClient means the
                        // request uses no proxy; unlike InternalDownload, https URLs use it too.
                        client.Proxy = defaultProxy;
                        if (credential != null)
                            client.Credentials = credential;

                        client.DownloadFile(new Uri(url), Path.Combine(folderPath, fileName));
                        isSuccessed = true;
                        downloadStatus = DownloadResult.Successfully;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + " : " + ex.Message);
                    // WebClient raises WebException for HTTP error statuses; its Response is null
                    // when no response arrived, such as on a timeout or connection failure, and
                    // that case is rethrown below.
                    if (ex is WebException)
                    {
                        WebException webEx = (WebException)ex;
                        HttpWebResponse webResponse = (HttpWebResponse)webEx.Response;
                        // if unauthorize will throw exception (400 is offline too)
                        if (webResponse != null)
                        {
                            // Same redirect rule as the check step: Location is resolved against
                            // the response URI and the download is retried there; a missing
                            // Location gives AccessError.
                            if ((webResponse.StatusCode >= HttpStatusCode.MultipleChoices) && (webResponse.StatusCode <= HttpStatusCode.TemporaryRedirect))
                            {
                                var newLocation = webResponse.Headers["Location"];

                                if (!string.IsNullOrEmpty(newLocation))
                                {
                                    return ProcessDownload(new Uri(webResponse.ResponseUri, newLocation).AbsoluteUri, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    downloadStatus = DownloadResult.AccessError;
                                    return false;
                                }
                            }
                            else if (webResponse.StatusCode == HttpStatusCode.Unauthorized || webResponse.StatusCode == HttpStatusCode.Forbidden)
                            {
                                // The 401 or 403 status stays in downloadStatus, so a cancelled
                                // prompt or a non-printer server returns false with it; the chain
                                // downloader then reports False.
                                if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
                                    downloadStatus = DownloadResult.UnAuthorized;
                                else
                                    downloadStatus = DownloadResult.Forbidden;

                                if (serverType == ServerType.Printer)
                                {
                                    // A response URI equal to the requested URL means no redirect
                                    // happened, so credentials are asked for; otherwise the
                                    // download is retried at the new location with the same
                                    // credentials.
                                    if (webResponse.ResponseUri.AbsoluteUri == url)//first time to get
                                    {
                                        //call message box to input cert id and password
                                        DlgInputPasscode inputPasscodeForm = new DlgInputPasscode(BaseDownloadChain.parrent, DlgInputPasscode.TypeInputDialog.Normal);
                                        inputPasscodeForm.url = url;
                                        if (inputPasscodeForm.ShowDialog(BaseDownloadChain.parrent) == DialogResult.OK)
                                        {
                                            // If this retry succeeds, the typed credentials come
                                            // back through the out values and ProcessRequest
                                            // stores them.
                                            return ProcessDownload(webResponse.ResponseUri.AbsoluteUri, inputPasscodeForm.cert_id, inputPasscodeForm.cert_pass, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else//request again new server location
                                    {
                                        return ProcessDownload(webResponse.ResponseUri.AbsoluteUri, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else if (webResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                // Proxy credentials go into ProxySetting and are written to the
                                // proxy settings file only when saving was chosen; the same URL is
                                // then retried with the original server credentials.
                                DlgInputPasscode inputPasscodeForm = new DlgInputPasscode(BaseDownloadChain.parrent, DlgInputPasscode.TypeInputDialog.Proxy);
                                if (inputPasscodeForm.ShowDialog(BaseDownloadChain.parrent) == DialogResult.OK)
                                {
                                    ProxySetting.PassProxyUserName = inputPasscodeForm.cert_id;
                                    ProxySetting.PassProxyPassword = inputPasscodeForm.cert_pass;
                                    if (inputPasscodeForm.cert_bSavePass)
                                    {
                                        IniFileHandle iniFileHandle = new IniFileHandle(AppSetting.gProxySettingFilePath);
                                        //save to proxy.ini file
                                        iniFileHandle.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername, inputPasscodeForm.cert_id);
                                        iniFileHandle.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword, inputPasscodeForm.cert_pass);
                                    }
                                    return ProcessDownload(url, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // Any other HTTP status is reported and rethrown.
                                UnknownExceptionHandle(MethodInfo.GetCurrentMethod().Name, ex, url);
                                throw ex;
                            }//unknow error handle here
                        }
                        else
                        {
                            UnknownExceptionHandle(MethodInfo.GetCurrentMethod().Name, ex, url);
                            throw ex;
                        }//unknow error handle here
                    }
                    else
                    {
                        UnknownExceptionHandle(MethodInfo.GetCurrentMethod().Name, ex, url);
                        throw ex;
                    }//unknow error handle here
                }
                // Reached only after a completed download, so the value is true here.
                return isSuccessed;
            }
        }
    }
}
