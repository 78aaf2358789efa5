/*
 * Downloads a printer's widget-list data file over HTTP into a temp folder named after its MAC
 * address. It returns a copy of the PRINT_SETTING that carries the parsed PrinterInfo and the
 * file's write time, so the caller must use the returned value.
 */
namespace ClonerMetro.PrinterManagement
{
    using System;
    using System.IO;
    using ClonerMetro.Common;
    using ClonerMetro.Common.Downloader;
    using ClonerMetro.Common.JSon;

    /// <summary>
    /// Get the widget information of the printer from its data file
    /// </summary>
    public class GetPrinterInfoFromDataFile
    {
        public PRINT_SETTING GetPrinterInfo(PRINT_SETTING printer)
        {
            string address = string.IsNullOrEmpty(printer.ipv4Address) ? GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true) : printer.ipv4Address;
            string url = "http://" + address + Utilities.PreparePortStringForUrl(printer.port) + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
            string folderPath = Path.Combine(AppSetting.gsTempAppDataFolder, printer.macAddress);
            string filePath = Path.Combine(folderPath, AppSetting.PRINTER_INFO_WIDGET_LIST);
            // Removing the old copy first means a file found after the download cannot be a
            // leftover, so timeUpdate is refreshed only by this read.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            printer.currentPrinterInfo = new GetObjectFromRepository<PrinterInfo>(url, folderPath, AppSetting.PRINTER_INFO_WIDGET_LIST, ServerType.Printer, TimeoutType.GetPrinterInfoTimeout).JsonObject;
            if (File.Exists(filePath))
            {
                printer.timeUpdate = File.GetLastWriteTime(filePath).Ticks / TimeSpan.TicksPerMillisecond;
            }
            return printer;
        }
    }
}
