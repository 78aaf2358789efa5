/*
 * Hands out the downloaders: the change-checking one for ordinary use and the backup one, a new
 * instance on each call.
 */
namespace ClonerMetro.Common.Downloader
{
    class DownloadFactory
    {
        public IClonerDownloader CreateDownloader()
        {
            return new ChangeSpecWebClientDownloader();
        }

        public IClonerDownloader CreateBackupDownloader()
        {
            return new BackupWebClientDownloader();
        }
    }
}
