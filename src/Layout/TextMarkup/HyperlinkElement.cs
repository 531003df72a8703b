using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// Represents a hyperlink element.  
    /// </summary>
    public class HyperlinkElement : ActionsElement
	{
        #region Constructor
        public HyperlinkElement()
        {
            // Text is not initialised here and stays null until set.
            Uri = string.Empty;
            Target = string.Empty;
            Background = string.Empty;
        }
        #endregion

        #region Kind

        public override ElementKind Kind
        {
            get { return ElementKind.Hyperlink; }
        }

        #endregion Kind

        #region Uri

        /// <summary>
        /// The uri link by which this element can be identified
        /// </summary>
        [XmlAttribute]
        public string Uri { get; set; }

        public bool ShouldSerializeUri()
        {
            return !string.IsNullOrEmpty(Uri);
        }

        #endregion Uri

        #region Target

        /// <summary>
        /// Represents a named destination for this hyperlink; it's just a string that's passed along with the Uri
        /// </summary>
        [XmlAttribute]
        public string Target { get; set; }

        public bool ShouldSerializeTarget()
        {
            return !string.IsNullOrEmpty(Target);
        }

        #endregion Target

        #region Text

        /// <summary>
        /// A simple string element to use, without the need to contain a Run, Paragraph, etc.
        /// </summary>
        [XmlAttribute]
        public string Text { get; set; }

        public bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(Text);
        }

        #endregion Text

        #region Background

        /// <summary>
        /// The background of the hyperlink should it need to be boxed for any reason
        /// </summary>
        public Brush GetBackground()
        {
            Brush result = null;

            // Empty or invalid backgrounds give a transparent brush, so an unboxed hyperlink draws
            // nothing behind it.
            if (!String.IsNullOrEmpty(Background))
            {
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Brush));
                if (converter.CanConvertFrom(typeof(String)))
                {
                    try
                    {
                        result = (Brush)converter.ConvertFromString(Background);
                    }
                    catch
                    {
                        result = null;
                    }
                }
            }

            // This covers a missing converter as well as a failed conversion.
            if (result == null)
            {
                result = new SolidColorBrush(Colors.Transparent);
            }

            return result;
        }

        [XmlAttribute]
        public string Background { get; set; }

        public bool ShouldSerializeBackground()
        {
            return !string.IsNullOrEmpty(Background);
        }

        #endregion Background
    }
}
