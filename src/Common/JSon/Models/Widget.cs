/*
 * Data contract for one widget entry in printer JSON: its ID, localized names, version and
 * framework. TextName picks the name for the current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class Widget
    {
        public string Lang
        {
            set
            {
                lang = value;
            }
        }
        private string lang = AppSetting.gAppSetting.defaultLang;

        [DataMember]
        public string ID { get; set; }

        [DataMember(Name = "Name")]
        public List<Lang_Text> ListName
        {
            get;
            set;
        }

        public string TextName
        {
            get
            {
                string textName = string.Empty;
                try
                {
                    // Lang_Text is a struct, so when no entry matches, SingleOrDefault yields a
                    // default entry whose null text is returned. Duplicate entries for the
                    // language or a null list throw, and the catch leaves the empty string.
                    textName = ListName.SingleOrDefault(t => t.lang == lang).text;
                }
                catch
                { }

                return textName;
            }
        }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public Framework Framework { get; set; }
    }
}
