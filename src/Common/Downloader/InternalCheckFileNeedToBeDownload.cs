/*
 * Decides, as one step of a download chain, whether a file must be fetched again. It compares the
 * local file's last-write time with the server's Last-Modified header. If the file is missing
 * locally, it answers "download" without contacting the server. It returns true with
 * FileNeedToBeDownload when a download is needed, and false with FileNotNeedToBeDownload
 * otherwise. The user agent, proxy, timeout type and certificate callback come from
 * BaseDownloadChain.
 */
using ClonerMetro.Common.Extension;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.IO;
using System.ComponentModel;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class InternalCheckFileNeedToBeDownload : BaseDownloadChain
    {
        #region Declare
        private string folderPath;
        private string fileName;
        #endregion

        #region Constructor
        /// <summary>
        /// The folder and file name are combined into a full path each time the check runs.
        /// </summary>
        public InternalCheckFileNeedToBeDownload(string folderPath, string fileName)
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }
        #endregion

        #region Process Request
        /// <summary>
        /// Test have still existed file in round folder and same file in the server or not.
        /// </summary>
        /// <returns> True if file in round folder and same file in the server are different; False if the contrast result is okay. </returns>
        public override bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                try
                {
                    bool result = false;
                    currentStepStatus = DownloadResult.NotDefine;
                    // The URL and credentials pass through unchanged, so the next chain step
                    // receives the same values.
                    outUrl = url;
                    outUserName = userName;
                    outPassword = password;

                    ICredentials credential = null;

                    // A credential is built only when at least one of the user name or password is
                    // non-empty; otherwise the request is sent without credentials.
                    if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    {
                        credential = new NetworkCredential(userName, password);
                    }

                    result = IsNeedToDownLoad(url, credential, out currentStepStatus);

                    return result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private bool IsNeedToDownLoad(string url, ICredentials credential, out DownloadResult isNeedToDownloadStatus)
        {
            lock (this)
            {
                bool result = false;
                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                string fileNameTmp = Path.Combine(folderPath, fileName);
                // Read before the existence check. File.GetLastWriteTime does not throw for a
                // missing file, and the value is only used when the file exists.
                DateTime localfileTime = File.GetLastWriteTime(fileNameTmp);

                try
                {
                    // Downloading is the default assumption. It is cleared only when the server
                    // reports an older copy.
                    result = true;
                    isNeedToDownloadStatus = DownloadResult.FileNeedToBeDownload;

                    if (File.Exists(fileNameTmp))
                    {
                        GetHttpWebRequest httpGet = new GetHttpWebRequest(url, credential, defaultUserAgent, defaultProxy);
                        httpGet.TimeoutType = timeoutType;

                        // These ServicePointManager settings are process-wide. They replace the
                        // certificate callback and restrict the protocol to TLS 1.2 for every
                        // later request in the application.
                        ServicePointManager.ServerCertificateValidationCallback = this.ValidateServerCertificate;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        WebRequest webRequest = httpGet.ResultHttpWebRequest;

                        // The response is disposed by the using block. Only its LastModified
                        // header is read.
                        using (HttpWebResponse response = webRequest.BetterGetResponse() as HttpWebResponse)
                        {
                            // The download is skipped only when the local time is strictly later.
                            // Local 10:05 against server 10:00 gives Compare > 0, so no download.
                            // Equal times give 0, so the file is downloaded.
                            if (DateTime.Compare(localfileTime, response.LastModified) > 0)
                            {
                                result = false;
                                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                            }
                        }
                    }

                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + "->IS NEED TO DOWNLOAD : " + result);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + ex.Message);
                    throw ex;
                }

                return result;
            }
        }
        #endregion
    }
}
