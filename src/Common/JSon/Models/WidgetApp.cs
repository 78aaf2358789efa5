/*
 * Data contracts for a widget application's catalogue JSON, plus lazy helpers that turn its URLs
 * into local files. WidgetApp wraps WidgetAppInfo under the WidgetApp key, and FromJsonToObject
 * fills the localized lists after parsing. The Text properties pick the entry for lang, falling
 * back to English. Icon_LocalPath and Widget_LocalPath download their file on first read into a
 * folder named by ID under the widgets folder, then cache the resulting path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    [DataContract]
    public class WidgetAppInfo
    {
        /// <summary>
        /// Write-only. A change affects every later read of the Text properties, since they look
        /// the list up each time.
        /// </summary>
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

        /// <summary>
        /// Bound to the JSON key Name, but FromJsonToObject replaces the contract-parsed value with
        /// lists built from the language-keyed objects.
        /// </summary>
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
                    // No match returns a default Lang_Text whose text is null, which triggers the
                    // English fallback below. A null list or two entries for the same language
                    // throw, and the catch leaves the empty string.
                    Lang_Text lang_Text = ListName.SingleOrDefault(t => t.lang == lang);
                    textName =  lang_Text.text;
                    if (textName == null)
                    {
                        // If English is also missing, text is null again and null is returned.
                        textName = ListName.SingleOrDefault(t => t.lang == "en").text;
                    }

                }
                catch
                { }

                return textName;
            }
        }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string Copyright { get; set; }

        [DataMember(Name = "Short_Description")]
        public List<Lang_Text> ListShort_Description { get; set; }

        public string TextShort_Description
        {
            get
            {
                string textShort_Description = string.Empty;
                try
                {
                    // Same lookup as TextName: own language, then en. The result is null when
                    // neither exists and the empty string when the lookup throws.
                    Lang_Text lang_Text = ListShort_Description.SingleOrDefault(t => t.lang == lang);
                    textShort_Description = lang_Text.text;
                    if (textShort_Description == null)
                    {
                        textShort_Description = ListShort_Description.SingleOrDefault(t => t.lang == "en").text;
                    }

                }
                catch
                { }

                return textShort_Description;
            }
        }

        [DataMember(Name = "Long_Description")]
        public List<Lang_Text> ListLong_Description { get; set; }

        public string TextLong_Description
        {
            get
            {
                string textLong_Description = string.Empty;
                try
                {
                    // Same lookup and fallback as TextShort_Description.
                    Lang_Text lang_Text = ListLong_Description.SingleOrDefault(t => t.lang == lang);
                    textLong_Description = lang_Text.text;
                    if (textLong_Description == null)
                    {
                        textLong_Description = ListLong_Description.SingleOrDefault(t => t.lang == "en").text;
                    }
                }
                catch
                { }

                return textLong_Description;
            }
        }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public List<string> SupportLang { get; set; }

        [DataMember]
        public List<string> SearchTag { get; set; }

        [DataMember]
        public Framework Framework { get; set; }

        [DataMember]
        public string Icon_URL { get; set; }

        [DataMember]
        public string Widget_URL { get; set; }

        /// <summary>
        /// Cache for Icon_LocalPath; empty means not yet resolved.
        /// </summary>
        string icon_LocalPath = string.Empty;
        public string Icon_LocalPath
        {
            get
            {
                if(string.IsNullOrEmpty(icon_LocalPath))
                {
                    string folderPath = AppSetting.gsWidgetsFolder;

                    string[] fileNameArr = System.IO.Path.GetFileName(System.Uri.UnescapeDataString(Icon_URL).Replace("/", "\\")).Split('.');
                    string fileType = ".ico";
                    if (fileNameArr != null && fileNameArr.Length > 1)
                    {
                        fileType = "." + fileNameArr[fileNameArr.Length - 1];
                    }

                    string folderPathModule = System.IO.Path.Combine(folderPath, ID);

                    string fileName = ID + fileType;

                    // Set before any download, so callers get this value when the downloader is
                    // missing or no file ends up at the target. If the value is non-empty, later
                    // reads return it without retrying.
                    icon_LocalPath = AppSetting.gsWidgetsFolderEmpty;

                    ClonerMetro.Common.Downloader.IClonerDownloader downloader = new ClonerMetro.Common.Downloader.DownloadFactory().CreateDownloader();
                    if (downloader != null)
                    {
                        try
                        {
                            bool isServerConnectionEnable = true;
                            CheckServerConnectionEnable checkServerConnectionEnable = new CheckServerConnectionEnable();
                            // Downloads only when the server check passes. Either way, a file
                            // already at the target path, for example one from an earlier run,
                            // becomes the result.
                            isServerConnectionEnable = checkServerConnectionEnable.IsServerConnectionEnable(Icon_URL);
                            if (isServerConnectionEnable)
                            {
                                downloader.DownloadFile(Icon_URL, folderPathModule, fileName, null, null, Downloader.ServerType.Repository, Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                            }

                            if (System.IO.File.Exists(System.IO.Path.Combine(folderPathModule, fileName)))
                            {
                                icon_LocalPath = System.IO.Path.Combine(folderPathModule, fileName);
                            }
                        }
                        catch (Exception)
                        {
                            // A download failure still uses a file already present at the target.
                            if (System.IO.File.Exists(System.IO.Path.Combine(folderPathModule, fileName)))
                            {
                                icon_LocalPath = System.IO.Path.Combine(folderPathModule, fileName);
                            }
                        }
                    }
                }
                return icon_LocalPath;
            }
            set
            {
                icon_LocalPath = value;
            }
        }

        /// <summary>
        /// Cache for Widget_LocalPath. Empty means not yet resolved, so every read that ends empty
        /// tries again.
        /// </summary>
        string widget_LocalPath = string.Empty;
        public string Widget_LocalPath
        {
            get
            {
                // Unlike in Icon_LocalPath, errors while building the path, such as a null
                // Widget_URL, are caught and leave the result empty.
                try
                {
                    if (string.IsNullOrEmpty(widget_LocalPath))
                    {
                        string folderPath = AppSetting.gsWidgetsFolder;

                        string[] fileNameArr = System.IO.Path.GetFileName(System.Uri.UnescapeDataString(Widget_URL).Replace("/", "\\")).Split('.');
                        // Same extension rule as the icon, with .exe when the file name has no
                        // dot.
                        string fileType = ".exe";
                        if (fileNameArr != null && fileNameArr.Length > 1)
                        {
                            fileType = "." + fileNameArr[fileNameArr.Length - 1];
                        }

                        string folderPathModule = System.IO.Path.Combine(folderPath, ID);
                        string fileName = ID + fileType;

                        // Reset so that the result stays empty when there is no downloader or no
                        // local file, and the next read retries the download.
                        widget_LocalPath = string.Empty;

                        ClonerMetro.Common.Downloader.IClonerDownloader downloader = new ClonerMetro.Common.Downloader.DownloadFactory().CreateDownloader();
                        if (downloader != null)
                        {
                            try
                            {
                                bool isServerConnectionEnable = true;
                                CheckServerConnectionEnable checkServerConnectionEnable = new CheckServerConnectionEnable();
                                isServerConnectionEnable = checkServerConnectionEnable.IsServerConnectionEnable(Widget_URL);
                                if (isServerConnectionEnable)
                                {
                                    downloader.DownloadFile(Widget_URL, folderPathModule, fileName, null, null, Downloader.ServerType.Repository, Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                                }

                                if (System.IO.File.Exists(System.IO.Path.Combine(folderPathModule, fileName)))
                                {
                                    widget_LocalPath = System.IO.Path.Combine(folderPathModule, fileName);
                                }
                            }
                            catch (Exception)
                            {
                                if (System.IO.File.Exists(System.IO.Path.Combine(folderPathModule, fileName)))
                                {
                                    widget_LocalPath = System.IO.Path.Combine(folderPathModule, fileName);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return widget_LocalPath;
            }

            set
            {
                widget_LocalPath = value;
            }
        }
    }

    /// <summary>
    /// A default instance of this value type has null lang and text, which is what SingleOrDefault
    /// returns when the Text properties find no match.
    /// </summary>
    [DataContract]
    public struct Lang_Text
    {
        [DataMember]
        public string lang { get; set; }

        [DataMember]
        public string text { get; set; }
    }


    [DataContract]
    public class WidgetApp
    {
        /// <summary>
        /// Maps the root key WidgetApp, the same key FromJsonToObject reads for the localized
        /// lists.
        /// </summary>
        [DataMember(Name = "WidgetApp")]
        public WidgetAppInfo WidgetAppInfo{ get; set; }
    }
}
