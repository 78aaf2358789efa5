using System;
using ClonerMetro.HandleException;

namespace ClonerMetro.Common
{
    public static class SaveIdPasscode
    {
        /// <summary>
        /// Keep the ID and passcode given for a printer's URL in its registration, the passcode only when it is to be remembered
        /// </summary>
        public static void SaveInfoIdPasscode(string url, string id, string passcode, bool isSave)
        {
            try
            {
                // An invalid URL throws here and is passed to the exception handler. Every printer
                // whose IPv4 address, or IPv6 address in URL form, equals the host is updated.
                string host = new Uri(url).Host;
                for (int i = 0; i < PrinterData.gPrinterList.Count; i++)
                {
                    PRINT_SETTING printer = PrinterData.gPrinterList[i];
                    if (host == printer.ipv4Address || (!string.IsNullOrEmpty(printer.ipv6Address) && host == GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true)))
                    {
                        printer.cert_id = id;
                        // The passcode is stored empty when it is not to be remembered.
                        printer.cert_pass = isSave ? passcode : string.Empty;
                        printer.cert_bSavePass = isSave;
                        PrinterData.Replace(printer, i);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }
    }
}
