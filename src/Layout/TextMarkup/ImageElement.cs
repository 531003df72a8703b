/*
 * Describes an image run that takes its name, parent link and click handler from its action base.
 * It adds a source, size, opacity, stretch mode and an optional identifying Uri as XML attributes.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// An element containing image content
    /// </summary>
    public class ImageElement : ActionsElement
    {
        #region Constructor
        /// <summary>
        /// Width, Height and Source start empty rather than null, so XmlSerializer writes them as
        /// empty attributes even when they are unset.
        /// </summary>
        public ImageElement()
        {
            Width = string.Empty;
            Height = string.Empty;
            Source = string.Empty;
        }
        #endregion Constructor

        #region Kind
        public override ElementKind Kind
        {
            get { return ElementKind.Image; }
        }
        #endregion Kind

        #region Source

        [XmlAttribute]
        public string Source { get; set; }

        #endregion Source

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
        /// Opacity and Stretch have no ShouldSerialize method and are always written, as 0 and the
        /// enum's default value unless assigned.
        /// </summary>
        [XmlAttribute]
        public double Opacity { get; set; }

        #endregion Opacity

        #region Stretch

        [XmlAttribute]
        public Stretch Stretch { get; set; }

        #endregion Stretch

        #region Uri

        [XmlAttribute]
        public string Uri { get; set; }

        /// <summary>
        /// The Uri attribute is emitted only when it holds text.
        /// </summary>
        public bool ShouldSerializeUri()
        {
            return !string.IsNullOrEmpty(Uri);
        }

        #endregion Uri
    }
}
