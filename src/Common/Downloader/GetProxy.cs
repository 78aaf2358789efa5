/*
 * Obtains the system proxy with the given credentials attached and exposes it through ResultProxy.
 * The proxy is built once in the constructor and never rebuilt.
 */
using System.ComponentModel;
using System.Net;

namespace ClonerMetro.Common.Downloader
{
    [DesignerCategory("Code")]
    public class GetProxy
    {
        #region Properties
        private IWebProxy resultProxy;
        public IWebProxy ResultProxy
        {
            get
            {
                lock (this)
                {
                    return this.resultProxy;
                }
            }
        }
        #endregion

        #region Constructor
        public GetProxy(string userName, string password)
        {
            lock (this)
            {
                // If both the user name and the password are empty, no proxy is created and
                // ResultProxy returns null, so callers must handle null.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                {
                    ICredentials credential = new NetworkCredential(userName, password);
                    this.resultProxy = ProcessGetProxy(credential);
                }
            }
        }

        /// <summary>
        /// This constructor always builds a proxy, even when credential is null.
        /// </summary>
        public GetProxy(ICredentials credential)
        {
            lock (this)
            {
                this.resultProxy = ProcessGetProxy(credential);
            }
        }
        #endregion

        #region Method
        private IWebProxy ProcessGetProxy(ICredentials credential)
        {
            lock (this)
            {
                // GetSystemWebProxy returns the system's configured proxy. Its Credentials are
                // then replaced with the given value, null included.
                IWebProxy result = WebRequest.GetSystemWebProxy();
                result.Credentials = credential;

                return result;
            }
        }
        #endregion
    }
}
