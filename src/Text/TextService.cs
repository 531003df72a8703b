/*
 * Gives the whole program one shared entry point for localized strings. The lazily created
 * singleton holds the selected culture and a TextServiceAssembly that does the dictionary lookups.
 * SetLanguage swaps in a new TextServiceAssembly for a new language, and each GetString call
 * passes the selected culture down to it.
 */
using System.Text;
using System.Reflection;
using System.Globalization;

namespace PritaNor.Blaise.Text
{
    public class TextService
    {
        private static CultureInfo _defaultCulture;
        public static CultureInfo DefaultCulture
        {
            // new CultureInfo("") is the invariant culture; the instance is cached, so callers
            // comparing against DefaultCulture get the same object.
            get {
                if (_defaultCulture == null)
                    _defaultCulture = new CultureInfo("");
                return _defaultCulture; 
            }
        }

        CultureInfo selectedLanguage = DefaultCulture;

        TextService()
        {
        }

        TextServiceAssembly _globalTextServiceAssembly;
        static TextService _instance;
        /// <summary>
        /// The first access creates the service and its lookup object; later accesses return the
        /// same instance.
        /// </summary>
        public static TextService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TextService();
                    _instance._globalTextServiceAssembly = new TextServiceAssembly(_instance);
                }
                return _instance;
            }
        }

        public bool SetLanguage(CultureInfo lang)
        {
            // Only the two-letter language code is compared, so after de-DE a call with de-AT
            // returns true without reloading. When the code differs, the new lookup object
            // replaces the old one even if loading failed, and its result is returned.
            if (lang.TwoLetterISOLanguageName != selectedLanguage.TwoLetterISOLanguageName)
            {
                TextServiceAssembly textServiceAssembly = new TextServiceAssembly(this);
                bool success = textServiceAssembly.SelectLanguage(lang);
                _globalTextServiceAssembly = textServiceAssembly;

                selectedLanguage = lang;
                return success;

            }
            return true;
        }
        public CultureInfo SelectedLanguage
        {
            get { return selectedLanguage; }
        }

        public TextServiceAssembly TextServiceAssembly { get { return _globalTextServiceAssembly; } }


        /// <summary>
        /// Get the string for the key in the selected language.
        /// </summary>
        /// <param name="key">Resource Key</param>
        /// <returns></returns>
        public string GetString(string key)
        {
            // Uses the culture chosen by SetLanguage, starting with the invariant culture.
            return _globalTextServiceAssembly.GetString(key, selectedLanguage);
        }
        public string GetLocalizedString(string key)
        {
            return _globalTextServiceAssembly.GetLocalizedString(key, selectedLanguage);
        }

        /// <summary>
        /// Get the string for the key in the selected language.
        /// </summary>
        /// <param name="obj">Requesting object.</param>
        /// <param name="key">Resource Key</param>
        /// <returns></returns>
        public string GetString(object obj, string key)
        {
            return _globalTextServiceAssembly.GetString(key, selectedLanguage );
        }

        static string GetAssemblyName(object obj)
        {
            return obj.GetType().Assembly.GetName().Name;
        }

    }
}
