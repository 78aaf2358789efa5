/*
 * Defines the parts of a chain of download handlers. Each BaseDownloadChain subclass implements
 * ProcessRequest, which reports a status and a url, user name and password through out parameters.
 * Subclasses can use the shared proxy, user agent, certificate check and exception handler defined
 * here. BaseDownloadChainManager keeps the url, the credentials and an ordered list of distinct
 * handlers for its subclasses' ProcessRequest.
 */
using System.Collections.Generic;
using System.Net;

namespace ClonerMetro.Common.Downloader
{
    public abstract class BaseDownloadChain
    {
        public static System.Windows.Forms.Control parrent;
        protected ServerType serverType;
        protected TimeoutType timeoutType;

        public abstract bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus, out string outUrl, out string outUserName, out string outPassword);

        /// <summary>
        /// There is no getter; the lock guards only the assignment, and subclasses read the
        /// protected field.
        /// </summary>
        public ServerType ServerType
        {
            set
            {
                lock (this)
                {
                    serverType = value;  
                }
            }
        }

        public TimeoutType TimeoutType
        {
            set
            {
                lock (this)
                {
                    timeoutType = value;
                }
            }
        }     

        protected IWebProxy defaultProxy
            { get { return GetProxyInfo.Instance; } }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature and accepts a certificate only
        /// when SslPolicyErrors is None, so any name mismatch or chain error rejects it.
        /// </summary>
        protected bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Copied from AppSetting.gAppSetting when each handler is constructed, so a later
        /// reassignment of the setting does not reach existing handlers.
        /// </summary>
        protected string defaultUserAgent = AppSetting.gAppSetting.defaultUserAgent;

        protected void UnknownExceptionHandle(string OccuredExceptionFunctionName, System.Exception ex , string url)
        {
            CheckServerConnectionEnable check = new CheckServerConnectionEnable();
            // Probes the widget catalog, not the failing url. The failing url is recorded as not
            // connected only when the catalog itself is unreachable.
            if (!check.IsServerConnectionEnable(AppSetting.gAppSetting.urlWidgetCatalog))
                ServersConnected.AddServerConnectionInfo(url, null, null, false);
            System.Diagnostics.Trace.WriteLine(OccuredExceptionFunctionName + "->" + url + " : " + ex.Message);
        }

    }

   public abstract class BaseDownloadChainManager
    {
        protected string url;
        protected ICredentials credential;
        protected abstract DownloadResult ProcessRequest();

        protected List<BaseDownloadChain> handlerChain= new List<BaseDownloadChain>();

        public BaseDownloadChainManager(string url, ICredentials credential)
        {
            this.url = url;
            this.credential = credential;
        }

        public void AppendHandlerToChain(BaseDownloadChain handler)
        {
            // A handler already present by Equals is ignored, so each one appears once and keeps
            // its first position.
            if (!handlerChain.Contains(handler))
            {
                handlerChain.Add(handler);
            }
        }

        public void RemoveHandlerFromChain(BaseDownloadChain handler)
        {
            if (handlerChain.Contains(handler))
            {
                handlerChain.Remove(handler);
            }
        }
    }
}
