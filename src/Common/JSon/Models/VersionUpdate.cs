/*
 * Data contracts for an update description. The VersionUpdate root holds ClonerVersion, which
 * gives the latest version string and a list of files, each with a name and a download URL.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class FilesNeedToUpdate
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string File_URL { get; set; }
    }

    [DataContract]
    public class ClonerVersion
    {
        [DataMember]
        public string LatestVersion { get; set; }

        [DataMember]
        public List<FilesNeedToUpdate> FilesNeedToUpdate{ get; set; }
    }

    [DataContract]
    public class VersionUpdate
    {
        [DataMember]
        public ClonerVersion ClonerVersion { get; set; }
    }
}
