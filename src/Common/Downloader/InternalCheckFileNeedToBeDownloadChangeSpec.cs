/*
 * Chain step that decides whether a file must be fetched by comparing the local file's last write
 * time with the server's Last-Modified value. A missing local file counts as needing download and
 * no request is sent. Otherwise a request is sent and the response status drives the next move:
 * redirects, credential prompts for printer servers and proxy credential prompts, each retried by
 * calling IsNeedToDownLoad again. The URL and credentials that finally apply come back through the
 * out parameters for the download step, and a positive result is also recorded in
 * ServersConnected.
 */
using System;
using System.Net;
using System.IO;
using ClonerMetro.Common.Extension;
using System.ComponentModel;
using System.Reflection;
using ClonerMetro.HandleException.Exceptions;
using System.Windows.Forms;
using System.Diagnostics;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class InternalCheckFileNeedToBeDownloadChangeSpec : BaseDownloadChain
    {
        /// <summary>
        /// Fixed at construction; the owning downloader rebuilds the chain when these change.
        /// </summary>
        private string folderPath;
        private string fileName;

        public InternalCheckFileNeedToBeDownloadChangeSpec(string folderPath, string fileName)
            : base()
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }
        /// <summary>
        /// Returns true when the download step should run, and false with FileNotNeedToBeDownload
        /// or False otherwise; exceptions pass through to the downloader.
        /// </summary>
        public override bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                try
                {
                    bool result = false;
                    result = IsNeedToDownLoad(url, userName, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);

                    // Only a positive result stores the URL and credentials in ServersConnected,
                    // passing true.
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
        private bool IsNeedToDownLoad(string url, string userName, string password , out DownloadResult isNeedToDownloadStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                bool result = false;
                // The out values default to the inputs and to "not needed"; each recursive retry
                // overwrites them with the outcome of the later attempt.
                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                outUrl = url;
                outUserName = userName;
                outPassword = password;
                ICredentials credential = null;
                // A credential is built when either part is non-empty; with both empty the request
                // carries no credentials.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    credential = new NetworkCredential(userName, password);

                string fileFullPath = Path.Combine(folderPath, fileName);
                // Read before the existence check, but used only when the file exists.
                DateTime fileLocalCreatedTime = System.IO.File.GetLastWriteTime(fileFullPath);
                try
                {
                    result = true;
                    isNeedToDownloadStatus = DownloadResult.FileNeedToBeDownload;
                    // With no local file, no request is made and the method returns true with
                    // FileNeedToBeDownload.
                    if (System.IO.File.Exists(fileFullPath))
                    {
                        GetHttpWebRequest requestGetter = new GetHttpWebRequest(url, credential, defaultUserAgent , defaultProxy);
                        requestGetter.TimeoutType = timeoutType;
                        // These ServicePointManager settings are process-wide, so they also apply
                        // to later requests elsewhere in the process.
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;//set to use TLS 1.2 to solve download issue
                        var requestHEAD = requestGetter.ResultHttpWebRequest;
                        using (var responseHEAD = requestHEAD.BetterGetResponse() as HttpWebResponse)
                        {
                            // For 300 to 307 the Location header is resolved against the response
                            // URI, so a relative location keeps the original scheme and host, and
                            // the check is repeated there with the same credentials.
                            if (responseHEAD.StatusCode >= HttpStatusCode.MultipleChoices && responseHEAD.StatusCode <= HttpStatusCode.TemporaryRedirect)
                            {
                                var newLocation = responseHEAD.Headers["Location"];
                                if (!string.IsNullOrEmpty(newLocation))
                                {
                                    return IsNeedToDownLoad(new Uri(responseHEAD.ResponseUri, newLocation).AbsoluteUri,userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    // A redirect without Location ends with false and
                                    // FileNotNeedToBeDownload, so the download step is skipped and
                                    // the downloader returns that status rather than False.
                                    result = false;
                                    isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                }
                            }
                            else if (responseHEAD.StatusCode == HttpStatusCode.Unauthorized || responseHEAD.StatusCode == HttpStatusCode.Forbidden)
                            {
                                // Only printer servers get a credential prompt; for other server
                                // types, 401 and 403 give false with False.
                                if (serverType == ServerType.Printer)
                                {
                                    // Equal URIs mean no redirect to another location happened, so
                                    // the user is asked for credentials; a different response URI
                                    // is retried at that location with the current credentials.
                                    if (responseHEAD.ResponseUri.AbsoluteUri == url)//first time to request to this server
                                    {
                                        //call message box to input cert id and password
                                        DlgInputPasscode inputPasscodeForm = new DlgInputPasscode(BaseDownloadChain.parrent, DlgInputPasscode.TypeInputDialog.Normal);
                                        inputPasscodeForm.url = url;
                                        if (inputPasscodeForm.ShowDialog(BaseDownloadChain.parrent) == DialogResult.OK)
                                        {
                                            // The retry goes to the response URI with the typed
                                            // credentials; if it succeeds they come back in
                                            // outUserName and outPassword and are stored.
                                            return IsNeedToDownLoad(responseHEAD.ResponseUri.AbsoluteUri, inputPasscodeForm.cert_id, inputPasscodeForm.cert_pass, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                        }
                                        else
                                        {
                                            result = false;
                                            isNeedToDownloadStatus = DownloadResult.False;
                                        }
                                    }
                                    else//request again new server location
                                    {
                                        return IsNeedToDownLoad(responseHEAD.ResponseUri.AbsoluteUri, userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                    }
                                }
                                else
                                {
                                    result = false;
                                    isNeedToDownloadStatus = DownloadResult.False;
                                }
                            }
                            else if (responseHEAD.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                // On 407 the proxy credentials are put into ProxySetting and, when
                                // the user chose to save them, written to the proxy settings file;
                                // the same URL is then retried with the server credentials
                                // unchanged.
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
                                    return IsNeedToDownLoad(url, userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    result = false;
                                    isNeedToDownloadStatus = DownloadResult.False;
                                }
                            }


                            // Runs for every response that reaches this point, including ones a
                            // branch above marked as failed. A local write time strictly later
                            // than Last-Modified means no download: local 10:05 against server
                            // 10:00 gives Compare > 0 and skips, while equal times still download.
                            if (DateTime.Compare(fileLocalCreatedTime, responseHEAD.LastModified) > 0)
                            {
                                result = false;
                                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                            }                         
                        }
                    }
                    Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + "->IS NEED TO DOWNLOAD : " + result);

                    return result;
                }
                catch (Exception ex)
                {
                    // Logs the failure, reports it through the inherited handler and rethrows it;
                    // the downloader turns the exception into False.
                    Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + " : " + ex.Message);
                    UnknownExceptionHandle(MethodInfo.GetCurrentMethod().Name, ex, url);
                    throw ex;
                }
            }
        }
    }
}
