/*
 * Root contract for printer JSON, holding the device block and the widget list. Parsing renames
 * "Device Info" so it matches DevicesInfo.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
     [DataContract]
    public class PrinterInfo
    {
        [DataMember]
        public DevicesInfo DevicesInfo { get; set; }

        [DataMember]
        public List<Widget> Widget { get; set; }
    }
}
