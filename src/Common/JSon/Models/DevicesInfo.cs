/*
 * Data contract for the printer's device block, which holds its framework version.
 */
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class DevicesInfo
    {
        [DataMember]
        public Framework Framework { get; set; }
    }
}
