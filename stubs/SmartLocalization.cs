// Small working replacement for the SmartLocalization plug-in: language files are
// Resources/Localization/Language.<code>.txt, one "Key=Value" a line.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        /// <summary>
        /// A plain object, where the plug-in's LanguageManager is a MonoBehaviour.
        /// </summary>
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        static TextAsset LanguageFile(string languageCode)
        {
            return Resources.Load<TextAsset>("Localization/Language." + languageCode);
        }

        /// <summary>
        /// The machine's language when a language file fits it; otherwise the code is null.
        /// </summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // The plug-in gives null for an unsupported language; this always gives an object and
            // puts null in its code.
            return new SmartCultureInfo { languageCode = LanguageFile(code) != null ? code : null };
        }

        /// <summary>
        /// Loads the language's file and raises OnChangeLanguage.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            texts.Clear();
            foreach (string line in LanguageFile(languageCode).text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
                }
            }
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string value) ? value : null;
        }
    }
}
