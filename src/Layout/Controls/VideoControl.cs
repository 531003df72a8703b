using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Control that shows a video.
    /// </summary>
    public class VideoControl : BaseControl
    {
        /// <summary>
        /// These names are the keys into the property table; the getters below look properties up
        /// by them, so renaming one breaks lookup.
        /// </summary>
        internal const string SourceName = "Source";
        internal const string AutoPlayName = "AutoPlay";
        internal const string URIName = "URI";

        /// <summary>
        /// Constructor to create an instance of <see cref="VideoControl"/>
        /// </summary>
        public VideoControl()
        {
        }

        /// <summary>
        /// Initializes the properties of this control
        /// <seealso cref="Property"/>
        /// </summary>
        protected override void InitProperties()
        {
            // The base properties are registered first, so the ones added here come after them in
            // the property list.
            base.InitProperties();

            // Source, AutoPlay and URI all default to empty or false and are never styleable, so a
            // style sheet cannot set them; only the value set on the control itself counts.
            AddProperty(SourceName, new Property<string>(string.Empty)
            {
                IsStyleable = false,
                IsEmptyAllowed = true,
                PropertyEditor = PropertyEditor.File
            });

            AddProperty(AutoPlayName, new Property<bool>(false)
            {
                IsStyleable = false,
                IsEmptyAllowed = true
            });

            AddProperty(URIName, new Property<string>(string.Empty)
            {
                IsStyleable = false,
                IsEmptyAllowed = true
            });
        }

        /// <summary>
        /// Return this control kind
        /// <seealso cref="ControlKind"/>
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.VideoControl; }
        }

        /// <summary>
        /// Points to a media item of type video. 
        /// </summary>
        [Description("Points to a media item of type video")]
        public Property<string> Source
        {
            // The cast gives null if a derived class registers something else under this name, and
            // the members that read Source would then throw.
            get { return GetProperty(SourceName) as Property<string>; }
        }

        /// <summary>
        /// XML serialization. Not intendet any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "Source")]
        public string SourceProperty
        {
            // The XML attribute is the string form of the property, and the setter parses it back
            // through SetValue, so reading and writing go through the same text form.
            get { return Source.ToString(); }
            set { Source.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="SourceProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the source property should be serialized</returns>
        public bool ShouldSerializeSourceProperty()
        {
            // An unchanged Source is left out of the published XML; on load the constructor
            // default applies again, so the result is the same.
            return !Source.HasDefaultValue;
        }

        /// <summary>
        /// Returns the source without having to unbox it as a <see cref="Property{String}"/>: <example><code>Source.TypedValue;</code></example>.
        /// </summary>
        /// <returns>The source of the video</returns>
        public string GetSource()
        {
            return Source.TypedValue;
        }

        /// <summary>
        /// Auto play.
        /// </summary>
        [Description("AutoPlay")]
        public Property<bool> AutoPlay
        {
            get { return GetProperty(AutoPlayName) as Property<bool>; }
        }

        /// <summary>
        /// XML serialization. Not intendet any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "AutoPlay")]
        public string AutoPlayProperty
        {
            // The bool is written as text, so the XML holds the string form of the value rather
            // than a typed xs:boolean.
            get { return AutoPlay.ToString(); }
            set { AutoPlay.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="AutoPlayProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the <c>AutoPlay</c> property should be serialized</returns>
        public bool ShouldSerializeAutoPlayProperty()
        {
            // A false AutoPlay is the default and is not written to the XML.
            return !AutoPlay.HasDefaultValue;
        }

        /// <summary>
        /// Returns the AutoPlayProperty without having to unbox it as a <see cref="Property{Boolean}"/>: <example><code>AutoPlay.TypedValue;</code></example>.
        /// </summary>
        /// <returns>The <see cref="AutoPlayProperty"/> property.</returns>
        public bool GetAutoPlay()
        {
            return AutoPlay.TypedValue;
        }

        /// <summary>
        /// The URI (Uniform Resource Identifier) is a string of characters used to identify a name.
        /// </summary>
        [Description("The URI (Uniform Resource Identifier) is a string of characters used to identify a name or a web resource")]
        public Property<string> URI
        {
            get { return GetProperty(URIName) as Property<string>; }
        }

        /// <summary>
        /// XML serialization. Not intendet any other way.
        /// </summary>
        [XmlAttribute(AttributeName = "URI")]
        public string URIProperty
        {
            get { return URI.ToString(); }
            set { URI.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the <see cref="URIProperty"/> should be serialized to XML (during publication).
        /// </summary>
        /// <returns><c>true</c> if the URI property should be serialized</returns>
        public bool ShouldSerializeURIProperty()
        {
            // An empty URI is the default and is not written to the XML.
            return !URI.HasDefaultValue;
        }

        /// <summary>
        /// Returns the URI without having to unbox it as a <see cref="Property{String}"/>: <example><code>URI.TypedValue;</code></example>.
        /// </summary>
        /// <returns>The URI of this video.</returns>
        public string GetURI()
        {
            return URI.TypedValue;
        }

        /// <summary>
        /// Video has no text of its own, so it gets a font definition built with false rather than
        /// one taken from a style.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
