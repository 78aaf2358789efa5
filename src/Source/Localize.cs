/*
 * Loads translated UI strings from an XML file next to the executable and looks them up by name
 * for one chosen language. GetLocalize calls Init lazily, Init parses the file through
 * Init_ReadXMLFile into the shared static list, and then picks a language by preferring the
 * current UI culture, then the installed UI culture, then the application default. Lookups scan
 * only that language's items and return an empty string when no language or name matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;  // for easy parsing of xml
using System.Windows.Forms.VisualStyles;
using ClonerMetro.HandleException;


namespace ClonerMetro
{
    class Localize
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so all access goes
        /// through its static members.
        /// </summary>
        private Localize()
        { }

        /// <summary>
        /// Left empty so that Init builds the path from the executable's directory plus
        /// _LOCALIZE_FILE_NAME.
        /// </summary>
        static private string _LOCALIZE_FILE = "";
        static private string _LOCALIZE_FILE_NAME = "Cloner.xml";
        static private bool mbInited = false;
        public static List<LOCALIZE_LANG> gLocalizeResourceList = new List<LOCALIZE_LANG>();
        public static int gCurrentLangIndex = -1;  // index into gLocalizeResourceList, -1 = undefined
        public static int gCurrentLangCode = -1;   // LCID 1028, -1 = undefined

        private static void Init()
        {
            if (mbInited)
                return;

            // The flag is set before the file checks, so a missing or unreadable file is not
            // retried on later lookups.
            mbInited = true;

            if (_LOCALIZE_FILE.Length == 0)
            {
                _LOCALIZE_FILE = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + _LOCALIZE_FILE_NAME;
            }

            if (!File.Exists(_LOCALIZE_FILE))
            {
                return;
            }

            Init_ReadXMLFile(_LOCALIZE_FILE);

            gCurrentLangIndex = -1;
            gCurrentLangCode = -1;
            if (gLocalizeResourceList.Count() > 0)
            {
                CultureInfo curLang = CultureInfo.CurrentUICulture;
                CultureInfo installLang = CultureInfo.InstalledUICulture;
                // Order of preference: if the UI culture is 1033 and the list holds only 1041 at
                // index 0, while the installed culture is 1041, the result is index 0 with code
                // 1041.
                int[] matchs = { curLang.LCID, installLang.LCID, AppSetting.DEFAULT_LANG_CODE };

                for (int k = 0; k < matchs.Length; k++)
                {
                    for (int i = 0; i < gLocalizeResourceList.Count(); i++)
                    {
                        if (matchs[k] == gLocalizeResourceList[i].langID)
                        {
                            gCurrentLangIndex = i;
                            // This break leaves only the inner loop, and the check below stops the
                            // outer loop once a match is found.
                            break;
                        }
                    }
                    if (gCurrentLangIndex >= 0)
                        break;
                }
                if (gCurrentLangIndex >= 0)
                    gCurrentLangCode = gLocalizeResourceList[gCurrentLangIndex].langID;
            }

            return;
        }

        static void Init_ReadXMLFile(string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                XDocument doc;
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTD declarations are skipped and no resolver is set, so loading fetches no
                // external resources.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(file, settings))
                {
                    doc = XDocument.Load(reader);
                }

                var lineItems = doc.Descendants("root").Select(header => new
                {
                    lans = header.Descendants("lan")
                });

                LOCALIZE_LANG tempLangItem;
                LOCALIZE_ITEM tempItem;

                foreach (var set in lineItems)
                {
                    foreach (var lan in set.lans)
                    {
                        tempLangItem = new LOCALIZE_LANG();
                        tempLangItem.langID = 0;
                        tempLangItem.itemsList = new System.Collections.ObjectModel.Collection<LOCALIZE_ITEM>();

                        // Descendants walks every depth, so a code element anywhere under lan sets
                        // the ID, and the last one read wins; element names are compared in lower
                        // case.
                        foreach (XElement item in lan.Descendants())
                        {
                            if (item.Name.ToString().ToLower() == "code")
                            {
                                // Non-numeric text throws here, and the catch below ends loading
                                // while keeping the languages already added.
                                tempLangItem.langID = Convert.ToInt32(item.Value);
                            }
                            else if (item.Name.ToString().ToLower() == "item")
                            {
                                tempItem = new LOCALIZE_ITEM();
                                tempItem.localize = "";
                                tempItem.name = "";

                                foreach (var t in item.Descendants())
                                {
                                    if (t.Name.ToString().ToLower() == "name")
                                    {
                                        tempItem.name = t.Value;
                                    }
                                    else if ((t.Name.ToString().ToLower() == ("localizeString").ToLower()))
                                    {
                                        tempItem.localize = t.Value;
                                    }
                                }
                                // An item is kept if either its name or its translation is
                                // non-empty.
                                if (tempItem.name.Length > 0 || tempItem.localize.Length > 0)
                                    tempLangItem.itemsList.Add(tempItem);

                            }
                        }

                        // Languages with no items or a non-positive code are dropped. Duplicate
                        // codes are both added, but Init selects the first of them.
                        if (tempLangItem.itemsList.Count() > 0 && tempLangItem.langID > 0)
                        {
                            gLocalizeResourceList.Add(tempLangItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        static public string GetLocalize(string sID)
        {
            Init();

            // Covers a missing file, an empty list, or no culture match.
            if (gCurrentLangIndex < 0 || gCurrentLangIndex >= gLocalizeResourceList.Count())
                return "";

            // Linear, case-sensitive scan in which the first item with a matching name wins.
            for (int i = 0; i < gLocalizeResourceList[gCurrentLangIndex].itemsList.Count(); i++)
            {
                if (gLocalizeResourceList[gCurrentLangIndex].itemsList[i].name == sID)
                {
                    return gLocalizeResourceList[gCurrentLangIndex].itemsList[i].localize;
                }
            }

            return "";
        }
    }
}
