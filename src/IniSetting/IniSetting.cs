using System.IO;

using System.Text;

namespace ClonerMetro
{
    internal static class IniSetting
    {
        /// <summary>
        /// Get setting information of ini file
        /// </summary>
        /// <param name="section">Section of ini file to get information</param>
        /// <param name="key">Key to get value</param>
        /// <param name="file">Ini file</param>
        /// <returns>Return the string of value key is input</returns>
        public static string GetSetting(string section, string key, string file)
        {
            if (section.Length == 0 || key.Length == 0 || file.Length == 0)
            {
                return "";
            }
            if (!File.Exists(file))
            {
                file = "";
            }

            try
            {
                //Create Value return
                StringBuilder sb = new StringBuilder(513);

                //Get value from ini file
                int i = NativeMethods.GetPrivateProfileString(section, key, "", sb, AppSetting._MAX_SETTING_SIZE, file);

                //non exist error 
                if (i <= 0)
                {
                    return "";
                }
                else
                {
                    return sb.ToString();
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Set setting information to ini file 
        /// </summary>
        /// <param name="section">Section of ini file to set information</param>
        /// <param name="key">Key of ini file to set information</param>
        /// <param name="value">value of ini file to set information</param>
        /// <param name="file">Ini file</param>
        /// <returns  ></returns>
        public static bool SetSetting(string section, string key, string value, string file)
        {
            if (section.Length == 0 || key.Length == 0 || file.Length == 0)
            {
                return false;
            }
            if (!File.Exists(file))
            {
                return false;
            }
            try
            {
                return NativeMethods.WritePrivateProfileString(section, key, value, file);
            }
            catch
            {
            }
            return false;
        }
    }
}
