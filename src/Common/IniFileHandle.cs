/*
 * Reads and writes keys in an INI file through the Windows profile-string API. Reads always go
 * through the copy that DecodeFileAndGetFileContent produces for path. Writes to a file that has
 * content change that copy, and NativeMethods.DecodeXMLFile then rewrites the stored file at path
 * from it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace ClonerMetro.Common
{
    public class IniFileHandle
    {
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(String section,
           String key, String val, String filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(String section,
           String key, String def, StringBuilder retVal,
           int size, String filePath);

        private string path;   // Full path of INI-File

        public IniFileHandle(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// ini ファイルに値を書き込む
        /// </summary>
        /// <param name="Section">section名</param>
        /// <param name="Key">key名</param>
        /// <param name="Value">key名に対する値</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // A missing or zero-length file has nothing to decode, so the key is written straight
            // into path, and the result is then run through the same conversion in place.
            if (File.Exists(path) && File.ReadAllBytes(path).Length > 0)
            {
                using (DecodeFileAndGetFileContent decodeFileAndGetFileContent = new DecodeFileAndGetFileContent(path))
                {
                    WritePrivateProfileString(Section, Key, Value, decodeFileAndGetFileContent.FileDecodePath);
                    //ファイル書き出し完了の後で暗号化する
                    NativeMethods.DecodeXMLFile(decodeFileAndGetFileContent.FileDecodePath, path);
                }
            }
            else
            {
                WritePrivateProfileString(Section, Key, Value, path);
                //ファイル書き出し完了の後で暗号化する
                NativeMethods.DecodeXMLFile(path, path);
            }
        }

        /// <summary>
        /// ini ファイルから値を読み込む
        /// </summary>
        /// <param name="Section">section名</param>
        /// <param name="Key">key名</param>
        /// <returns></returns>
        public string IniReadValue(string Section, string Key)
        {
            using (DecodeFileAndGetFileContent decodeFileAndGetFileContent = new DecodeFileAndGetFileContent(path))
            {
                // The buffer holds 1024 characters including the terminator, so a longer value
                // comes back cut to 1023. A missing section or key yields the empty default.
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, "", temp, 1024, decodeFileAndGetFileContent.FileDecodePath);
                return temp.ToString();
            }
        }
    }
}
