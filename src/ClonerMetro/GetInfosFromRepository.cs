/*
 * Base class giving each derived instance its own downloader from the factory.
 */
namespace ClonerMetro.Common
{
    public abstract class GetInfosFromRepository
    {
        protected Downloader.IClonerDownloader downloader = new Downloader.DownloadFactory().CreateDownloader();
        protected GetInfosFromRepository()
        {
        }
    }
}
