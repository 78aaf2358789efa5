/*
 * Data contracts for version numbers kept as strings, each with Major, Minor and Revision: Version
 * for widgets and Framework for frameworks. Inside this namespace, Version refers to this class
 * rather than System.Version.
 */
using System;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class Version
    {
        [DataMember]
        public string Major { get; set; }
        [DataMember]
        public string Minor { get; set; }
        [DataMember]
        public string Revision { get; set; }

    }

    [DataContract]
    public class Framework
    {
        [DataMember]
        public string Major { get; set; }
        [DataMember]
        public string Minor { get; set; }
        [DataMember]
        public string Revision { get; set; }
    }
}
