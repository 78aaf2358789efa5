/*
 * Runs the in-app update. It asks CheckNewVersion whether the repository offers a newer version,
 * asks the user to confirm, and downloads every listed file on a worker thread into the app data
 * download folder. On a second confirmation it installs the files and ends the process. The
 * download thread and its success flag are static, shared by ProcessUpdate, the cancel and status
 * methods, and the install step, which acts only once the thread has finished. When no update is
 * needed, the download and extraction folders are removed.
 */
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.JSon;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ClonerMetro.AutoUpdate
{
    public static class AutoUpdateHelper
    {
        /// <summary>
        /// Created once when the class is first used and shared by every download.
        /// </summary>
        private static IClonerDownloader downloader = new DownloadFactory().CreateDownloader();
        private static Thread downloadUpdateFileThread = null;
        private static bool isDownloadUpdateFileSuccess = false;
        /// <summary>
        /// These paths are computed when the class is first touched, so AppSetting.InitSetting must
        /// already have set gsAppDataFolder; while it is null, Path.Combine throws and the type
        /// fails to initialise.
        /// </summary>
        private static string updatedFileDownloadFolderPath = Path.Combine(AppSetting.gsAppDataFolder, AppSetting.gsNewVersionFilesFolderName);
        private static string extractUpdatedFileFolderPath = Path.Combine(AppSetting.gsAppDataFolder, AppSetting.gsTempAppFolderNameToUpdate);
        /// <summary>
        /// Exceptions from the version check reach the caller, because CheckNewVersion rethrows
        /// them.
        /// </summary>
        public static void ProcessUpdate(Control parrent)
        {
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateGetUpdatedFilesStartLogData());
            if (CheckNewVersion.IsNeedToUpdate())
            {
                string confirmMsg = string.Format(Localize.GetLocalize("MSG_CONF_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                DialogResult dlgResult = DlgMessageBox.Show(confirmMsg, DlgMessageBox.enumMessageButton.OKDefaultCancel, parrent);
                if (dlgResult == DialogResult.OK)
                {
                    // get update files
                    Trace.WriteLine("GET DATA FROM REPOSITORY");
                    // Join blocks the calling thread until every download has finished or failed,
                    // so the check below sees the final value of isDownloadUpdateFileSuccess.
                    downloadUpdateFileThread = new Thread(DownloadUpdateFiles);
                    downloadUpdateFileThread.Start();
                    downloadUpdateFileThread.Join();
                    if (isDownloadUpdateFileSuccess)
                    {
                        string finishMsg = string.Format(Localize.GetLocalize("MSG_CONF_CLOSE_APP_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                        DialogResult result = DlgMessageBox.Show(finishMsg, DlgMessageBox.enumMessageButton.OKDefaultCancel, parrent);
                        if (result == DialogResult.OK)
                        {
                            // InstallUpdate kills the process itself when installing succeeds; the
                            // Kill after it ends the process even when installing fails.
                            InstallUpdate();
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                    else
                    {
                        string err = string.Format(Localize.GetLocalize("MSG_ERR_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                        DlgMessageBox.Show(err, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                }
            }
            else
            {
                // Downloads and extracted files left from an earlier update are cleared when no
                // update is pending.
                if (Directory.Exists(updatedFileDownloadFolderPath))
                {
                    Directory.Delete(updatedFileDownloadFolderPath, true);
                }
                if (Directory.Exists(extractUpdatedFileFolderPath))
                {
                    Directory.Delete(extractUpdatedFileFolderPath, true);
                }
            }
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateGetUpdatedFilesFinishLogData());
        }

        public static void CancelDownloadUpdateFiles()
        {
            if (downloadUpdateFileThread != null && downloadUpdateFileThread.IsAlive)
            {
                // Acts only while the worker is running; an aborted download leaves
                // isDownloadUpdateFileSuccess at the value it already held.
                downloadUpdateFileThread.Abort();
            }
        }

        public static bool IsDownloadStillRunning()
        {
            bool result = false;
            if (downloadUpdateFileThread != null && downloadUpdateFileThread.IsAlive)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the VersionUpdate cached by CheckNewVersion.IsNeedToUpdate, which ProcessUpdate
        /// has just called and which returns true only when that value is non-null.
        /// </summary>
        private static void DownloadUpdateFiles()
        {
            DownloadResult res = DownloadResult.NotDefine;
            foreach (FilesNeedToUpdate fileNeedToDL in CheckNewVersion.GetVersionUpdate().ClonerVersion.FilesNeedToUpdate)
            {
                res = downloader.DownloadFile(fileNeedToDL.File_URL, updatedFileDownloadFolderPath, fileNeedToDL.FileName, null, null,
                                              ClonerMetro.Common.Downloader.ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout);
                // A file counts as downloaded if the downloader reports success or the file
                // already exists at the target, so a copy left from an earlier run is accepted.
                // The first file meeting neither condition stops the loop with failure.
                if (res != DownloadResult.Successfully && !File.Exists(Path.Combine(updatedFileDownloadFolderPath, fileNeedToDL.FileName)))
                {
                    isDownloadUpdateFileSuccess = false;
                    return;
                }
            }
            isDownloadUpdateFileSuccess = true;
        }

        private static void InstallUpdate()
        {
            if (downloadUpdateFileThread != null && !downloadUpdateFileThread.IsAlive)
            {
                if (ProcessInstallUpdate())
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        /// <summary>
        /// Handles each file in the download folder in turn. A file whose extension contains exe is
        /// run hidden with /auto and the extraction folder; after it exits, setup.exe is searched
        /// for under that folder and started. Any other file is copied beside the running assembly,
        /// overwriting an existing one. Returns true if any file was started or copied; an
        /// exception goes to the exception helper and leaves result at its value so far.
        /// </summary>
        private static bool ProcessInstallUpdate()
        {
            bool result = false;
            try
            {
                if (downloadUpdateFileThread == null || !downloadUpdateFileThread.IsAlive)
                {
                    string[] files = Directory.GetFiles(updatedFileDownloadFolderPath);
                    foreach (string file in files)
                    {
                        if (Path.GetExtension(file).ToLower().Contains("exe"))
                        {
                            using (Process p = Process.Start(new ProcessStartInfo
                            {
                                FileName = file,
                                Arguments = "/auto " + extractUpdatedFileFolderPath,
                                WindowStyle = ProcessWindowStyle.Hidden
                            }))
                            {
                                p.WaitForExit();
                            }
                            string setupExeFile = SearchFileFromFolder(extractUpdatedFileFolderPath, "setup.exe");
                            if (File.Exists(setupExeFile))
                            {
                                Process.Start(setupExeFile);
                                result = true;
                            }
                        }
                        else
                        {
                            File.Copy(file, Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), Path.GetFileName(file)), true);
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(ex, "Error");
            }
            return result;
        }


        /// <summary>
        /// Only subdirectories of folder are searched, not files directly in it, and subdirectories
        /// with the System attribute are skipped. The break leaves only the inner loop, so when
        /// subdirectories A and B both hold the file, the match from whichever is enumerated last
        /// is returned. Returns an empty string when nothing matches.
        /// </summary>
        public static string SearchFileFromFolder(string folder, string searchFile)
        {
            string result = string.Empty;
            foreach (string filePath in Directory.GetDirectories(folder))
            {
                DirectoryInfo info = new DirectoryInfo(filePath);
                if ((info.Attributes & FileAttributes.System) == 0)
                {
                    foreach (string file in Directory.GetFiles(info.FullName, searchFile, SearchOption.AllDirectories))
                    {
                        if (!string.IsNullOrEmpty(file))
                        {
                            result = file;
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
