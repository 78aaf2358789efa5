/*
 * Queries one printer over SNMP through a native call and returns a new PRINT_SETTING holding the
 * reply plus the caller's connection and certificate fields. The index overload looks the printer
 * up in PrinterData.gPrinterList and passes it to the record overload. The IPv4 address is used
 * when it is non-empty; otherwise the IPv6 address is formatted for URL use, and that same string
 * is stored back in whichever address field was chosen.
 */
namespace ClonerMetro.PrinterManagement
{
    using System.Text;

    public static class GetInfoFromPrinter
    {
        /// <summary>
        /// Holds only the most recent result; each call replaces it with a new record before
        /// filling it.
        /// </summary>
        private static PRINT_SETTING PrinterInfo_Data;

        public static PRINT_SETTING GetPrinterInfo(int index)
        {
            return GetPrinterInfo(PrinterData.gPrinterList[index]);
        }

        public static PRINT_SETTING GetPrinterInfo(PRINT_SETTING printer)
        {
            /* Get printer information by the SNMP command */

            var macAddress = new StringBuilder(3100);
            // Each native output buffer is given a capacity of 3100 characters, and the native
            // call writes into the buffers in place.
            var sysOID = new StringBuilder(3100);
            var sysDescr = new StringBuilder(3100);
            var sysName = new StringBuilder(3100);
            var sysLocation = new StringBuilder(3100);
            var hrDeviceDescr = new StringBuilder(3100);
            var sysUptime = new StringBuilder(3100);
            string address;
            if (printer.ipv4Address.Length > 0)
            {
                address = printer.ipv4Address;
            }
            else
            {
                address = Common.GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);
            }

            // The SNMP community string comes from the application settings, not from the printer
            // record.
            NativeMethods.Printer_GetInfo_From_Address(address, AppSetting.gAppSetting.mibCommunity, macAddress, sysOID, sysDescr, sysName, sysLocation, hrDeviceDescr, sysUptime);

            // Set values
            PrinterInfo_Data = new PRINT_SETTING();
            PrinterInfo_Data.macAddress = macAddress.ToString();
            PrinterInfo_Data.sysOID = sysOID.ToString();
            // Every reply field except the MAC address and sysOID is trimmed of surrounding
            // whitespace.
            PrinterInfo_Data.sysDescr = sysDescr.ToString().Trim();
            PrinterInfo_Data.sysName = sysName.ToString().Trim();
            PrinterInfo_Data.sysLocation = sysLocation.ToString().Trim();
            PrinterInfo_Data.hrDeviceDescr = hrDeviceDescr.ToString().Trim();
            PrinterInfo_Data.sysUptime = sysUptime.ToString().Trim();
            if (printer.ipv4Address.Length > 0)
            {
                PrinterInfo_Data.ipv4Address = address;
            }
            else
            {
                PrinterInfo_Data.ipv6Address = address;
            }

            // Port and certificate settings are not part of the SNMP reply, so they are copied
            // from the input record.
            PrinterInfo_Data.port = printer.port;
            PrinterInfo_Data.cert_id = printer.cert_id;
            PrinterInfo_Data.cert_pass = printer.cert_pass;
            PrinterInfo_Data.cert_bSavePass = printer.cert_bSavePass;

            return PrinterInfo_Data;
        }
    }
}
