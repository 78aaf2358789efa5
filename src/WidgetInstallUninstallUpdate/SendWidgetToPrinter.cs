/*
 * Chain handler that sends a printer's prepared command file over port 9100 to its IPv4 address,
 * or to its IPv6 address when IPv4 is empty. On success it hands the printer to the successor,
 * whose result becomes the result.
 */
namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    using System.Diagnostics;
    using System.IO;
    using ClonerMetro.Common;

    public class SendWidgetToPrinter : InstallUninstallUpdateWidgetHandler
    {
        private PRINT_SETTING printer;

        public PRINT_SETTING Printer
        {
            get
            {
                // Uses the same lock as ProcessRequest, so a reader waits until a running send and
                // its successor have finished.
                lock (this)
                {
                    return this.printer;
                }
            }
        }

        public override bool ProcessRequest(PRINT_SETTING printerSetting)
        {
            lock (this)
            {
                this.printer = printerSetting;
                bool result = false;
                // A missing command file fails the request without contacting the printer or any
                // successor.
                if (File.Exists(this.printer.operationCommandFilePath))
                {
                    string address = string.IsNullOrEmpty(this.printer.ipv4Address) ? GetIPTypeUrl.GetIpTypeUrl(this.printer.ipv6Address, true) : this.printer.ipv4Address;
                    result = NativeMethods.Printer_SendData_ViaPort9100(address, this.printer.operationCommandFilePath) != 0;
                    Trace.WriteLine(string.Format("Send command file to {0}: {1}", address, result));
                }

                if (result && this.successor != null)
                {
                    result = this.successor.ProcessRequest(this.printer);
                }
                return result;
            }
        }
    }
}
