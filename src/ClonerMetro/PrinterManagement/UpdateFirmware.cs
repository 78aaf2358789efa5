/*
 * Obtains a firmware package, runs it silently with /auto so that it unpacks, and then launches
 * the unpacked updater against the printer at ip. State passes through public static fields:
 * callers set filePath and ip before calling ExtractFirmware, then read getFirmware_result
 * afterward. When filePath does not exist and a firmware server entry is known, the package is
 * downloaded into the temporary app-data folder before it is run. RunUpdate expects the package to
 * have unpacked into a folder named after the package file without its extension, and it reports
 * failure or an already-running updater through the same result field.
 */
namespace ClonerMetro.PrinterManagement
{
    using ClonerMetro.Common.Downloader;
    using System.Diagnostics;
    using System.IO;
    public static class UpdateFirmware
    {
        /// <summary>
        /// Created once when the class is first used and reused for every download.
        /// </summary>
        private static Common.Downloader.IClonerDownloader downloader = new Common.Downloader.DownloadFactory().CreateDownloader();
        public static APP_ERROR getFirmware_result = APP_ERROR.APP_NO_ERROR;
        public static string filePath = string.Empty;
        public static string ip = string.Empty;
        public static void ExtractFirmware()
        {
            // Any exception from downloading, starting or waiting on the package, or from
            // RunUpdate, is turned into APP_ERR_FAIL_GET_FIRMWARE instead of propagating.
            try
            {
  
                if (File.Exists(filePath))
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = filePath;
                    psi.Arguments = " /auto";
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    using (Process process = Process.Start(psi))
                    {
                        // Waiting for the package to exit lets its output folder exist before
                        // RunUpdate looks for it.
                        process.WaitForExit();
                    }
                }
                else
                {
                    if (Common.GetFWServer.fwObject != null)
                    {
                        // The URL is the server's Http value with the File name appended directly,
                        // so Http must already end with any needed separator.
                        string fileUrl = Common.GetFWServer.fwObject.Http + Common.GetFWServer.fwObject.File;
                        if (downloader != null)
                        {
                            downloader.DownloadFile(fileUrl, AppSetting.gsTempAppDataFolder, Common.GetFWServer.fwObject.File, null, null, ClonerMetro.Common.Downloader.ServerType.Repository, ClonerMetro.Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                        }

                        ProcessStartInfo psi = new ProcessStartInfo();
                        psi.FileName = filePath;
                        psi.Arguments = " /auto";
                        psi.WindowStyle = ProcessWindowStyle.Hidden;
                        using (Process process = Process.Start(psi))
                        {
                            process.WaitForExit();
                        }
                    }
                }
                RunUpdate();                
            }
            catch
            {
                getFirmware_result = APP_ERROR.APP_ERR_FAIL_GET_FIRMWARE;
                return;
            }
        }

        public static void RunUpdate()
        {
            // Example: a filePath of ...\fw123.exe gives the temp app-data folder followed by
            // \fw123.
            string outPath = AppSetting.gsTempAppDataFolder + @"\" + Path.GetFileNameWithoutExtension(filePath);
            
            if (Directory.Exists(outPath))
            {
                string exePath = outPath + @"\" + GetFile(outPath, ".exe");
                // Builds a quoted /File: argument pointing at the .prn file, followed by /Port:LAN
                // and /Opt: with the printer address.
                string argument = "\"/File:" + outPath + @"\" + GetFile(outPath, ".prn") + "\"" + " /Port:LAN /Opt:" + ip;
                // The updater is matched by process name, which is its exe file name without the
                // extension.
                if (IsUpdaterRunning(Path.GetFileNameWithoutExtension(exePath)))
                {
                    getFirmware_result = APP_ERROR.APP_ERR_UPDATER_ALREADY_START;
                    return;
                }
                using (var pross = new System.Diagnostics.Process())
                {
                    pross.StartInfo = new ProcessStartInfo() { FileName = exePath, Arguments = argument, WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden };
                    pross.Start();
                    // Success here means only that the updater started, because the process is not
                    // awaited.
                    getFirmware_result = APP_ERROR.APP_NO_ERROR;
                }
            }
            else
            {
                getFirmware_result = APP_ERROR.APP_ERR_FAIL_GET_FIRMWARE;
            }
        }
        private static string GetFile(string dirPath, string extension)
        {
            string path = string.Empty;
            DirectoryInfo Folder = new DirectoryInfo(dirPath);
            // When several files share the extension, the last one listed wins; when none match,
            // an empty name is returned.
            foreach (FileInfo File in Folder.GetFiles("*.*"))
            {
                if (File.Extension == extension)
                path = File.Name;
            }
            return path;
        }

        private static bool IsUpdaterRunning(string nameProcess)
        {
            var pross = Process.GetProcessesByName(nameProcess);
            if (pross.Length > 0)
                return true;
            else
                return false;
        }

    }
}
