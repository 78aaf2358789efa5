/*
 * Ties a JSON document to a local file at folderPath and fileName. The first constructor downloads
 * the document from a URI into that file, and the second only points at an existing file.
 * JsonString reads the file on every access: JSON text is returned as is, and anything else is
 * returned as the content DecodeFileAndGetFileContent yields for it.
 */
using System;
using System.IO;

using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common.JSon
{
    public class GetJsonStringFromRepository : GetInfosFromRepository
    {
        protected string localFilePath = string.Empty;

        protected string folderPath = string.Empty;
        protected string fileName = string.Empty;

        protected ServerType serverType;

        public string JsonString
        {
            get
            {
                string jsonString = string.Empty;
                // A missing file gives the empty string, which callers treat as no data.
                if (File.Exists(localFilePath))
                {
                    jsonString = File.ReadAllText(localFilePath);
                    if (!Utilities.IsJson(jsonString))
                    {
                        using (DecodeFileAndGetFileContent decodeFileAndGetFileContent = new DecodeFileAndGetFileContent(folderPath, fileName))
                        {
                            jsonString = decodeFileAndGetFileContent.FileContentString;
                        }
                    }
                }
                return jsonString;
            }
        }

        public GetJsonStringFromRepository(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            this.serverType = serverType;
            this.localFilePath = System.IO.Path.Combine(folderPath, fileName);

            this.folderPath = folderPath;
            this.fileName = fileName;

            // Download errors are swallowed, so JsonString reads whatever file is at localFilePath
            // afterwards, which can be one left from an earlier download.
            Download(uri, folderPath, fileName, serverType, timeoutType);

        }

        public GetJsonStringFromRepository(string folderPath, string fileName)
        {
            // The offline constructor never downloads, so no server type applies.
            this.serverType = ServerType.NotDefined;
            this.localFilePath = System.IO.Path.Combine(folderPath, fileName);

            this.folderPath = folderPath;
            this.fileName = fileName;
        }

        protected void Download(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            try
            {
                downloader.DownloadFile(uri, folderPath, fileName, null, null, serverType, timeoutType);
            }
            catch (Exception)
            {

            }
        }
    }
}
