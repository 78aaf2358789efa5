/*
 * Resolves firmware details for the printer at a list index and leaves them in the shared
 * fwObject. GetFirmwareServer looks up a printer name for the printer's sysOID in the settings. It
 * then uses a per-OID firmware XML already in the temp folder, or fetches an updater index XML,
 * takes the firmware XML URL listed under that printer name (GetUrlFWXml), downloads it and parses
 * it (GetFWVersionXml). Every XML read is first passed through NativeMethods.DecodeXMLFile into a
 * plain copy that is read and then deleted; the downloaded files stay as a cache for later calls.
 * Any exception ends the call with result set to false.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Firmware information object
    /// </summary>
    public class FirmwareInfo
    {
        /// <summary>
        /// Each property holds the raw InnerText of the like-named child of an fw element, with
        /// FWVersion taken from essver. Nothing is parsed or validated, so Size is text too.
        /// </summary>
        public string FWVersion { get; set; }
        public string Mcuver { get; set; }
        public string Size { get; set; }
        public string File { get; set; }
        public string Http { get; set; }
        public string Ftpsrv { get; set; }
        public string Ftpdir { get; set; }
        public string Ftpid { get; set; }
        public string Ftppass { get; set; }
    }

    /// <summary>
    /// Get firmware information for update machine
    /// </summary>
    public static class GetFWServer
    {
        #region Variables define

        /// <summary>
        /// Replaced by a new FirmwareInfo at the start of every GetFirmwareServer call. Its
        /// properties stay null unless GetFWVersionXml completes, so read it only after that call
        /// returns.
        /// </summary>
        public static FirmwareInfo fwObject;
        /// <summary>
        /// Copied from AppSetting.gAppSettingFile on each call; this is the plain settings path
        /// that IniSetting reads.
        /// </summary>
        public static string gAppSettingFile = "";
        /// <summary>
        /// Created once when the class is first used and shared by both downloads. If it is null
        /// the download is skipped, and the File.Exists check that follows decides what happens
        /// next.
        /// </summary>
        public static IClonerDownloader downloader = new DownloadFactory().CreateDownloader();
        /// <summary>
        /// Only assigned here as false, by the catch in GetFirmwareServer.
        /// </summary>
        public static Boolean result = true;

        #endregion        //variables

        #region Functions

        /// <summary>
        /// Get firmware information
        /// </summary>
        /// <param name="index"></param>
        public static void GetFirmwareServer(int index)
        {
            try
            {
                // Reset before the index check, so an out-of-range index still leaves an empty
                // object rather than a previous printer's data.
                fwObject = new FirmwareInfo();

                gAppSettingFile = AppSetting.gAppSettingFile;

                if (index < 0 || index >= PrinterData.gPrinterList.Count()) return;

                var sSysOID = PrinterData.gPrinterList[index].sysOID;
                var sPrinterName = string.Empty;

                // Outside debug mode the settings are stored encoded. They are decoded to the
                // plain path, read for the printer name keyed by sSysOID and
                // AppSetting.initialPrinterName, and the plain copy is deleted at once. A missing
                // encoded file ends the call with no firmware data. In debug mode the plain
                // settings are read as they are.
                if (!AppSetting.isFileDebug)
                {
                    if (!File.Exists(AppSetting.gAppSettingFileEncode))
                        return;
                    NativeMethods.DecodeXMLFile(AppSetting.gAppSettingFileEncode, AppSetting.gAppSettingFile);
                    sPrinterName = IniSetting.GetSetting(sSysOID, AppSetting.initialPrinterName, gAppSettingFile);
                    if (File.Exists(AppSetting.gAppSettingFile))
                    {
                        File.Delete(AppSetting.gAppSettingFile);
                    }
                }
                else
                {
                    sPrinterName = IniSetting.GetSetting(sSysOID, AppSetting.initialPrinterName, gAppSettingFile);
                }

                // For sysOID "X" these are "X.xml", the cached encoded firmware XML, and
                // "XTmp.xml", its short-lived decoded copy.
                var fileFWPath = AppSetting.gsTempAppDataFolder + "\\" + sSysOID + ".xml";
                var fileTmpFWPath = AppSetting.gsTempAppDataFolder + "\\" + sSysOID + "Tmp.xml";

                // A cached per-OID XML skips all network access. It is not refreshed here, so only
                // its absence triggers a new download.
                if (File.Exists(fileFWPath))
                {
                    NativeMethods.DecodeXMLFile(fileFWPath, fileTmpFWPath);
                    if (File.Exists(fileTmpFWPath))
                    {
                        GetFWVersionXml(fileTmpFWPath);
                        File.Delete(fileTmpFWPath);
                    }
                }
                else
                {
                    var urlUpdateXml = AppSetting.gAppSetting.urlUpdateXmlFile;
                    // With no updater URL configured and no cached per-OID XML, fwObject stays
                    // empty.
                    if (!String.IsNullOrEmpty(urlUpdateXml))
                    {
                        //Init - Get firmware url information
                        var file = System.IO.Path.GetFileName(urlUpdateXml);
                        var fileFWUrlPath = AppSetting.gsTempAppDataFolder + "\\" + file;
                        var fileTmpFWUrlPath = AppSetting.gsTempAppDataFolder + "UpdaterTmp.xml";
                        var urlFW = string.Empty;

                        if (File.Exists(fileFWUrlPath))
                        {
                            NativeMethods.DecodeXMLFile(fileFWUrlPath, fileTmpFWUrlPath);
                            if (File.Exists(fileTmpFWUrlPath))
                            {
                                // Throws when the printer name has no matching element; the catch
                                // below then sets result to false.
                                urlFW = GetUrlFWXml(sPrinterName, fileTmpFWUrlPath);
                                File.Delete(fileTmpFWUrlPath);
                            }
                        }
                        else
                        {
                            if (downloader != null)
                                downloader.DownloadFile(
                                    urlUpdateXml,
                                    AppSetting.gsTempAppDataFolder,
                                    file,
                                    null,
                                    null,
                                    ClonerMetro.Common.Downloader.ServerType.Repository,
                                    ClonerMetro.Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);

                            if (File.Exists(fileFWUrlPath))
                            {
                                NativeMethods.DecodeXMLFile(fileFWUrlPath, fileTmpFWUrlPath);
                                if (File.Exists(fileTmpFWUrlPath))
                                {
                                    urlFW = GetUrlFWXml(sPrinterName, fileTmpFWUrlPath);
                                    File.Delete(fileTmpFWUrlPath);
                                }
                            }
                        }
                        //End - Get firmware url information

                        //Init - Download and parse xml to get firmware information
                        if (!String.IsNullOrEmpty(urlFW))
                        {
                            // The download is saved as sysOID + ".xml", which is exactly
                            // fileFWPath. A later call therefore takes the cached branch above.
                            var fileFWXml = sSysOID + ".xml";
                            if (downloader != null)
                                downloader.DownloadFile(
                                    urlFW,
                                    AppSetting.gsTempAppDataFolder,
                                    fileFWXml,
                                    null,
                                    null,
                                    ClonerMetro.Common.Downloader.ServerType.Repository,
                                    ClonerMetro.Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);

                            if (File.Exists(fileFWPath))
                            {
                                NativeMethods.DecodeXMLFile(fileFWPath, fileTmpFWPath);
                                if (File.Exists(fileTmpFWPath))
                                {
                                    GetFWVersionXml(fileTmpFWPath);
                                    File.Delete(fileTmpFWPath);
                                }
                            }
                        }
                        //End - Download and parse xml to get firmware information
                    }
                }
            }
            catch (Exception)
            {
                // Reached by failures in decoding, downloading, XML loading or a missing element
                // alike. fwObject keeps whatever was written before the throw.
                result = false;
            }
        }

        /// <summary>
        /// Get url path of firmare from xml
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <param name="filePath">Xml file path</param>
        /// <returns></returns>
        static string GetUrlFWXml(string printerName, string filePath)
        {
            var sFwPath = string.Empty;
            using (var fs = new FileStream(filePath, FileMode.Open))
            {
                if (fs != null)
                {
                    var xmlDoc = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(fs);
                    sFwPath = xmlDoc.SelectSingleNode("//UpdaterInfoFile/body/" + printerName + "/http").InnerText;
                    sFwPath += xmlDoc.SelectSingleNode("//UpdaterInfoFile/body/" + printerName + "/file").InnerText;
                }
            }
            return sFwPath;
        }

        /// <summary>
        /// Get  information of firmare from xml
        /// </summary>
        /// <param name="filePath">Xml file path</param>
        /// <returns></returns>
        static void GetFWVersionXml(string filePath)
        {
            var sEssver = string.Empty;
            var sMcuver = string.Empty;
            var sSize = string.Empty;
            var sFile = string.Empty;
            var sHttp = string.Empty;
            var sFtpsrv = string.Empty;
            var sFtpdir = string.Empty;
            var sFtpid = string.Empty;
            var sFtppass = string.Empty;
            using (var fs = new FileStream(filePath, FileMode.Open))
            {
                if (fs != null)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(fs);
                    var nodesFWNode = xmlDoc.SelectNodes("//UpdaterInfoFile/body/fw");
                    foreach (XmlNode nodeFW in nodesFWNode)
                    {
                        if (nodeFW.HasChildNodes)
                        {
                            sEssver = nodeFW.SelectSingleNode("essver").InnerText;
                            sMcuver = nodeFW.SelectSingleNode("mcuver").InnerText;
                            sSize = nodeFW.SelectSingleNode("size").InnerText;
                            sFile = nodeFW.SelectSingleNode("file").InnerText;
                            sHttp = nodeFW.SelectSingleNode("http").InnerText;
                            sFtpsrv = nodeFW.SelectSingleNode("ftpsrv").InnerText;
                            sFtpdir = nodeFW.SelectSingleNode("ftpdir").InnerText;
                            sFtpid = nodeFW.SelectSingleNode("ftpid").InnerText;
                            sFtppass = nodeFW.SelectSingleNode("ftppass").InnerText;
                        }
                    }
                }
            }
            // If no fw element has children, every property becomes an empty string rather than
            // null.
            fwObject.FWVersion = sEssver;
            fwObject.Mcuver = sMcuver;
            fwObject.Size = sSize;
            fwObject.File = sFile;
            fwObject.Http = sHttp;
            fwObject.Ftpsrv = sFtpsrv;
            fwObject.Ftpdir = sFtpdir;
            fwObject.Ftpid = sFtpid;
            fwObject.Ftppass = sFtppass;
        }

        #endregion        //Functions
    }
}
