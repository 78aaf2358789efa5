using System;
using System.Collections.Generic;
using System.Linq;
using ClonerMetro.HandleException.Exceptions;
using System.Reflection;
using System.Diagnostics;
using ClonerMetro.Common.Extension;
using System.Windows.Forms;
using System.IO;

namespace ClonerMetro.Common.Downloader
{
    class WebClientDownloader : IClonerDownloader
    {
        private string url;
        private string folderPath;
        private string fileName;
        private string username;
        private string password;
        private ServerType serverType;
        private TimeoutType timeoutType;
        /// <summary>
        /// Handlers capture folder, file, server type and timeout when they are built, which is why
        /// a change to any of these clears the list.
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
                // Runs before the fields are overwritten below, so it compares against the
                // previous call's values.
                if ((folderPath != this.folderPath) || (fileName != this.fileName) || (serverType != this.serverType) || (timeoutType != this.timeoutType))
                    handlerChain.Clear();
                // Saved credentials replace only an empty username and password pair, and only for
                // a well-formed URL.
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
                // Only the first step takes the server type; only the second and third take the
                // folder and file name.
                BaseDownloadChain internalCheckSeverConnectionEnable = new InternalCheckSeverConnectionEnable() { ServerType = serverType , TimeoutType = timeoutType};
                BaseDownloadChain internalCheckFileNeedToBeDownload = new InternalCheckFileNeedToBeDownload(folderPath, fileName) { TimeoutType = timeoutType };
                BaseDownloadChain internalDownload = new InternalDownload(folderPath, fileName) { TimeoutType = timeoutType };
                handlerChain.Add(internalCheckSeverConnectionEnable);
                handlerChain.Add(internalCheckFileNeedToBeDownload);
                handlerChain.Add(internalDownload);
            }
        }
        private DownloadResult ProcessRequest()
        {
            DownloadResult currentStepStatus = DownloadResult.NotDefine;
            try
            {
                bool result;
                string outUrl = string.Empty, outUserName = string.Empty, outPassword = string.Empty;
                foreach (BaseDownloadChain handler in handlerChain)
                {
                    // Values handed back by one step become the input of the next, so a URL
                    // changed by an earlier check is the one the download step uses.
                    result = handler.ProcessRequest(url, username, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);
                    if (result)
                    {
                        url = outUrl;
                        username = outUserName;
                        password = outPassword;
                    }
                    else
                    {
                        // FileNotNeedToBeDownload is kept so an up-to-date file is not reported as
                        // a failure; any other refusal becomes False, and later steps do not run.
                        if (currentStepStatus != DownloadResult.FileNotNeedToBeDownload)
                            currentStepStatus = DownloadResult.False;
                        break;   
                    }
                }
            }
            catch (Exception)
            {
                // An exception from any step is logged below and returned as False.
                currentStepStatus = DownloadResult.False;
            }

            Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + "->DOWNLOAD RESULT : " + currentStepStatus.ToString());
            return currentStepStatus;
        }
    }
}
