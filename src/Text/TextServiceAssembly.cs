/*
 * Looks up texts for a key in two XAML dictionaries stored beside the executing assembly: a
 * standard one and one for the selected language. The standard dictionary is loaded on first use;
 * the language dictionary is replaced whenever SelectLanguage gets a new culture. GetString
 * prefers the language text, falls back to the standard text, and otherwise returns a visible
 * marker. Returned texts have escaped line breaks turned into real ones.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.IO;

namespace PritaNor.Blaise.Text
{
    public class TextServiceAssembly
    {
        const string CATEGORY = "Localization";

        string _assemblyName;

        TextDictionary rdDefault;
        TextDictionary rdSelected;
        CultureInfo selectedLanguage = TextService.DefaultCulture;

        public TextServiceAssembly( object obj )
        {
            _assemblyName = GetAssemblyName(obj);
        }

        public TextServiceAssembly(Assembly ass)
        {
            _assemblyName = ass.GetName().Name;
        }

        public CultureInfo SelectedLanguage
        {
            get { return selectedLanguage; }
        }

        public string GetLocalizedString(string key, CultureInfo lang)
        {
            // Reading RDStandard forces the standard dictionary to load before any lookup.
            RDStandard.ToString(); // make sure standard is loaded
            SelectLanguage(lang );
            // Returns null instead of a fallback, so callers can tell a missing translation from a
            // standard text; with the default culture rdSelected is null, so this always returns
            // null.
            if (rdSelected != null && rdSelected.Contains(key))
            {
               return  EncodeReturns( rdSelected[key] );
            }
            // text not present in local resourcedictionary
            return null;
        }
        /// <summary>
        /// Get an user presentable string from the Texts file
        /// </summary>
        /// <param name="key">resource key</param>
        /// <param name="lang">langauge</param>
        /// <returns></returns>
        public string GetString(string key, CultureInfo lang)
        {
            RDStandard.ToString(); // make sure standard is loaded
            SelectLanguage(lang );
            if (rdSelected != null)
            {
                if (rdSelected.Contains(key))
                {
                   return  EncodeReturns( rdSelected[key] );
                }
                Trace.WriteLine(string.Format("key {0} in language {1} not found", key, selectedLanguage), CATEGORY);
            }
            string text;
            // For the invariant culture rdSelected is null, so only the standard dictionary is
            // searched. An empty standard text is not null and comes back as "".
            RDStandard.TryGetValue(key, out text);
            if (text != null)
            return  EncodeReturns( text );

            Trace.WriteLine( string.Format("ERROR -Key {0} not found in Standard Language", key), CATEGORY );
            // A key found nowhere gives a marker, for example "?* Save *?" for the key Save.
            return "?* " + key + " *?";
        }

        public TextDictionary RDStandard
        {
            get
            {
                if (rdDefault == null)
                {
                    rdDefault = new TextDictionary();
                    // For C:\bin\App.dll this reads C:\bin\App.Texts.xaml.
                    string filename = string.Format("{0}Texts.xaml", Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "") );
                    Trace.WriteLine("Message: Language file " + filename + " loaded from disk");
                    try
                    {
                        rdDefault.LoadFile2(filename);
                    }
                    catch(Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(
                            string.Format("Error in loading standard texts for {0} : {1}", _assemblyName, ex.Message ));
                    }
                }
                return rdDefault;
            }
        }

        public TextDictionary RDLanguage
        {
            get { return rdSelected; }
        }

        internal bool SelectLanguage(CultureInfo language)
        {
            // Both comparisons are reference checks, so the language dictionary is cleared only
            // when the cached DefaultCulture object itself is passed.
            if (language == TextService.DefaultCulture)
            {
                this.rdSelected = null;
                return true;
            }

            if (selectedLanguage == language)
                return true;
            selectedLanguage = language;
            TextDictionary rdSelected = new TextDictionary();
            // rdSelected is replaced only on a successful load; on failure the previous dictionary
            // stays.
            if (rdSelected.LoadLanguage(selectedLanguage))
            {
                this.rdSelected = rdSelected;
                return true;
            }
            return false;
        }

        public static string GetLanguageCode(CultureInfo lang)
        {
            if (lang == null)
                return TextService.DefaultCulture.TwoLetterISOLanguageName;
            else
                return lang.TwoLetterISOLanguageName;
        }

        public static string GetAssemblyName(object obj)
        {
            return obj.GetType().Assembly.GetName().Name;
        }

        public static string EncodeReturns( string text )
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            // Turns the two-character sequence backslash-n in a stored text into a newline; null
            // or empty input gives "".
            return text.Replace("\\n", "\n");
        }
    }
}
