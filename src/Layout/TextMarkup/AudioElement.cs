/*
 * Describes an audio run by its source, an optional identifying Uri and layout settings that stay
 * as raw attribute values. Uri is written to XML only when it holds text, while the remaining
 * attributes are always written.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// An element containing audio content
    /// </summary>
    public class AudioElement : RunElement
    {
        #region Constructor
        /// <summary>
        /// Empty strings rather than null keep Width, Height and Source present on every serialized
        /// element, because XmlSerializer omits only null string attributes.
        /// </summary>
        public AudioElement()
        {
            Width = string.Empty;
            Height = string.Empty;
            Source = string.Empty;
        }
        #endregion Constructor

        #region Kind
        public override ElementKind Kind
        {
            get { return ElementKind.Audio; }
        }
        #endregion Kind

        #region Source

        [XmlAttribute]
        public string Source { get; set; }

        #endregion Source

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

        #region Width

        [XmlAttribute]
        public string Width { get; set; }

        #endregion Width

        #region Height

        [XmlAttribute]
        public string Height { get; set; }

        #endregion Height

        #region Opacity

        /// <summary>
        /// Opacity has no ShouldSerialize method, so it is always written, as 0 unless it has been
        /// assigned.
        /// </summary>
        [XmlAttribute]
        public double Opacity { get; set; }

        #endregion Opacity

        #region Stretch

        /// <summary>
        /// Stretch is always written too, using the enum's default value unless it has been
        /// assigned.
        /// </summary>
        [XmlAttribute]
        public Stretch Stretch { get; set; }

        #endregion Stretch
   }
}
