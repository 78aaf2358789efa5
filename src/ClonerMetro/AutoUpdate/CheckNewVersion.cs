/*
 * Decides whether an update is available by comparing the configured current version with the
 * latest version fetched from the repository, and caches the fetched VersionUpdate for
 * AutoUpdateHelper to read afterwards.
 */
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;
using System;
using System.Diagnostics;
namespace ClonerMetro.AutoUpdate
{
    public static class CheckNewVersion
    {
        private static VersionUpdate versionUpdate = null;

        public static VersionUpdate GetVersionUpdate()
        {
            return versionUpdate;
        }

        public static bool IsNeedToUpdate()
        {
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionStartLogData());
            bool result = false;
            try
            {
                // Disposing the handler deletes the temp folder that holds the downloaded XML
                // files once the version has been read.
                using (GetVersionUpdateFromRepository infoHandler = new GetVersionUpdateFromRepository())
                {
                    string currentVersion = AppSetting.gAppSetting.clonerCurrentVersion;
                    if (!string.IsNullOrEmpty(currentVersion))
                    {
                        // Dots are removed before parsing, so 1.2.3 becomes 123. The latest
                        // version is parsed as it stands: a latest value of 124 means an update is
                        // needed, while a latest value containing dots fails to parse and gives
                        // false.
                        currentVersion = currentVersion.Replace(".", "");
                    }
                    // Cached even when null, and GetVersionUpdate then returns null too.
                    versionUpdate = infoHandler.VersionUpdate;
                  
                    if (versionUpdate != null)
                    {
                        long currentLong = 0;
                        long newLong = 0;
                        if (long.TryParse(currentVersion, out currentLong) && long.TryParse(versionUpdate.ClonerVersion.LatestVersion, out newLong))
                        {
                            if (currentLong < newLong)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + "->IS NEED TO UPDATE : " + result.ToString());
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionFinishLogData());
            return result;
        }

    }
}
