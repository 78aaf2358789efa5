/*
 * Data contracts for the widget catalogue: a list under the WidgetCatalog key. Each entry names a
 * widget ID and the URL of its app description, which WidgetAppInfo loads on first read through
 * GetObjectFromRepository.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using System.IO;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class WidgetCatalog
    {
        [DataMember(Name = "WidgetCatalog")]
        public List<WidgetCatalogInfo> ListWidgetCatalogInfo { get; set; }
    }

    [DataContract]
    public class WidgetCatalogInfo
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Catalogue_URL { get; set; }

        WidgetApp widgetAppInfo;
        public WidgetApp WidgetAppInfo
        {
            get
            {
                // Stays null when parsing fails, so each later read repeats the server check and
                // the load.
                if (widgetAppInfo == null)
                {
                    bool isServerConnectionEnable = true;
                    CheckServerConnectionEnable checkServerConnectionEnable = new CheckServerConnectionEnable();
                    isServerConnectionEnable = checkServerConnectionEnable.IsServerConnectionEnable(Catalogue_URL);

                    if (isServerConnectionEnable)
                    {
                        widgetAppInfo = new GetObjectFromRepository<ClonerMetro.Common.JSon.WidgetApp>(Catalogue_URL,
                                        Path.Combine(AppSetting.gsWidgetsFolder, ID), "type2_" + System.IO.Path.GetFileName(System.Uri.UnescapeDataString(Catalogue_URL).Replace("/", "\\")), Downloader.ServerType.Repository, Downloader.TimeoutType.WidgetRepositoryAccessTimeout).JsonObject;
                    }
                    else
                    {
                        widgetAppInfo = new GetObjectFromRepository<ClonerMetro.Common.JSon.WidgetApp>(Path.Combine(AppSetting.gsWidgetsFolder, ID),
                                        "type2_" + System.IO.Path.GetFileName(System.Uri.UnescapeDataString(Catalogue_URL).Replace("/", "\\"))).JsonObject;
                    }
                }
                return widgetAppInfo;
            }
        }
    }
}
