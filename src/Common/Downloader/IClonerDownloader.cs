namespace ClonerMetro.Common.Downloader
{
    public enum ServerType
    {
        NotDefined,
        Repository,
        Printer,
    }

    public enum TimeoutType
    {
        WidgetRepositoryAccessTimeout,
        BackupTimeout,
        GetPrinterInfoTimeout,
    }

    /// <summary>
    /// NotDefine is returned by a chain with no steps. A stopped step usually turns into False.
    /// </summary>
    public enum DownloadResult
    {
        NotDefine,
        False,
        Successfully,
        FileNeedToBeDownload,
        FileNotNeedToBeDownload,
        NormalConnection,
        Disconnected,
        FileNotExist,
        AccessError,
        UnAuthorized,
        Forbidden,
        ProxyAuthenticationRequired,
        ClientError,
        ServerError,
    }

    public interface IClonerDownloader
    {
        /// <summary>
        /// The defaults target a widget repository with the repository access timeout.
        /// </summary>
        DownloadResult DownloadFile(string url, string folderPath, string fileName, string username = null, string password = null, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout);
    }
}
