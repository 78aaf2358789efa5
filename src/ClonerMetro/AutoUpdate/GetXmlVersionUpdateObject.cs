/*
 * Fetches version information in two steps. It downloads the encoded update XML named in the
 * settings and decodes it in place to find the URL of a common XML file, then downloads and
 * decodes that and builds a VersionUpdate from its App_manager entry. Both files land in the temp
 * app data folder. Any failure along the way yields a null VersionUpdate rather than an exception.
 */
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ClonerMetro.AutoUpdate
{
    class GetXmlVersionUpdateObject : GetInfosFromRepository
    {
        private VersionUpdate versionUpdate;

        public VersionUpdate VersionUpdate
        {
            get
            {
                try
                {
                    // Computed once per instance; after a null result the whole fetch is tried
                    // again on the next access.
                    if (versionUpdate == null)
                    {
                        // Get the update xml file
                        string xmlUpdateFileURI = AppSetting.gAppSetting.urlUpdateXmlFile;

                        string commonXmlUrlPath = string.Empty;

                        //Get common xml file
                        string fileName = Path.GetFileName(xmlUpdateFileURI);
                        string updateXmlFilePath = Path.Combine(AppSetting.gsTempAppDataFolder, fileName);

                        // Download update xml file
                        string downloadedFileName = string.Empty;
                        string commonXmlGetFilePath = string.Empty;
                        // The download result is not checked; the existence test below decides
                        // whether to continue, so a file already left in the temp folder is also
                        // used.
                        if (downloader != null)// ONLINE MODE
                        {
                            downloader.DownloadFile(xmlUpdateFileURI, AppSetting.gsTempAppDataFolder, fileName, null, null,
                                                    Common.Downloader.ServerType.Repository, Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                        }

                        //Check file is download successful or not
                        if (File.Exists(updateXmlFilePath))
                        {
                            // Decode file
                            NativeMethods.DecodeXMLFile(updateXmlFilePath, updateXmlFilePath);
                            // Decoding writes back over the same path, so the file read here is
                            // the decoded XML.
                            commonXmlUrlPath = GetUrlCommonXmlFile(updateXmlFilePath);

                            //DOWNLOAD COMMON XML VERSION UPDATE
                            downloadedFileName = Path.GetFileName(commonXmlUrlPath);
                            commonXmlGetFilePath = Path.Combine(AppSetting.gsTempAppDataFolder, downloadedFileName);
                            if (downloader != null && !string.IsNullOrEmpty(commonXmlUrlPath))// ONLINE MODE
                            {
                                downloader.DownloadFile(commonXmlUrlPath, AppSetting.gsTempAppDataFolder, downloadedFileName, null, null,
                                                        Common.Downloader.ServerType.Repository, Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                            }

                            //Check file is download successful or not
                            if (File.Exists(commonXmlGetFilePath))
                            {
                                // Decode file
                                NativeMethods.DecodeXMLFile(commonXmlGetFilePath, commonXmlGetFilePath);

                                // Parse version info
                                versionUpdate = GetVersionUpdateInfoFromCommonXmlFile(commonXmlGetFilePath);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    versionUpdate = null;
                }
                return versionUpdate;
            }
        }

        /// <summary>
        /// The URL is the http element followed directly by the file element; for example, http
        /// server/dir/ and file c.xml give server/dir/c.xml. A missing element makes
        /// SelectSingleNode return null and the InnerText access throw, which the property's catch
        /// turns into null.
        /// </summary>
        private static string GetUrlCommonXmlFile(string filePath)
        {
            string result = string.Empty;
            try
            {
                using (FileStream xmlFile = new FileStream(filePath, FileMode.Open))
                {
                    if (xmlFile != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the
                        // downloaded file are not fetched.
                        doc.XmlResolver = null;
                        doc.Load(xmlFile);
                        result = doc.SelectSingleNode("//UpdaterInfoFile/body/Common/http").InnerText;
                        result += doc.SelectSingleNode("//UpdaterInfoFile/body/Common/file").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Builds a VersionUpdate with exactly one file to update, named by App_manager/file and
        /// fetched from App_manager/http followed by that name, and with App_manager/version as the
        /// latest version string.
        /// </summary>
        private static VersionUpdate GetVersionUpdateInfoFromCommonXmlFile(string filePath)
        {
            VersionUpdate versionUpdate = null;
            try
            {
                using (FileStream xmlFile = new FileStream(filePath, FileMode.Open))
                {
                    if (xmlFile != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(xmlFile);
                        FilesNeedToUpdate fileNeedToUpdate = new FilesNeedToUpdate();
                        fileNeedToUpdate.FileName = doc.SelectSingleNode("//UpdaterInfoFile/body/App_manager/file").InnerText;
                        fileNeedToUpdate.File_URL = doc.SelectSingleNode("//UpdaterInfoFile/body/App_manager/http").InnerText
                                                    + doc.SelectSingleNode("//UpdaterInfoFile/body/App_manager/file").InnerText;

                        List<FilesNeedToUpdate> filesNeedToUpdateList = new List<FilesNeedToUpdate>();
                        filesNeedToUpdateList.Add(fileNeedToUpdate);

                        ClonerVersion clonerVersion = new ClonerVersion();
                        clonerVersion.LatestVersion = doc.SelectSingleNode("//UpdaterInfoFile/body/App_manager/version").InnerText;
                        clonerVersion.FilesNeedToUpdate = filesNeedToUpdateList;

                        versionUpdate = new VersionUpdate { ClonerVersion = clonerVersion };
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return versionUpdate;
        }
    }
}
