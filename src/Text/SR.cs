using System;
using System.Text;

namespace PritaNor.Blaise.Text
{
    /// <summary>
    /// SR : StringResource.
    /// </summary>
    public class SR
    {
        // Fields
        public const string SP = " ";
        /// <summary>
        /// Holds the raw key as given. The lookup happens only in ProvideValue.
        /// </summary>
        string _key;
        string _format;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SR() { }

        /// <summary>
        /// Constructor with key.
        /// </summary>
        /// <param name="key">key.</param>
        public SR( string key)
        {
            Key = key;
        }
        /// <summary>
        /// Constructor with key and format string.
        /// </summary>
        /// <param name="key">key.</param>
        /// <param name="format">format string.</param>
        public SR( string key, string format)
            :this(key)
        {
            // Stored as given, so the "[0]" replacement done by the Format setter does not apply
            // to a format passed here.
            _format = format;
        }

        /// <summary>
        /// Get/Set Key
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Get/Set Format string.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set
            {
                // Empty becomes null, so ProvideValue returns the bare text. "[0]" becomes the
                // string.Format placeholder {0}, so a value written as "Name: [0]" is used as
                // "Name: {0}".
                if (string.IsNullOrEmpty(value))
                    _format = null;
                else
                    _format = value.Replace("[0]", "{0}");
            }
        }

        /// <summary>
        /// Provide Value.
        /// </summary>
        /// <param name="serviceProvider">service provider</param>
        /// <returns>string</returns>
        public object ProvideValue( IServiceProvider serviceProvider)
        {
            // Any exception, such as a malformed format string, returns the key itself instead of
            // failing.
            try
            {
                if (!string.IsNullOrEmpty(_format))
                    return string.Format(_format, TextService.Instance.GetString(this, _key));
                else
                    return TextService.Instance.GetString(this, _key);
            }
            catch
            {
                return _key;
            }
        }

        public static string GetString(string key)
        {
            return TextService.Instance.GetString(key);
        }
        public static string GetString(string key, string format)
        {
            // The looked-up text fills {0} of the caller's format.
            return string.Format(format, TextService.Instance.GetString(key));
        }
        /// <summary>
        /// Get a format string from the Texts.xaml file.
        /// The resulting format string ( value in the xaml file), is used 
        /// in string.Format(%format%, objects)
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="objects">objects</param>
        /// <example>   string help = SR.GetFormattedString("LookupForm-Edit_HelpFormat", lp.EntryName, !string.IsNullOrEmpty(lp.Help) ? lp.Help : "(no help)");</example>
        public static string GetFormattedString(string key, params object[] objects)
        {
            // The looked-up text is the format. A missing key gives "?* key *?", which has no
            // placeholders, so the objects are then ignored.
            return string.Format( SR.GetString(key ), objects);
        }
    }
}
