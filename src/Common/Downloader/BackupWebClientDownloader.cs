/*
 * Downloads one file over HTTP(S) into a local folder through a handler chain whose only step is
 * InternalDownload. DownloadFile checks and normalizes its input and fills in credentials saved in
 * ServersConnected when none are given. It then stores everything in fields, rebuilds the chain
 * only when the target path, file name or timeout changed, and runs the chain through
 * ProcessRequest. All of this happens under a lock on the instance, so calls on one object run one
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClonerMetro.Common.Extension;
using ClonerMetro.HandleException.Exceptions;

namespace ClonerMetro.Common.Downloader
{
    class BackupWebClientDownloader : IClonerDownloader
    {
        private string url;
        private string folderPath;
        private string fileName;
        private string username;
        private string password;
        private ServerType serverType;
        private TimeoutType timeoutType;
        /// <summary>
        /// Reused across calls and emptied when the target path, file name or timeout type differs
        /// from the previous call, because each handler captures these values when it is built.
        /// </summary>
        private List<BaseDownloadChain> handlerChain = new List<BaseDownloadChain>();
        public DownloadResult DownloadFile(string url, string folderPath, string fileName, string username = null, string password = null, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(url))
                    throw new InvalidURLException("Input URL is null or empty");
                if (!url.Contains("http://") && !url.Contains("https://"))
                    url = "http://" + url;

                if (string.IsNullOrEmpty(folderPath))
                    throw new FileNotExistInLocalException("Folder path is null or empty");
                if (string.IsNullOrEmpty(fileName))
                    throw new FileNotExistInLocalException("File name is null or empty");
                // The server type is not part of this comparison, because InternalDownload does
                // not take it.
                if ((folderPath != this.folderPath) || (fileName != this.fileName) || (timeoutType != this.timeoutType))
                    handlerChain.Clear();
                // Saved credentials are looked up only when both username and password are empty
                // and the URL is well formed; a null lookup result leaves them empty.
                if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
                {
                    if (Utilities.IsWellFormedUriString(url))
                    {
                        ServerConnectionInfo serverConnectionInfo = ServersConnected.GetServerConnectionInfo(url, username, password);
                        if (serverConnectionInfo != null)
                        {
                            username = serverConnectionInfo.UserName;
                            password = serverConnectionInfo.Password;
                        }
                    }
                }
                this.username = username;
                this.password = password;
                this.url = url;
                this.folderPath = folderPath;
                this.fileName = fileName;
                this.serverType = serverType;
                this.timeoutType = timeoutType;
                BuildProcessChainManager();
                return ProcessRequest();
            }
        }
        private void BuildProcessChainManager()
        {
            if (handlerChain.Count <= 0)
            {
                BaseDownloadChain internalDownload = new InternalDownload(folderPath, fileName) { TimeoutType = timeoutType };
                handlerChain.Add(internalDownload);
            }
        }
        private DownloadResult ProcessRequest()
        {
            DownloadResult currentStepStatus = DownloadResult.NotDefine;
            try
            {
                //process request here
                bool result;
                string outUrl = string.Empty, outUserName = string.Empty, outPassword = string.Empty;
                foreach (BaseDownloadChain handler in handlerChain)
                {
                    // A handler may hand back a changed URL or credentials; these replace the
                    // fields, so a later step would start from them.
                    result = handler.ProcessRequest(url, username, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);
                    if (result)
                    {
                        url = outUrl;
                        username = outUserName;
                        password = outPassword;
                    }
                    else
                    {
                        // Every failed step is reported as False here, so the step's own status is
                        // dropped.
                        currentStepStatus = DownloadResult.False;
                        break;
                    }
                }
                // With the single-step chain this is the status InternalDownload reported,
                // Successfully after a completed download.
                return currentStepStatus;
            }
            catch (Exception)
            {
                // Any exception from a handler, including those rethrown after logging, becomes
                // DownloadResult.False instead of reaching the caller.
                return DownloadResult.False;
            }
        }
    }
}
