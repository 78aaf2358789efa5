/*
 * Loads the application's ini configuration into static fields that the rest of the program reads.
 * InitSetting must run first. If a debug ini sits beside the executable, it reads that. Otherwise
 * it decodes the shipped ClonerSetting.ini into a timestamped folder under local application data
 * and moves the decoded copy into the app data folder. It then reads the values into AppSetting
 * fields and the shared gAppSetting structure, returning false when a required value is missing or
 * anything throws. Outside debug mode the decoded copy is deleted before it returns, and
 * ProxySetting later reads Proxy.ini on demand from the path InitSetting builds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ClonerMetro
{
    // Setting of App
    public static class AppSetting
    {
        #region Setting file path

        public const string _SETTING_FILE = "ClonerSetting.ini";
        public const string _SETTING_TEMP_FILE = "ClonerSettingTmp.ini";
        public const string _SETTING_FILE_DEBUG = "ClonerSettingDebug.ini";
        public const string _PROXY_SETTING_FILE = "Proxy.ini";

        /// <summary>
        /// Path of the encoded ini shipped beside the executable; InitSetting decodes it into a
        /// separate file rather than reading it directly.
        /// </summary>
        public static String gAppSettingFileEncode = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_FILE);
        /// <summary>
        /// Starts out pointing beside the executable, but InitSetting overwrites it with the file
        /// it actually reads: the debug ini, or the decoded copy in the app data folder. Every
        /// later GetSetting call in InitSetting reads from whatever this holds at that moment.
        /// </summary>
        public static String gAppSettingFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_TEMP_FILE);
        /// <summary>
        /// When a file exists at this path, InitSetting reads it as plain text, skips decoding and
        /// moving, and leaves the file in place afterwards.
        /// </summary>
        public static String gAppSettingFileDebug = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_FILE_DEBUG);
        public static String gAppLocalFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Set by InitSetting to a per-run folder under local application data; both the production
        /// branch and the finally block delete it.
        /// </summary>
        public static string gAppLocalFolderIniTmpPath = string.Empty;
        public static string gAppLocalFileIniTmpPath = string.Empty;
        public const int _MAX_SETTING_SIZE = 512;

        public static string gsTempAppFolderPathToUpdate;
        public static string gsAppVersionUpdateInfoFolderPath;
        public static string AppName;
        public static string gsAppDataFolder;
        public static string gsNewVersionFilesFolderPath;
        public static string gsTempAppDataFolder;
        public static string gsWidgetCatalogFolder;
        public static string gsWidgetsFolder;
        public static string gsDataBkup;
        public static string gsWidgetsFolderEmpty;
        public static string gsFilePathOfLoggerFile;
        public static string gsDefaultUsername;

        // version oupdate json file
        public static string versionUpdateName = "versionUpdate.json";
        public static string gProxySettingFilePath;

        /// <summary>
        /// Folder of the running assembly; the two auto-update folder paths built in InitSetting
        /// are combined from this, not from the app data folder.
        /// </summary>
        public static string gsAppFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        public static string gsTempAppFolderNameToUpdate = "ClonerTempToUpdate";
        public static string gsAppVersionUpdateInfoFolderName = "VersionUpdate";

        // File name on device
        public static string PRINTER_INFO_FILE_PATH = "/data/";
        public static string PRINTER_INFO_PRINTER_SETTING = "data0001.bin";
        public static string PRINTER_INFO_COLOR_TRACK = "data0002.bin";
        public static string PRINTER_INFO_ADDRESS_BOOK = "data0003.bin";
        public static string PRINTER_INFO_WIDGET_APP = "data0004.bin";
        public static string PRINTER_INFO_WIDGET_LIST = "data0005.bin";
        public static string PRINTER_INFO_DATA_BACKUP = "data0006.bin";


        public static int NUM_PANEL_ROW = 4;
        public static int NUM_MNGPANEL_COL = 4;


        public static int DEFAULT_LANG_CODE = 1033;   // "en-US";

        #endregion

        #region Definition of setting 

        // App setting section
        public static String initialSectionCurPrt = "CurrentPrinter";
        public static String initialSectionGeneral = "GENERAL";
        public static String initialSectionLanguage = "LANGUAGE";
        public static String initialSectionLatestVersion = "LatestVersion";


        // App setting keys for Device target
        public static String initialKeyDeviceName = "DeviceName";
        public static String initialKeyOID0 = "sysOID_0";
        public static String initialKeyOID1 = "sysOID_1";
        public static String initialKeyOID2 = "sysOID_2";
        public static String initialKeyOID3 = "sysOID_3";

        public static String initialKeyTimeoutURL = "TimeoutAccessServer";
        public static String initialKeyTimeoutBkup = "TimeoutAccessBkupFile";
        public static String initialKeyTimeoutInfo = "TimeoutAccessPrinterWidgetInfo";
        public static String initialKeyTimeoutInstall = "TimeoutRespondInstallWidget";
        public static String initialKeyAppDataFolder = "AppDataFolder";
        public static String initialKeyAppName = "AppName";
        public static String initialKeyWgCatalogue = "WidgetCatalog";
        public static String initialPrinlistFile = "PrinterListFile";
        public static String initialKeyMaxWidget = "MaxNum_SupportWidget";
        public static String initialKeyMaxPrinter = "MaxNum_SupportPrinter";
        public static String initialKeyMaxSearchPrinter = "MaxNum_ShowSearchPrinter";
        public static String initialKeyMibCommunity = "MibCommunity";

        // App setting keys for Logger

        public static String initialKeyAppLoggerFileName = "LogFileName";
        public static String initialKeyLogFileMaxSizeInMB = "LogFileMaxSizeInMB";
        public static String initialKeyMaxNumBackup = "MaxNum_BackupEachPrinter";

        // App setting keys for delay wait
        public static String initialKeyTimeWaitRestore = "AfterRestoreDelayTimeWait";
        public static String initialKeyTimeWaitUpdateFirmware = "AfterUpdateFWDelayTimeWait";
        public static String initialKeyTimeWaitActionWidget = "AfterInstallUninstallUpdateDelayTimeWait";

        // App setting keys for Proxy
        public static String initialKeyBypassProxyUserAgent = "ByPassProxyUserAgent";
        public static String initialKeyDefaultUsername = "DefaultUsername";

        // App setting keys for Language
        public static String initialKeyLang1 = "1033";
        public static String initialKeyLang2 = "1036";
        public static String initialKeyLang3 = "1040";
        public static String initialKeyLang4 = "1031";
        public static String initialKeyLang5 = "1034";
        public static String initialKeyLang6 = "1030";
        public static String initialKeyLang7 = "1043";
        public static String initialKeyLang8 = "1044";
        public static String initialKeyLang9 = "1053";
        public static String initialKeyLang10 = "1041";

        // App setting keys for Last Version
        public static String initialKeyVersion = "version";

        public static String initialPrinterName = "PrinterName";
        public static String widgetCatalogName = "widgetCatalogue.json";

        // New version files downloaded folder name
        public static string gsNewVersionFilesFolderName = "tempAutoUpdate";

        // APP setting structure
        public static APP_SETTING gAppSetting = new APP_SETTING();


        #endregion

        /// <summary>
        /// Set by InitSetting to record which branch supplied the settings.
        /// </summary>
        public static bool isFileDebug = false;
        /// <summary>
        /// Returns true only when every required value was read; no AppSetting path field should be
        /// used before it succeeds. gsAppDataFolder is set first because the log, temp, widget,
        /// backup, download and proxy paths are all combined from it.
        /// </summary>
        public static bool InitSetting()
        {
            try
            {
                if (File.Exists(gAppSettingFileDebug))
                {
                    gAppSettingFile = gAppSettingFileDebug;
                    // The AppDataFolder value is taken relative to local application data; for
                    // example a value of Data gives the Data folder under that root, and an empty
                    // value gives the root itself, because Path.Combine returns the first part
                    // unchanged.
                    gsAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IniSetting.GetSetting(initialSectionGeneral, initialKeyAppDataFolder, gAppSettingFile));
                    if (!Directory.Exists(gsAppDataFolder))
                    {
                        Directory.CreateDirectory(gsAppDataFolder);
                    }
                    if (String.IsNullOrEmpty(gsAppDataFolder))
                        return false;

                    // The finally block tells debug mode apart by comparing gAppSettingFile with
                    // the debug path, so the debug ini is never deleted.
                    isFileDebug = true;
                }
                else
                {
                    // Create folder withing local to write & decode ini file from Cloner Installer
                    gAppLocalFolderIniTmpPath = Path.Combine(gAppLocalFolder, System.DateTime.Now.ToString("yyyyMMddhhmmss"));
                    Directory.CreateDirectory(gAppLocalFolderIniTmpPath);
                    if (Directory.Exists(gAppLocalFolderIniTmpPath))
                    {
                        // The decoded file is written here; if decoding produces no file, the
                        // existence check below returns false.
                        gAppLocalFileIniTmpPath = Path.Combine(gAppLocalFolderIniTmpPath, _SETTING_TEMP_FILE);

                        // Decode ini file & save it into local ini temp file
                        NativeMethods.DecodeXMLFile(gAppSettingFileEncode, gAppLocalFileIniTmpPath);
                    }

                    // CHECK ini file is exist
                    if (!File.Exists(gAppLocalFileIniTmpPath))
                        return false;

                    // Get AppDataFolder from settting
                    // => set AppDataFolder for gAppSettingFile

                    gsAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IniSetting.GetSetting(initialSectionGeneral, initialKeyAppDataFolder, gAppLocalFileIniTmpPath));
                    if (!Directory.Exists(gsAppDataFolder))
                    {
                        Directory.CreateDirectory(gsAppDataFolder);
                    }
                    if (String.IsNullOrEmpty(gsAppDataFolder))
                        return false;

                    // Move ini temp to gsAppDataFolder
                    gAppSettingFile = Path.Combine(gsAppDataFolder, _SETTING_TEMP_FILE);
                    // File.Move throws if a file already exists at the destination; the catch then
                    // returns false and the finally block deletes that file, so a later call can
                    // move into place again.
                    File.Move(gAppLocalFileIniTmpPath, gAppSettingFile);

                    // Dispose local ini temp folder
                    Directory.Delete(gAppLocalFolderIniTmpPath, true);

                    // Config file for production
                    isFileDebug = false;
                }

                // Continue get ini setting
                if (!File.Exists(gAppSettingFile))
                    return false;

                // Target Printer name
                gAppSetting.printerName = IniSetting.GetSetting(initialSectionCurPrt, initialKeyDeviceName, gAppSettingFile);
                // An empty DeviceName fails initialisation; the same name is later inserted into
                // the auto-update dialog messages.
                if (gAppSetting.printerName.Length == 0)
                    return false;

                // Cloner Printer SysOID
                gAppSetting.printerSysOIDList = new System.Collections.ObjectModel.Collection<string>();

                string s;
                int i = 0;
                // Reads sysOID_0, sysOID_1 and so on until the first empty value. For example,
                // with sysOID_0, sysOID_1 and sysOID_3 set but sysOID_2 missing, the list holds
                // two entries and sysOID_3 is never read.
                while (true)
                {
                    string key = "sysOID_" + i; ;
                    s = IniSetting.GetSetting(initialSectionCurPrt, key, gAppSettingFile);
                    if (s.Length == 0)
                        break;
                    gAppSetting.printerSysOIDList.Add(s.Trim());
                    i++;
                }
                // At least one OID is required.
                if (gAppSetting.printerSysOIDList.Count() == 0)
                    return false;

                // AppName
                AppName = IniSetting.GetSetting(initialSectionGeneral, initialKeyAppName, gAppSettingFile);
                if (String.IsNullOrEmpty(AppName))
                    return false;

                // Log file
                gsFilePathOfLoggerFile = Path.Combine(gsAppDataFolder, IniSetting.GetSetting(initialSectionGeneral, initialKeyAppLoggerFileName, gAppSettingFile));
                if (String.IsNullOrEmpty(gsFilePathOfLoggerFile))
                    return false;

                //New Version Files download folder path
                gsNewVersionFilesFolderPath = Path.Combine(gsAppDataFolder, gsNewVersionFilesFolderName);
                if (String.IsNullOrEmpty(gsNewVersionFilesFolderPath))
                {
                    return false;
                }

                // Proxy setting file
                gProxySettingFilePath = Path.Combine(gsAppDataFolder, _PROXY_SETTING_FILE);
                if (String.IsNullOrEmpty(gProxySettingFilePath))
                {
                    return false;
                }

                //Auto udpate
                gsTempAppFolderPathToUpdate = Path.Combine(gsAppFolder, gsTempAppFolderNameToUpdate);
                if (String.IsNullOrEmpty(gsTempAppFolderPathToUpdate))
                {
                    return false;
                }
                gsAppVersionUpdateInfoFolderPath = Path.Combine(gsAppFolder, gsAppVersionUpdateInfoFolderName);
                if (String.IsNullOrEmpty(gsAppVersionUpdateInfoFolderPath))
                {
                    return false;
                }

                // Temp folder
                gsTempAppDataFolder = Path.Combine(gsAppDataFolder, "Temp");
                if (String.IsNullOrEmpty(gsTempAppDataFolder))
                    return false;

                // Widget catalog
                gsWidgetCatalogFolder = Path.Combine(gsAppDataFolder, "WidgetCatalog");
                if (String.IsNullOrEmpty(gsWidgetCatalogFolder))
                    return false;

                // Widget folder
                gsWidgetsFolder = Path.Combine(gsAppDataFolder, "Widgets");
                if (String.IsNullOrEmpty(gsWidgetsFolder))
                    return false;

                // Bkup
                gsDataBkup = Path.Combine(gsAppDataFolder, "Bkup");
                if (String.IsNullOrEmpty(gsDataBkup))
                    return false;


                // Holds the path of an icon file inside the Widgets folder.
                gsWidgetsFolderEmpty = Path.Combine(gsAppDataFolder, @"Widgets\EmptyIcon\EmptyIcon.ico");
                if (String.IsNullOrEmpty(gsWidgetsFolderEmpty))
                    return false;


                // Timeout La khoang thoi gain mac dinh se timeout http request
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutURL, gAppSettingFile);
                // TryParse sets the field to 0 when the value is missing or not a whole number, so
                // an unusable timeout never fails initialisation; the next three timeouts behave
                // the same way.
                Int32.TryParse(s.Trim(), out gAppSetting.accessURLTimeout);

                // Timeout File Backup request
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutBkup, gAppSettingFile);
                Int32.TryParse(s.Trim(), out gAppSetting.accessBkupFileTimeout);

                // Timeout Printer info xml request
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutInfo, gAppSettingFile);
                Int32.TryParse(s.Trim(), out gAppSetting.accessPrinterWgInfoTimeout);

                // Timeout install widget request
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutInstall, gAppSettingFile);
                Int32.TryParse(s.Trim(), out gAppSetting.installWidgetTimeout);

                // Widget catalog
                gAppSetting.urlWidgetCatalog = IniSetting.GetSetting(initialSectionGeneral, initialKeyWgCatalogue, gAppSettingFile);
                if (gAppSetting.urlWidgetCatalog.Length == 0)
                    return false;

                // Max Sp Printer
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxPrinter, gAppSettingFile);
                // Unlike the timeouts, these maximums use Convert.ToInt16, which throws on an
                // empty or non-numeric value or one outside -32768 to 32767; the catch turns that
                // into a false result, so each of them is effectively required.
                gAppSetting.bMaxNum_SupportPrinter = Convert.ToInt16(s.Trim());

                // Max show Search Printer
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxSearchPrinter, gAppSettingFile);
                gAppSetting.bMaxNum_ShowSearchPrinter = Convert.ToInt16(s.Trim());

                // Max Sp Widget
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxWidget, gAppSettingFile);
                gAppSetting.bMaxNum_SupportWidget = Convert.ToInt16(s.Trim());

                // MIB community
                gAppSetting.mibCommunity = IniSetting.GetSetting(initialSectionGeneral, initialKeyMibCommunity, gAppSettingFile);
                // An empty MIB community fails initialisation; the version, update URL, user
                // agent, language, wait times and log size read below are accepted even when
                // empty.
                if (gAppSetting.mibCommunity.Length == 0)
                    return false;

                // latest version
                gAppSetting.clonerCurrentVersion = IniSetting.GetSetting(initialSectionLatestVersion, initialKeyVersion, gAppSettingFile);

                // URL update

                gAppSetting.urlUpdateXmlFile = IniSetting.GetSetting(initialSectionGeneral, initialPrinlistFile, gAppSettingFile);

                // Proxy bypass User Agent
                gAppSetting.defaultUserAgent = IniSetting.GetSetting(initialSectionGeneral, initialKeyBypassProxyUserAgent, gAppSettingFile);


                // Default language

                gAppSetting.defaultLang = IniSetting.GetSetting(initialSectionLanguage, DEFAULT_LANG_CODE.ToString(), gAppSettingFile);


                // The wait times and log size are kept as raw strings; any conversion is left to
                // the code that reads them.
                gAppSetting.timeWaitRestore = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeWaitRestore, gAppSettingFile);

                gAppSetting.timeWaitActionWidget = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeWaitActionWidget, gAppSettingFile);

                gAppSetting.timeWaitUpdateFirmware = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeWaitUpdateFirmware, gAppSettingFile);

                // logger file size in mb

                gAppSetting.maxSizeFileLog = IniSetting.GetSetting(initialSectionGeneral, initialKeyLogFileMaxSizeInMB, gAppSettingFile);

                // number of backup
                s = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxNumBackup, gAppSettingFile);
                // An empty backup count throws here as well and ends initialisation with false.
                gAppSetting.bMaxNum_BackupPrinter = Convert.ToInt16(s);

                // default username
                gsDefaultUsername = IniSetting.GetSetting(initialSectionGeneral, initialKeyDefaultUsername, gAppSettingFile);
            }
            catch (Exception)
            {
                // Every exception, whether from decoding, moving, a directory operation or a
                // number conversion, is reported only as false.
                return false;
            }
            finally
            {
                // Runs on success and failure alike. Outside debug mode this deletes the decoded
                // settings file, so after InitSetting returns only the values held in memory
                // remain.
                if (gAppSettingFile != gAppSettingFileDebug && File.Exists(gAppSettingFile))
                {
                    File.Delete(gAppSettingFile);
                }
                // Removes the timestamped folder when an early return or an exception skipped the
                // explicit delete above.
                if (Directory.Exists(gAppLocalFolderIniTmpPath))
                {
                    Directory.Delete(gAppLocalFolderIniTmpPath, true);
                }
            }
            return true;
        }

    }

    /// <summary>
    /// Loads the proxy user name and password from Proxy.ini in the app data folder on first use
    /// and caches them in memory.
    /// </summary>
    public static class ProxySetting
    {
        private static string passProxyUsername;
        private static string passProxyPassword;

        #region Proxy Key setting

        public static String iniProxySection = "PROXY";
        public static String iniKeyPassProxyUsername = "ur";
        public static String iniKeyPassProxyPassword = "pw";

        #endregion

        public static string PassProxyUserName
        {
            get
            {
                lock (typeof(ProxySetting))
                {
                    // An empty cached value triggers a reload from the file, so a value the file
                    // lacks is looked up again on every read.
                    if (string.IsNullOrEmpty(passProxyUsername))
                    {
                        ProxyIniSetting();
                    }
                    // Never returns null: a value that is missing both in memory and in the file
                    // comes back as an empty string.
                    return string.IsNullOrEmpty(passProxyUsername) ? string.Empty : passProxyUsername;
                }
            }
            set
            {
                lock (typeof(ProxySetting))
                {
                    // Only the in-memory value changes; nothing is written to Proxy.ini. Assigning
                    // an empty string makes the next read reload from the file.
                    passProxyUsername = value;
                }
            }
        }

        public static string PassProxyPassword
        {
            get
            {
                lock (typeof(ProxySetting))
                {
                    if (string.IsNullOrEmpty(passProxyPassword))
                    {
                        ProxyIniSetting();
                    }
                    return string.IsNullOrEmpty(passProxyPassword) ? string.Empty : passProxyPassword;
                }
            }
            set
            {
                lock (typeof(ProxySetting))
                {
                    passProxyPassword = value;
                }
            }
        }

        // Proxy setting
        public static bool ProxyIniSetting()
        {
            // Before InitSetting has set the path it is null, File.Exists returns false for it,
            // and nothing is loaded.
            if (!File.Exists(AppSetting.gProxySettingFilePath))
                return false;

            ClonerMetro.Common.IniFileHandle proxyIniFileHandle = new Common.IniFileHandle(AppSetting.gProxySettingFilePath);

            // Both cached values are overwritten together, so reading the user name can also
            // replace a password assigned through the property.
            passProxyUsername = proxyIniFileHandle.IniReadValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername);
            passProxyPassword = proxyIniFileHandle.IniReadValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword);

            return true;
        }

    }
}
