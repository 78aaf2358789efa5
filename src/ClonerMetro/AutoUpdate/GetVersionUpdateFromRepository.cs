/*
 * Wraps the fetch of repository version information, building it lazily on first access and, when
 * disposed, deleting the whole temp app data folder where the downloaded XML files were stored.
 */
using ClonerMetro.Common.JSon;
using System;
using System.IO;
namespace ClonerMetro.AutoUpdate
{
    public class GetVersionUpdateFromRepository : IDisposable
    {
        private VersionUpdate versionUpdate = null;
        public VersionUpdate VersionUpdate
        {
            get
            {
                if (versionUpdate == null)
                {
                    versionUpdate = new GetXmlVersionUpdateObject().VersionUpdate;
                }
                return versionUpdate;
            }
        }

        public GetVersionUpdateFromRepository()
        {
        }

        public void Dispose()
        {
            if (Directory.Exists(AppSetting.gsTempAppDataFolder))
            {
                Directory.Delete(AppSetting.gsTempAppDataFolder, true);
            }
        }
    }
}
