/*
 * Final chain step that fetches the URL into folderPath/fileName with ClonerWebClient, creating
 * the folder when needed. It passes the URL and credentials through unchanged, so its out values
 * equal its inputs, and on success it records them in ServersConnected. Failures are reported
 * through the inherited exception handler and rethrown rather than returned as false.
 */
using System;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using ClonerMetro.Common.Extension;
using ClonerMetro.HandleException.Exceptions;
using System.Windows.Forms;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class InternalDownload : BaseDownloadChain
    {
        private string folderPath;
        private string fileName;
        public InternalDownload(string folderPath, string fileName) : base()
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }

        /// <summary>
        /// Returns true with Successfully after a completed download; otherwise an exception
        /// reaches the caller, since ProcessDownload has no path that returns false.
        /// </summary>
        public override bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                try
                {
                    bool result = false;
                    currentStepStatus = DownloadResult.NotDefine;
                    outUrl = url;
                    outUserName = userName;
                    outPassword = password;
                    ICredentials credential = null;
                    // Credentials are attached only when the username or password is non-empty.
                    if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                        credential = new NetworkCredential(userName, password);
                    result = ProcessDownload(url, out currentStepStatus, credential);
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

        private bool ProcessDownload(string url, out DownloadResult downloadStatus, ICredentials credential = null)
        {
            lock (this)
            {
                bool isSuccessed = false;
                downloadStatus = DownloadResult.False;
                try
                {
                    // CreateDirectory also builds any missing parent folders.
                    if (!Directory.Exists(folderPath))
                        Directory.CreateDirectory(folderPath);

                    using (ClonerWebClient client = new ClonerWebClient(timeoutType))
                    {
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;//set to use TLS 1.2 to solve download issue
                        client.Headers.Add("user-agent", defaultUserAgent);
                        // The proxy is set only when the URL text contains no "https" anywhere and
                        // a default proxy exists; otherwise the client keeps WebClient's default
                        // proxy.
                        if (!url.Contains("https"))
                        {
                            if (defaultProxy != null)
                                client.Proxy = defaultProxy;
                        }
                        if (credential != null)
                            client.Credentials = credential;

                        // Writes to the target path and replaces an existing file of that name.
                        client.DownloadFile(new Uri(url), Path.Combine(folderPath, fileName));
                        isSuccessed = true;
                        downloadStatus = DownloadResult.Successfully;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, whether HTTP or local, goes through the handler and is
                    // rethrown; the downloader's catch turns it into False.
                    UnknownExceptionHandle(MethodInfo.GetCurrentMethod().Name, ex, url);
                    throw ex;
                }
                return isSuccessed;
            }
        }
    }
}
