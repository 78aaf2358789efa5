using System.Runtime.InteropServices;
using System.Text;

namespace ClonerMetro
{
    /// <summary>
    /// These strings and StringBuilders use the default ANSI marshaling. Callers must give each
    /// StringBuilder enough capacity for the native code to write into.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// If this library is missing, the first call throws DllNotFoundException. That first call
        /// is DllInit in the MainForm constructor.
        /// </summary>
        private const string PrinterLib = "PrinterLib";

        [DllImport(PrinterLib)]
        public static extern void DllInit();

        [DllImport(PrinterLib)]
        public static extern void DecodeXMLFile(string srcPath, string dstPath);

        [DllImport(PrinterLib)]
        public static extern int Printer_GetInfo_From_Address(string address, string community, StringBuilder mac, StringBuilder sysOid, StringBuilder sysDescr, StringBuilder sysName, StringBuilder sysLocation, StringBuilder hrDeviceDescr, StringBuilder sysUptime);

        [DllImport(PrinterLib)]
        public static extern int Printer_SendData_ViaPort9100(string address, string filePath);

        [DllImport(PrinterLib)]
        public static extern int PrinterSearch_Is_Running();

        [DllImport(PrinterLib)]
        public static extern void PrinterSearch_REQ_Start(string sysOIDList);

        [DllImport(PrinterLib)]
        public static extern int PrinterSearch_Result_GetNum();

        [DllImport(PrinterLib)]
        public static extern int PrinterSearch_Result_GetInfo(int index, StringBuilder mac, StringBuilder sysOid, StringBuilder sysDescr, StringBuilder sysName, StringBuilder sysLocation, StringBuilder hrDeviceDescr, StringBuilder ipv4, StringBuilder ipv6);

        /// <summary>
        /// The size is a count of characters and must not exceed retVal's capacity. The return
        /// value is the number of characters copied.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// This returns false when the write fails.
        /// </summary>
        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(string section, string key, string value, string filePath);
    }
}
