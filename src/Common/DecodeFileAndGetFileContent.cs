using System;
using System.IO;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Decode an encoded file into a temporary file, deleted on Dispose
    /// </summary>
    public class DecodeFileAndGetFileContent : IDisposable
    {
        public string FileDecodePath { get; private set; }

        public string FileContentString
        {
            // Reads the file again on every access. It throws once Dispose has removed the file.
            get { return File.ReadAllText(FileDecodePath); }
        }

        public DecodeFileAndGetFileContent(string filePath)
        {
            // GetTempFileName creates a fresh empty file, so each instance decodes into its own
            // path.
            FileDecodePath = Path.GetTempFileName();
            NativeMethods.DecodeXMLFile(filePath, FileDecodePath);
        }

        public DecodeFileAndGetFileContent(string folderPath, string fileName)
            : this(Path.Combine(folderPath, fileName))
        {
        }

        public void Dispose()
        {
            if (File.Exists(FileDecodePath))
            {
                File.Delete(FileDecodePath);
            }
        }
    }
}
