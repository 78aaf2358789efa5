/*
 * Chain handler that keeps the printer as it was, then reads it again with GetInfoFromPrinter and
 * its widget data file, and succeeds only when widget info came back. It passes nothing on to a
 * successor, and the lock keeps each before/after pair from a single call.
 */
namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    using ClonerMetro.PrinterManagement;

    /// <summary>
    /// Read the printer again after install/uninstall/update of widgets
    /// </summary>
    public class GetPrinterInfoAfterInstallUninstallUpdateWidget : InstallUninstallUpdateWidgetHandler
    {
        public PRINT_SETTING PrinterBeforeInstallUninstallUpdateWidget { get; private set; }

        public PRINT_SETTING PrinterAfterInstallUninstallUpdateWidget { get; private set; }

        public override bool ProcessRequest(PRINT_SETTING printerSetting)
        {
            lock (this)
            {
                this.PrinterBeforeInstallUninstallUpdateWidget = printerSetting;
                PRINT_SETTING printer = GetInfoFromPrinter.GetPrinterInfo(printerSetting);
                this.PrinterAfterInstallUninstallUpdateWidget = new GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
                return this.PrinterAfterInstallUninstallUpdateWidget.currentPrinterInfo != null;
            }
        }
    }
}
