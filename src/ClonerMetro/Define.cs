/*
 * Shared definitions: application error codes, the outcome of adding a printer, and value-type
 * records for application settings, localized strings and one printer's state. PRINT_SETTING is a
 * struct, so the printer handlers receive copies. GetPrinterInfoFromDataFile therefore returns its
 * changed copy, and SendWidgetToPrinter passes its own copy on to the next handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.JSon;

namespace ClonerMetro
{
    /// <summary>
    /// Codes start at zero with APP_NO_ERROR, so a default-valued APP_ERROR means no error.
    /// </summary>
    public enum APP_ERROR
    {
        APP_NO_ERROR,
        APP_ERR_CAN_NOT_LOAD_SETTING,
        APP_ERR_ALREADY_START,
        APP_ERR_CAN_NOT_LOAD_DLL,
        APP_ERR_CAN_NOT_CONNECT_SERVER,
        APP_ERR_CAN_NOT_LOAD_WIDGET,
        APP_WRN_CONFIRM_END,
        APP_ERR_NO_PRINTER,
        APP_ERR_PRINTER_MAX,
        APP_MSG_PRINTER_ADDRESS_NG,
        APP_MSG_PRINTER_DISCONNECT,
        APP_MSG_PRINTER_NOT_SUPPORT,
        APP_MSG_PRINTER_ALREADY_ADD,
        APP_MSG_PRINTER_LIST_PRN_DISCONNECT,
        APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER,
        APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER,
        APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE,
        APP_MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE,
        APP_PRINTER_LIST_PRN_NOT_INFO_WIDGET,
        APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK,
        APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER,
        APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET,
        APP_MSG_PRINTER_DELETE_CONFIRM,
        APP_ERR_UPDATER_ALREADY_START,
        APP_ERR_WRITE_SETTING,
        APP_ERR_FAIL_GET_FIRMWARE,
        APP_BKP_BACKUP_CANNOT_GET_DATA,
        APP_ERR_OTHER,
    }

    /// <summary>
    /// NEW_PRINTER is the zero value, so a PRINT_SETTING made with new PRINT_SETTING() reports
    /// NEW_PRINTER until status is set.
    /// </summary>
    public enum AddStatus
    {
        NEW_PRINTER,
        ALREADY_ADDED,
        ALREADY_ADDED_PORT_DIFFERENCE,
        ADD_ERROR,
    }

    /// <summary>
    /// Assigning this struct copies every field, but printerSysOIDList is a reference, so all
    /// copies share one collection.
    /// </summary>
    public struct APP_SETTING
    {
        public string printerName;
        public Collection<string> printerSysOIDList;
        public int accessURLTimeout;
        public int accessBkupFileTimeout;
        public int accessPrinterWgInfoTimeout;
        public int installWidgetTimeout;
        public string urlWidgetCatalog;
        public short bMaxNum_SupportPrinter;
        public short bMaxNum_ShowSearchPrinter;
        public short bMaxNum_SupportWidget;
        public short bMaxNum_BackupPrinter;
        public string mibCommunity;
        public string clonerCurrentVersion;
        public string urlUpdateXmlFile;
        public string defaultUserAgent;
        public string defaultLang;
        public string timeWaitRestore;
        public string timeWaitActionWidget;
        public string timeWaitUpdateFirmware;
        public string maxSizeFileLog;
    }

    public struct LOCALIZE_ITEM
    {
        public string name;
        public string localize;
    }

    public struct LOCALIZE_LANG
    {
        public int langID;
        public Collection<LOCALIZE_ITEM> itemsList;
    }

    public struct PRINT_SETTING
    {
        public string macAddress;
        public string sysOID;
        public string sysDescr;
        public string sysName;
        public string sysLocation;
        public string hrDeviceDescr;
        public string sysUptime;
        public string ipv4Address;
        public string ipv6Address;
        public string port;
        public string cert_id;
        public string cert_pass;
        public bool cert_bSavePass;
        public AddStatus status;
        public PrinterInfo currentPrinterInfo;
        public Dictionary<WidgetAppInfo, E_WOPS_CMD> listCommand;
        public string operationCommandFilePath;
        public bool isUpdating;
        /// <summary>
        /// Set by GetPrinterInfoFromDataFile to the data file's last write time, as its Ticks
        /// divided by TicksPerMillisecond; it stays unchanged when that file is missing.
        /// </summary>
        public long timeUpdate;

        /// <summary>
        /// Returning this from a struct yields a field-by-field copy: flags and strings are
        /// independent afterwards, while currentPrinterInfo and listCommand still point to the same
        /// objects as the original.
        /// </summary>
        public PRINT_SETTING Clone()
        {
            return this;
        }
    }
}
