/*
 * Lazily created singleton that holds the widget catalogue. When the server answers, its
 * constructor downloads the catalogue into the catalogue folder; otherwise it reads the copy
 * already in that folder. A failure goes to the exception helper and the instance is still kept,
 * so the load is not retried.
 */
using System;
using System.IO;
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException;

namespace ClonerMetro.WidgetManagement
{
    /// <summary>
    /// Widget catalogue of the repository server, or its cached copy when the server does not answer
    /// </summary>
    public class WidgetManager
    {
        private static WidgetManager instance;
        private static readonly object instanceLock = new object();

        public WidgetInfos ServerWidgetInfos { get; private set; }

        public static WidgetManager Instance
        {
            get
            {
                // The lock makes concurrent first callers share one instance, and the first of
                // them pays for the network or disk read.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new WidgetManager();
                    }
                    return instance;
                }
            }
        }

        private WidgetManager()
        {
            ServerWidgetInfos = new WidgetInfos();
            string url = AppSetting.gAppSetting.urlWidgetCatalog;
            try
            {
                if (new CheckServerConnectionEnable().IsServerConnectionEnable(url))
                {
                    ServerWidgetInfos.WidgetCatalog = new GetObjectFromRepository<Common.JSon.WidgetCatalog>(url, AppSetting.gsWidgetCatalogFolder, AppSetting.widgetCatalogName, ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout).JsonObject;
                }
                else
                {
                    ServerWidgetInfos.WidgetCatalog = new GetObjectFromRepository<Common.JSon.WidgetCatalog>(AppSetting.gsWidgetCatalogFolder, AppSetting.widgetCatalogName).JsonObject;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the check, the download or the file read end here, so Instance
                // never throws because a load failed.
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }
    }
}
