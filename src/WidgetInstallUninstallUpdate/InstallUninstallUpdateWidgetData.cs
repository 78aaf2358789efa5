namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    using System;
    using System.Collections.Generic;

    public static class InstallUninstallUpdateWidgetData
    {
        // Printers (index in the printer list) waiting for the result of install/uninstall/update, with the printer before and the time sent
        public static Dictionary<int, KeyValuePair<PRINT_SETTING, DateTime>> dicUpdatingPrinter = new Dictionary<int, KeyValuePair<PRINT_SETTING, DateTime>>();
    }
}
