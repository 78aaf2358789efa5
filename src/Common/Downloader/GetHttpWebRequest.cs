/*
 * Builds one HttpWebRequest, with its settings, for a URL, optional credentials, a user agent and
 * a proxy. The constructors only store these inputs. The request is created the first time
 * ResultHttpWebRequest is read, and later reads return that same object. TimeoutType must
 * therefore be set before that first read for the new timeout to reach the request. The timeout
 * starts as the application's URL-access timeout and can be switched to the backup-file or
 * printer-info timeout.
 */
using ClonerMetro.Common.Extension;
using System.ComponentModel;
using System.Net;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class GetHttpWebRequest
    {
        #region Declare
        private ICredentials credential;
        private string userAgent;
        private IWebProxy proxy;

        private string url = string.Empty;
        /// <summary>
        /// Read from the application settings when the instance is constructed; the TimeoutType
        /// setter overwrites it.
        /// </summary>
        private int defaulTimeOut = AppSetting.gAppSetting.accessURLTimeout;
        #endregion

        #region Properties
        /// <summary>
        /// Write-only. Once ResultHttpWebRequest has been read, changing this no longer affects the
        /// cached request.
        /// </summary>
        public TimeoutType TimeoutType
        {
            set
            {
                timeoutType = value;
                SetTimeoutBaseOnTimeoutType();
            }
        }

        private TimeoutType timeoutType;
        private HttpWebRequest resultHttpWebRequest;
        public HttpWebRequest ResultHttpWebRequest
        {
            get
            {
                lock (this)
                {
                    if (resultHttpWebRequest == null)
                    {
                        // Built from the field values as they stand now, so later changes to the
                        // timeout have no effect on the returned object.
                        this.resultHttpWebRequest = ProcessGetHttpWebRequest(url, defaulTimeOut, credential, userAgent, proxy);
                    }

                    return this.resultHttpWebRequest;
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Only BackupTimeout and GetPrinterInfoTimeout pick a special setting; any other value,
        /// including the default, falls back to accessURLTimeout.
        /// </summary>
        private void SetTimeoutBaseOnTimeoutType()
        {
            int tmpTimeout = AppSetting.gAppSetting.accessURLTimeout;

            if (timeoutType == TimeoutType.BackupTimeout)
            {
                tmpTimeout = AppSetting.gAppSetting.accessBkupFileTimeout;
            }
            else if (timeoutType == TimeoutType.GetPrinterInfoTimeout)
            {
                tmpTimeout = AppSetting.gAppSetting.accessPrinterWgInfoTimeout;
            }

            defaulTimeOut = tmpTimeout;
        }
        #endregion

        #region Constructor
        public GetHttpWebRequest(string url, string userName, string password, string userAgent = null, IWebProxy proxy = null)
        {
            lock (this)
            {
                this.url = url;
                this.userAgent = userAgent;
                this.proxy = proxy;

                // When both values are empty, credential stays null, and ProcessGetHttpWebRequest
                // then leaves the request's Credentials untouched.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                {
                    credential = new NetworkCredential(userName, password);
                }
            }
        }

        public GetHttpWebRequest(string url, ICredentials credential, string userAgent = null, IWebProxy proxy = null)
        {
            lock (this)
            {
                this.url = url;
                this.userAgent = userAgent;
                this.proxy = proxy;
                this.credential = credential;
            }
        }

        private HttpWebRequest ProcessGetHttpWebRequest(string url, int timeout, ICredentials credential = null, string userAgent = null, IWebProxy proxy = null)
        {
            lock (this)
            {
                HttpWebRequest resultHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                // PreAuthenticate lets .NET send the Authorization header up front on later
                // requests to the same URI after the first one succeeds.
                resultHttpWebRequest.PreAuthenticate = true;
                resultHttpWebRequest.Timeout = timeout;
                resultHttpWebRequest.KeepAlive = true;
                
                if (credential != null)
                {
                    resultHttpWebRequest.Credentials = credential;
                }
                // Assigned even when null; in .NET a null Proxy means the request goes direct
                // instead of using the default proxy.
                resultHttpWebRequest.Proxy = proxy;

                if (!string.IsNullOrEmpty(userAgent))
                {
                    resultHttpWebRequest.UserAgent = userAgent;
                }

                return resultHttpWebRequest;
            }
        }
        #endregion
    }
}
