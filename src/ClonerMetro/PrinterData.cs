using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ClonerMetro.HandleException;

namespace ClonerMetro
{
    // Registered printers, kept encoded in the app data folder
    public static class PrinterData
    {
        /// <summary>
        /// The encoded list lives in this file. The plain INI copy named below exists only while
        /// loading or saving, and is deleted afterwards.
        /// </summary>
        private const string _PRINTER_FILE = "PrinterList.dat";
        private const string _PRINTER_TEMP_FILE = "PrinterListTmp.ini";
        private const string iniSectionList = "PrinterList";
        private const string iniKeyCount = "Count";

        public static List<PRINT_SETTING> gPrinterList = new List<PRINT_SETTING>();
        public static string gPrinterSettingFile;
        private static string gPrinterSettingFileEncode;

        /// <summary>
        /// Rebuilds gPrinterList from the encoded file. If there is no file, the list stays empty.
        /// Every loaded entry is marked ALREADY_ADDED.
        /// </summary>
        public static void InitSetting()
        {
            lock (gPrinterList)
            {
                gPrinterSettingFileEncode = Path.Combine(AppSetting.gsAppDataFolder, _PRINTER_FILE);
                gPrinterSettingFile = Path.Combine(AppSetting.gsAppDataFolder, _PRINTER_TEMP_FILE);
                gPrinterList.Clear();
                if (!File.Exists(gPrinterSettingFileEncode))
                {
                    return;
                }
                // Turns the encoded file into the plain INI file that the reads below use. Save
                // makes the same call with the paths swapped to produce the encoded file.
                NativeMethods.DecodeXMLFile(gPrinterSettingFileEncode, gPrinterSettingFile);

                int count;
                // A missing or non-numeric Count leaves count at 0, so no printers are loaded.
                int.TryParse(IniSetting.GetSetting(iniSectionList, iniKeyCount, gPrinterSettingFile), out count);
                for (int i = 0; i < count; i++)
                {
                    // Section names match the ones Save writes. For example, Count=2 reads
                    // Printer0 and Printer1.
                    string section = "Printer" + i;
                    PRINT_SETTING item = new PRINT_SETTING();
                    item.macAddress = IniSetting.GetSetting(section, "macAddress", gPrinterSettingFile);
                    item.sysOID = IniSetting.GetSetting(section, "sysOID", gPrinterSettingFile);
                    item.sysDescr = IniSetting.GetSetting(section, "sysDescr", gPrinterSettingFile);
                    item.sysName = IniSetting.GetSetting(section, "sysName", gPrinterSettingFile);
                    item.sysLocation = IniSetting.GetSetting(section, "sysLocation", gPrinterSettingFile);
                    item.hrDeviceDescr = IniSetting.GetSetting(section, "hrDeviceDescr", gPrinterSettingFile);
                    item.ipv4Address = IniSetting.GetSetting(section, "ipv4Address", gPrinterSettingFile);
                    item.ipv6Address = IniSetting.GetSetting(section, "ipv6Address", gPrinterSettingFile);
                    item.port = IniSetting.GetSetting(section, "port", gPrinterSettingFile);
                    item.cert_id = IniSetting.GetSetting(section, "cert_id", gPrinterSettingFile);
                    item.cert_pass = IniSetting.GetSetting(section, "cert_pass", gPrinterSettingFile);
                    // Only the exact string "1" counts as true. Save writes 1 or 0.
                    item.cert_bSavePass = IniSetting.GetSetting(section, "cert_bSavePass", gPrinterSettingFile) == "1";
                    item.status = AddStatus.ALREADY_ADDED;
                    gPrinterList.Add(item);
                }
                File.Delete(gPrinterSettingFile);
            }
        }

        /// <summary>
        /// Returns false without changing anything when the index is out of range. Otherwise
        /// returns the result of Save.
        /// </summary>
        public static bool Replace(PRINT_SETTING item, int index)
        {
            lock (gPrinterList)
            {
                if (index < 0 || index >= gPrinterList.Count)
                {
                    return false;
                }
                gPrinterList[index] = item;
                return Save();
            }
        }

        /// <summary>
        /// An out-of-range index is ignored, and the result of Save is not passed back.
        /// </summary>
        public static void RemoveItem(int index)
        {
            lock (gPrinterList)
            {
                if (index >= 0 && index < gPrinterList.Count)
                {
                    gPrinterList.RemoveAt(index);
                    Save();
                }
            }
        }

        public static void AppendItem(PRINT_SETTING item)
        {
            lock (gPrinterList)
            {
                gPrinterList.Add(item);
                Save();
            }
        }

        /// <summary>
        /// Callers hold the lock on gPrinterList, so the list cannot change while it is written.
        /// The whole list is rewritten and sections are renumbered from 0, so entries after a
        /// removed one shift down by one index. On any exception the error is reported and false is
        /// returned, while the in-memory list keeps the change.
        /// </summary>
        private static bool Save()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("[{0}]\r\n{1}={2}\r\n", iniSectionList, iniKeyCount, gPrinterList.Count);
                for (int i = 0; i < gPrinterList.Count; i++)
                {
                    PRINT_SETTING item = gPrinterList[i];
                    sb.AppendFormat("[Printer{0}]\r\n", i);
                    sb.AppendFormat("macAddress={0}\r\nsysOID={1}\r\nsysDescr={2}\r\nsysName={3}\r\n", item.macAddress, item.sysOID, item.sysDescr, item.sysName);
                    sb.AppendFormat("sysLocation={0}\r\nhrDeviceDescr={1}\r\nipv4Address={2}\r\nipv6Address={3}\r\n", item.sysLocation, item.hrDeviceDescr, item.ipv4Address, item.ipv6Address);
                    sb.AppendFormat("port={0}\r\ncert_id={1}\r\ncert_pass={2}\r\ncert_bSavePass={3}\r\n", item.port, item.cert_id, item.cert_pass, item.cert_bSavePass ? 1 : 0);
                }
                // The plain file must exist before the call below reads it to write the encoded
                // file. Only then is the plain copy removed.
                File.WriteAllText(gPrinterSettingFile, sb.ToString());
                NativeMethods.DecodeXMLFile(gPrinterSettingFile, gPrinterSettingFileEncode);
                File.Delete(gPrinterSettingFile);
                return true;
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
                return false;
            }
        }
    }
}
