/*
 * Turns a JSON string into an object of type T as soon as it is constructed, using
 * DataContractJsonSerializer. Two types get extra handling: printer JSON has a key renamed before
 * parsing, and widget app JSON gets its localized text lists rebuilt by a second parse with
 * JavaScriptSerializer. Any exception leaves JsonObject at default(T), so callers see null for
 * class types rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Text;
using System.Linq;

namespace ClonerMetro.Common.JSon
{
    public class FromJsonToObject<T> : GetInfosFromRepository
    {
        protected T jsonObject;
        public T JsonObject
        {
            get
            {
                return jsonObject;
            }
        }

        protected string jsonString = string.Empty;
        public FromJsonToObject(string jSonString)
        {
            jsonString = jSonString;
            Deserialized();   

        }

        protected virtual void Deserialized()
        {
            try
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer =
                    new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));

                // The DevicesInfo data member has no Name, so it binds only to a key spelled
                // DevicesInfo. Renaming the key lets the printer's device block deserialize.
                if ((typeof(T) == (typeof(PrinterInfo))) && jsonString.Contains("Device Info"))
                {
                    jsonString = jsonString.Replace("Device Info", "DevicesInfo");
                }

                System.IO.MemoryStream ms =
                    new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonString));
                T result = (T)deserializer.ReadObject(ms);

                if (typeof(T) == (typeof(WidgetApp)))
                {
                    //Serialize JSon Array of Widget Name
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // Under the WidgetApp key, Name, Short_Description and Long_Description are
                    // arrays of objects keyed by language. Lang_Text expects lang and text
                    // members, so these lists are rebuilt from this generic parse.
                    Dictionary<string, object> items = serializer.DeserializeObject(jsonString) as Dictionary<string, object>;

                    Dictionary<string, object> widgetObj = (Dictionary<string, object>)items["WidgetApp"];
                    ((object)result as WidgetApp).WidgetAppInfo.ListName = GetListLangText((object[])widgetObj["Name"]);

                    ((object)result as WidgetApp).WidgetAppInfo.ListShort_Description = GetListLangText((object[])widgetObj["Short_Description"]);
                    ((object)result as WidgetApp).WidgetAppInfo.ListLong_Description = GetListLangText((object[])widgetObj["Long_Description"]);

                }
                // Assigned only after every step succeeds, so a failure in the widget text pass
                // also discards the result that was already parsed.
                jsonObject = result;

            }
            catch (Exception)
            {
            }
           
        }

        private List<global::ClonerMetro.Common.JSon.Lang_Text> GetListLangText(object[]  widgetArray)
        {
            List<Lang_Text> listLang = new List<Lang_Text>();
            for (int i = 0; i < widgetArray.Count(); i++)
            {
                try
                {
                    // Example: [{"en":"Clock"},{"fr":"Horloge"}] becomes (en, Clock) and (fr,
                    // Horloge). An element that is not an object or has no entry throws here and
                    // is skipped on its own. A null array throws before the loop, and the caller's
                    // catch absorbs it.
                    Dictionary<string, object> langTextPair = (Dictionary<string, object>)widgetArray[i];
                    Lang_Text lang_Text = new Lang_Text();
                    lang_Text.lang = langTextPair.ElementAt(0).Key.ToString();
                    lang_Text.text = langTextPair.ElementAt(0).Value.ToString();
                    listLang.Add(lang_Text);
                }
                catch
                { 
                    
                }
            }

            return listLang;
        }
    }
}
