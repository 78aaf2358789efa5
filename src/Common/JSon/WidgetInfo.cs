/*
 * Abstract base that gives each subclass a downloader, created by DownloadFactory when the
 * instance is constructed.
 */
namespace ClonerMetro.Common.JSon
{
    public abstract class WidgetInfo
    {
        protected ClonerMetro.Common.Downloader.IClonerDownloader downloader = new ClonerMetro.Common.Downloader.DownloadFactory().CreateDownloader();
        
    }
}
