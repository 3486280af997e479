// Small working replacement for SmartLocalization: loads Assets/Resources/Localization/Language.<code>.resx
// and answers its texts by key.
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
    }

    public class LanguageManager
    {
        static LanguageManager instance;
        static int instanceGeneration;

        public string defaultLanguage = "en";
        public SmartCultureInfo CurrentlyLoadedCulture;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null || instanceGeneration != World.generation)
                {
                    instance = new LanguageManager();
                    instanceGeneration = World.generation;
                    instance.ChangeLanguage(instance.defaultLanguage);
                }
                return instance;
            }
        }

        public string GetSystemLanguageEnglishName()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            if (culture.Equals(CultureInfo.InvariantCulture))
                return "Unknown";
            return culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName;
        }

        public void ChangeLanguage(string languageCode)
        {
            XDocument file = XDocument.Load(Application.dataPath + "/Resources/Localization/Language." + languageCode + ".resx");
            texts.Clear();
            foreach (XElement data in file.Root.Elements("data"))
            {
                texts[(string)data.Attribute("name")] = (string)data.Element("value");
            }
            CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode, englishName = new CultureInfo(languageCode).EnglishName };
        }

        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }
    }
}
