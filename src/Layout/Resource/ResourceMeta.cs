/*
 * Defines the XML-serializable descriptions of layout resources. These include list wrappers for
 * styles, embedded fonts, font definitions, media, texts, templates and resource sets, along with
 * dictionary-based font resources, field references and a change-event payload. Each wrapper holds
 * one list whose items XmlSerializer writes directly under the root element. Each wrapper also has
 * a SerializeToString / DeserializeFromString pair that converts the whole list to an indented XML
 * string with no declaration and no namespaces, and back again. Most item classes set every
 * property to a default in their constructor and expose ShouldSerialize methods, so XmlSerializer
 * leaves out values equal to that default. On reading, an omitted element keeps its constructor
 * value, so defaults survive the round trip. The dictionary-based resources key entries
 * case-insensitively, give each new instance a fresh Guid, and compare by name and per-key value
 * rather than by Id, Status or Tag.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Resource.Import;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Resource
{
    #region Style

    /// <summary>
    /// Collection of Style resources
    /// </summary>
    [XmlRoot("Styles")]
    public class StylesMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<StyleMeta> _styles = new List<StyleMeta>();

        /// <summary> 
        /// Styles
        /// </summary>
        [XmlElement("Style")]
        public List<StyleMeta> Styles
        {
            get { return _styles; }
            set { _styles = value; }
        }

        /// <summary>
        /// Produces the whole collection as one XML string: a &lt;Styles&gt; root with one
        /// &lt;Style&gt; child per list entry, because XmlElement on the list suppresses a separate
        /// wrapper element.
        /// </summary>
        public String SerializeToString()
        {
            // A new XmlSerializer is built on each call; for the XmlSerializer(Type) constructor
            // the framework caches the generated serializer, so repeated calls do not regenerate
            // code each time.
            var serializer = new XmlSerializer(typeof(StylesMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
            // default xmlns:xsi and xmlns:xsd attributes to the root element.
            emptyNamepsaces.Add("", "");

            // Indent puts each element on its own line, and OmitXmlDeclaration drops the <?xml
            // ...?> header, so the returned text starts directly with the root element.
            var settings = new XmlWriterSettings
                {
                    Encoding = new UnicodeEncoding(false, false),
                    Indent = true,
                    OmitXmlDeclaration = true,
                };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                // Read only after the inner using block has disposed the XmlWriter, which flushes
                // its buffered output; calling ToString inside that block could return incomplete
                // XML.
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Reverses SerializeToString. A null string throws ArgumentNullException from
        /// StringReader. Text that is not well-formed, or whose root is not &lt;Styles&gt;, makes
        /// Deserialize throw InvalidOperationException instead of returning null.
        /// </summary>
        public static StylesMeta DeserializeFromString(String s)
        {
            StylesMeta stylesMeta = null;

            var serializer = new XmlSerializer(typeof (StylesMeta));

            using (var stringReader = new StringReader(s))
            {
                // Default reader settings accept input with or without an XML declaration; item
                // elements that are absent keep the values set by that item's constructor.
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    stylesMeta = (serializer.Deserialize(xmlReader)) as StylesMeta;
                }
            }

            return stylesMeta;
        }
    }

    #endregion

    #region EmbeddedFont

    /// <summary>
    /// One embedded font entry. Each ShouldSerialize method below tells XmlSerializer to omit its
    /// property when that property is null or empty.
    /// </summary>
    public class EmbeddedFontMeta
    {
        /// <summary>
        /// These empty strings are also what deserialization leaves for omitted elements, so a
        /// property that was null when written comes back as "" after a round trip.
        /// </summary>
        public EmbeddedFontMeta()
        {
            Name = "";
            FileName = "";
            Data = "";
        }

        public String Name { get; set; }
        public String FileName { get; set; }
        public String Data { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeFileName()
        {
            return !String.IsNullOrEmpty(FileName);
        }
        public bool ShouldSerializeData()
        {
            return !String.IsNullOrEmpty(Data);
        }
    }

    /// <summary>
    /// Same list-wrapper scheme as StylesMeta, with root &lt;EmbeddedFonts&gt; and one
    /// &lt;EmbeddedFont&gt; element per entry.
    /// </summary>
    [XmlRoot("EmbeddedFonts")]
    public class EmbeddedFontsMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<EmbeddedFontMeta> _embeddedFonts = new List<EmbeddedFontMeta>();

        /// <summary> 
        /// EmbeddedFonts
        /// </summary>
        [XmlElement("EmbeddedFont")]
        public List<EmbeddedFontMeta> EmbeddedFonts
        {
            get { return _embeddedFonts; }
            set { _embeddedFonts = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(EmbeddedFontsMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Like the style version, this throws rather than returning null on malformed text or a
        /// root other than &lt;EmbeddedFonts&gt;.
        /// </summary>
        public static EmbeddedFontsMeta DeserializeFromString(String s)
        {
            EmbeddedFontsMeta embeddedFontsMeta = null;

            var serializer = new XmlSerializer(typeof (EmbeddedFontsMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    embeddedFontsMeta = (serializer.Deserialize(xmlReader)) as EmbeddedFontsMeta;
                }
            }

            return embeddedFontsMeta;
        }
    }

    #endregion EmbeddedFont

    #region FontDefinition

    /// <summary>
    /// FontType defaults to the text "UserDefined" rather than to an empty string, and its
    /// ShouldSerialize check compares against that same text.
    /// </summary>
    public class FontDefinitionMeta
    {
        public FontDefinitionMeta()
        {
            Name = "";
            Language = "";
            FontType = "UserDefined";
            Data = "";
        }

        public String Name { get; set; }
        public String Language { get; set; }
        public String FontType { get; set; }
        public String Data { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeLanguage()
        {
            return !String.IsNullOrEmpty(Language);
        }
        /// <summary>
        /// The comparison ignores case. Example: FontType "userdefined" is omitted, the element is
        /// then absent on reading, and the constructor's "UserDefined" comes back, so the round
        /// trip normalises the casing.
        /// </summary>
        public bool ShouldSerializeFontType()
        {
            return !String.Equals(FontType, "UserDefined", StringComparison.OrdinalIgnoreCase);
        }
        public bool ShouldSerializeData()
        {
            return !String.IsNullOrEmpty(Data);
        }
    }

    /// <summary>
    /// Root &lt;FontDefinitions&gt; with one &lt;FontDefinition&gt; element per entry; the
    /// serialization steps match StylesMeta.
    /// </summary>
    [XmlRoot("FontDefinitions")]
    public class FontDefinitionsMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<FontDefinitionMeta> _fontDefinitions = new List<FontDefinitionMeta>();

        /// <summary> 
        /// FontDefinitions
        /// </summary>
        [XmlElement("FontDefinition")]
        public List<FontDefinitionMeta> FontDefinitions
        {
            get { return _fontDefinitions; }
            set { _fontDefinitions = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(FontDefinitionsMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        public static FontDefinitionsMeta DeserializeFromString(String s)
        {
            FontDefinitionsMeta fontDefinitionsMeta = null;

            var serializer = new XmlSerializer(typeof (FontDefinitionsMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    fontDefinitionsMeta = (serializer.Deserialize(xmlReader)) as FontDefinitionsMeta;
                }
            }

            return fontDefinitionsMeta;
        }
    }

    #endregion FontDefinition

    #region Medium

    /// <summary>
    /// Unlike the other strings, ThumbNail is not set in the constructor. A new or deserialized
    /// entry without a thumbnail therefore holds null rather than "".
    /// </summary>
    public class MediumMeta
    {
        public MediumMeta()
        {
            Name = "";
            Language = "";
            FileName = "";
            MimeType = "";
            Data = "";
        }

        public String Name { get; set; }
        public String Language { get; set; }
        public String FileName { get; set; }
        public String MimeType { get; set; }
        public String Data { get; set; }

        public String ThumbNail { get; set; }
        /// <summary>
        /// Pixel sizes start at 0, which means no size element is written.
        /// </summary>
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeLanguage()
        {
            return !String.IsNullOrEmpty(Language);
        }
        public bool ShouldSerializeFileName()
        {
            return !String.IsNullOrEmpty(FileName);
        }
        public bool ShouldSerializeMimeType()
        {
            return !String.IsNullOrEmpty(MimeType);
        }
        public bool ShouldSerializeData()
        {
            return !String.IsNullOrEmpty(Data);
        }
        public bool ShouldSerializeThumbNail()
        {
            return !String.IsNullOrEmpty(ThumbNail);
        }
        /// <summary>
        /// Only positive sizes are written. A width of -5 is omitted and reads back as 0, so zero
        /// and negative values cannot be told apart after a round trip.
        /// </summary>
        public bool ShouldSerializePixelWidth()
        {
            return PixelWidth > 0;
        }
        public bool ShouldSerializePixelHeight()
        {
            return PixelHeight > 0;
        }
    }

    /// <summary>
    /// Root &lt;Media&gt; with one &lt;Medium&gt; element per entry.
    /// </summary>
    [XmlRoot("Media")]
    public class MediaMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<MediumMeta> _media = new List<MediumMeta>();

        /// <summary> 
        /// Media
        /// </summary>
        [XmlElement("Medium")]
        public List<MediumMeta> Media
        {
            get { return _media; }
            set { _media = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(MediaMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        public static MediaMeta DeserializeFromString(String s)
        {
            MediaMeta mediaMeta = null;

            var serializer = new XmlSerializer(typeof (MediaMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    mediaMeta = (serializer.Deserialize(xmlReader)) as MediaMeta;
                }
            }

            return mediaMeta;
        }
    }

    #endregion Medium

    #region Text

    /// <summary>
    /// Uses the same default rules as FontDefinitionMeta, with TextType in the place of FontType,
    /// including the case-insensitive "UserDefined" check.
    /// </summary>
    public class TextMeta
    {
        public TextMeta()
        {
            Name = "";
            Language = "";
            TextType = "UserDefined";
            Data = "";
        }

        public String Name { get; set; }
        public String Language { get; set; }
        public String TextType { get; set; }
        public String Data { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeLanguage()
        {
            return !String.IsNullOrEmpty(Language);
        }
        public bool ShouldSerializeTextType()
        {
            return !String.Equals(TextType, "UserDefined", StringComparison.OrdinalIgnoreCase);
        }
        public bool ShouldSerializeData()
        {
            return !String.IsNullOrEmpty(Data);
        }
    }

    /// <summary>
    /// Root &lt;Texts&gt; with one &lt;Text&gt; element per entry.
    /// </summary>
    [XmlRoot("Texts")]
    public class TextsMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<TextMeta> _texts = new List<TextMeta>();

        /// <summary> 
        /// Texts
        /// </summary>
        [XmlElement("Text")]
        public List<TextMeta> Texts
        {
            get { return _texts; }
            set { _texts = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(TextsMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        public static TextsMeta DeserializeFromString(String s)
        {
            TextsMeta textsMeta = null;

            var serializer = new XmlSerializer(typeof (TextsMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    textsMeta = (serializer.Deserialize(xmlReader)) as TextsMeta;
                }
            }

            return textsMeta;
        }
    }

    #endregion Text

    #region Template

    /// <summary>
    /// Every string starts empty and Index starts at 0; each of these is the value its
    /// ShouldSerialize method treats as "leave out".
    /// </summary>
    public class TemplateMeta
    {
        public TemplateMeta()
        {
            Name = "";
            Description = "";
            Image = "";
            Index = 0;
            Data = "";
        }

        public String Name { get; set; }
        public String Description { get; set; }
        public String Image { get; set; }
        public int Index { get; set; }
        public String Data { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeDescription()
        {
            return !String.IsNullOrEmpty(Description);
        }
        public bool ShouldSerializeImage()
        {
            return !String.IsNullOrEmpty(Image);
        }
        /// <summary>
        /// Only 0 is treated as the default. Negative indexes are still written, unlike
        /// MediumMeta's pixel sizes, so -1 survives a round trip.
        /// </summary>
        public bool ShouldSerializeIndex()
        {
            return Index != 0;
        }
        public bool ShouldSerializeData()
        {
            return !String.IsNullOrEmpty(Data);
        }
    }

    /// <summary>
    /// Root &lt;Templates&gt; with one &lt;Template&gt; element per entry.
    /// </summary>
    [XmlRoot("Templates")]
    public class TemplatesMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<TemplateMeta> _templates = new List<TemplateMeta>();

        /// <summary> 
        /// Templates
        /// </summary>
        [XmlElement("Template")]
        public List<TemplateMeta> Templates
        {
            get { return _templates; }
            set { _templates = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(TemplatesMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        public static TemplatesMeta DeserializeFromString(String s)
        {
            TemplatesMeta templatesMeta = null;

            var serializer = new XmlSerializer(typeof (TemplatesMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    templatesMeta = (serializer.Deserialize(xmlReader)) as TemplatesMeta;
                }
            }

            return templatesMeta;
        }
    }

    #endregion Template

    #region ResourceSet

    public class ResourceSetMeta
    {
        /// <summary>
        /// The numeric defaults (4 page items, an 800 by 600 design size) and the "Auto" resize
        /// mode are repeated literally in the ShouldSerialize checks below. Changing one here
        /// without its check would write values equal to the new default, and silently turn values
        /// equal to the old default back into the new one on reading.
        /// </summary>
        public ResourceSetMeta()
        {
            Name = "";
            NumberOfPageItems = 4;
            DesignWidth = 800;
            DesignHeight = 600;
            ResizeMode = "Auto";
            Condition = "";
            IntroPage = "";
            ReceiptPage = "";
            Style = "";
            RequiredStyle = false;
            AbortPage = "";
        }

        public String Name { get; set; }
        public int NumberOfPageItems { get; set; }
        public int DesignWidth { get; set; }
        public int DesignHeight { get; set; }

        public String ResizeMode { get; set; }

        public String Condition { get; set; }
        public String IntroPage { get; set; }
        public String ReceiptPage { get; set; }
        public String Style { get; set; }
        public bool RequiredStyle { get; set; }
        public String AbortPage { get; set; }

        public bool ShouldSerializeName()
        {
            return !String.IsNullOrEmpty(Name);
        }
        public bool ShouldSerializeNumberOfPageItems()
        {
            // Example: NumberOfPageItems 4 writes nothing and reads back as 4. A value of 0 is
            // written as an element, because only 4 counts as the default.
            return NumberOfPageItems != 4;
        }
        public bool ShouldSerializeDesignWidth()
        {
            return DesignWidth != 800;
        }
        public bool ShouldSerializeDesignHeight()
        {
            return DesignHeight != 600;
        }
        public bool ShouldSerializeResizeMode()
        {
            // The comparison ignores case, so "auto" is omitted too and reads back as "Auto".
            return !String.Equals(ResizeMode, "Auto", StringComparison.OrdinalIgnoreCase);
        }
        public bool ShouldSerializeCondition()
        {
            return !String.IsNullOrEmpty(Condition);
        }
        public bool ShouldSerializeIntroPage()
        {
            return !String.IsNullOrEmpty(IntroPage);
        }
        public bool ShouldSerializeReceiptPage()
        {
            return !String.IsNullOrEmpty(ReceiptPage);
        }
        public bool ShouldSerializeStyle()
        {
            // Because this check never returns false, an empty Style still produces an empty
            // <Style /> element in every serialized resource set.
            return true; // Always serialize
        }
        public bool ShouldSerializeRequiredStyle()
        {
            // RequiredStyle false is written out explicitly rather than left to the constructor
            // default on reading.
            return true; // Always serialize
        }
        public bool ShouldSerializeAbortPage()
        {
            return !String.IsNullOrEmpty(AbortPage);
        }
    }

    /// <summary>
    /// Root &lt;ResourceSets&gt; with one &lt;ResourceSet&gt; element per entry.
    /// </summary>
    [XmlRoot("ResourceSets")]
    public class ResourceSetsMeta
    {
        // Temporary storage during serialization / deserialization to Xml 
        private List<ResourceSetMeta> _resourceSets = new List<ResourceSetMeta>();

        /// <summary> 
        /// ResourceSets
        /// </summary>
        [XmlElement("ResourceSet")]
        public List<ResourceSetMeta> ResourceSets
        {
            get { return _resourceSets; }
            set { _resourceSets = value; }
        }

        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(ResourceSetsMeta));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        public static ResourceSetsMeta DeserializeFromString(String s)
        {
            ResourceSetsMeta resourceSetsMeta = null;

            var serializer = new XmlSerializer(typeof (ResourceSetsMeta));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    resourceSetsMeta = (serializer.Deserialize(xmlReader)) as ResourceSetsMeta;
                }
            }

            return resourceSetsMeta;
        }
    }

    #endregion ResourceSet

    /// <summary>
    /// Immutable event data: every value is fixed by the constructor and exposed only through
    /// get-only properties.
    /// </summary>
    public class ResourceDatabaseChangedEventArgs : EventArgs
    {
        readonly String _fileName;
        readonly String _projectName;
        readonly bool _fileReferenceChanged; 
        readonly ResourceFileNameOrigin _origin;
        readonly ResourceFileChangeType _changeType;

        /// <summary>
        /// origin may be left out, in which case it becomes ResourceFileNameOrigin.Unknown.
        /// </summary>
        public ResourceDatabaseChangedEventArgs(String fileName, String projectName,
           Boolean fileReferenceChanged, ResourceFileChangeType changeType, ResourceFileNameOrigin origin = ResourceFileNameOrigin.Unknown)
        {
            _fileName = fileName;
            _projectName = projectName;
            _fileReferenceChanged = fileReferenceChanged;
            _changeType = changeType;
            _origin = origin;
        }

        public String FileName
        {
            get { return _fileName; }
        }
        public String ProjectName
        {
            get { return _projectName; }
        }
        public bool FileReferenceChanged
        {
            get { return _fileReferenceChanged; }
        }
        public ResourceFileChangeType ChangeType
        {
            get { return _changeType; }
        }
        /// <summary>
        /// Derived rather than stored: true only when ChangeType is ResourceFileChangeType.Changed.
        /// Any other change type reports false, whatever FileReferenceChanged holds.
        /// </summary>
        public bool ContentChanged
        {
            get { return _changeType == ResourceFileChangeType.Changed; }
        }
        public ResourceFileNameOrigin Origin
        {
            get { return _origin; }
        }
    }

    /// <summary>
    /// Embedded font resource: EmbeddedFont values in a dictionary keyed by string, plus a name, an
    /// id, and the runtime-only Status and Tag.
    /// </summary>
    [ Serializable, XmlRoot("EmbeddedFont")]
    public class ResourceEmbeddedFont : SerializableDictionary<String, EmbeddedFont>
    {
        String _name;
        Guid _id;

        /// <summary>
        /// The default constructor keys entries with ordinal case-insensitive comparison, so "abc"
        /// and "ABC" address the same entry. A new instance gets a fresh Guid and starts as
        /// NotAvailable.
        /// </summary>
        public ResourceEmbeddedFont()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            _name = "";
            _id = Guid.NewGuid();
            Status = ResourceStatus.NotAvailable;
        }

        // Constructor to handle deserialization
        public ResourceEmbeddedFont(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Only Name is read here, because GetObjectData adds only Name on top of the base
            // data. The Id is not stored, so each deserialized instance gets a new Guid and is
            // marked Available.
            _name = (string)info.GetValue("Name", typeof(string));
            _id = Guid.NewGuid();
            Status = ResourceStatus.Available;
        }

        /// <summary>
        /// Calls the base first so the dictionary entries are written, then adds Name under the
        /// same key string that the deserialization constructor reads. The two strings must stay
        /// identical.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Name", _name);
        }

        /// <summary>
        /// The copy is built through the default constructor, so it gets its own new Id and
        /// case-insensitive keys. Each value is copied with its own Clone, Tag is not copied, and
        /// the copy is Available whatever the source's status.
        /// </summary>
        public ResourceEmbeddedFont Clone()
        {
            var clone = new ResourceEmbeddedFont();
            clone.Name = Name;
            foreach (var key in Keys)
            {
                clone.Add(key, this[key].Clone());
            }
            clone.Status = ResourceStatus.Available;
            
            return clone;
        }

        /// <summary>
        /// Equality looks only at Name (compared case-sensitively) and the entries. Id, Status and
        /// Tag are ignored, so a Clone equals its source as long as each cloned value equals its
        /// original.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceEmbeddedFont)
            {
                var resourceEmbeddedFont = obj as ResourceEmbeddedFont;

                // Equal counts plus every key of obj being found here mean both dictionaries hold
                // the same key set, so walking one direction is enough.
                var result = resourceEmbeddedFont.Name == Name && resourceEmbeddedFont.Keys.Count == Keys.Count;

                if (result)
                {
                    foreach (var item in resourceEmbeddedFont.Keys)
                    {
                        // The lookup uses this dictionary's comparer. With the default
                        // case-insensitive one, a key "ABC" in obj matches "abc" here.
                        if (!ContainsKey(item))
                            return false;
                        if (!resourceEmbeddedFont[item].Equals(this[item]))
                            return false;
                    }
                }

                return result;
            }
            return false;
        }

        // Properties for xml serialization and deserialization
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// XmlIgnore keeps Status and Tag out of XML; they exist only at runtime.
        /// </summary>
        [XmlIgnore]
        public ResourceStatus Status { get; set; }
        
        [XmlIgnore] 
        public Object Tag { get; set; }
    }

    /// <summary>
    /// Describes a single field by name, description and DataType. It can be serialized to its own
    /// &lt;FieldReference&gt; XML document.
    /// </summary>
    [Serializable, XmlRoot("FieldReference")]
    public class ResourceFieldReference
    {
        String _name;
        String _description;
        DataType _fieldType;

        /// <summary>
        /// A new reference starts with an empty name and description, DataType.String and
        /// NotAvailable. Clone and the clipboard path both produce Available instances instead.
        /// </summary>
        public ResourceFieldReference()
        {
            _name = "";
            _description = "";
            _fieldType = DataType.String;
            Status = ResourceStatus.NotAvailable;
        }

        /// <summary>
        /// Copies only the three persisted values; Tag stays null on the copy.
        /// </summary>
        public ResourceFieldReference Clone()
        {
            return new ResourceFieldReference
                       {
                           Name = Name,
                           Description = Description,
                           FieldType = FieldType,
                           Status = ResourceStatus.Available
                       };
        }


        /// <summary>
        /// Compares Name, Description and FieldType only, so Status and Tag never affect equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceFieldReference)
            {
                var resourceFieldReference = obj as ResourceFieldReference;

                return resourceFieldReference.Name == Name && resourceFieldReference.Description == Description && resourceFieldReference.FieldType == FieldType;
            }
            return false;
        }
        
        /// <summary>
        /// Same recipe as the list wrappers, but the root is a single &lt;FieldReference&gt;
        /// element holding Name, Description and FieldType.
        /// </summary>
        public String SerializeToString()
        {
            var serializer = new XmlSerializer(typeof(ResourceFieldReference));
            var emptyNamepsaces = new XmlSerializerNamespaces();
            emptyNamepsaces.Add("", "");

            var settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = true,
                OmitXmlDeclaration = true,
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, this, emptyNamepsaces);
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// The result has Status NotAvailable, because XmlSerializer goes through the default
        /// constructor and Status is not in the XML.
        /// </summary>
        public static ResourceFieldReference DeserializeFromString(String s)
        {
            ResourceFieldReference resourceFieldReference = null;

            var serializer = new XmlSerializer(typeof (ResourceFieldReference));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    resourceFieldReference = (serializer.Deserialize(xmlReader)) as ResourceFieldReference;
                }
            }

            return resourceFieldReference;
        }

        // Properties to support xml serialization and deserialization
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DataType FieldType
        {
            get { return _fieldType; }
            set { _fieldType = value; }
        }

        /// <summary>
        /// Get-only, so XmlSerializer skips it. It returns the enum member's name; for example,
        /// DataType.String gives "String".
        /// </summary>
        public String FieldTypeName
        {
            get { return _fieldType.ToString(); }
        }

        [XmlIgnore]
        public ResourceStatus Status { get; set; }

        [XmlIgnore] 
        public Object Tag { get; set; }
    }
    /// <summary>
    /// Carries only the name, description and type of a field reference in a type marked
    /// Serializable; Status and Tag are not kept.
    /// </summary>
    [Serializable]
    public class ClipboardResourceFieldReference
    {
        String _name;
        String _description;
        DataType _fieldType;

        /// <summary>
        /// Copies the values at once. Strings and the enum are not affected by later edits to the
        /// source. A null argument throws NullReferenceException.
        /// </summary>
        public ClipboardResourceFieldReference(ResourceFieldReference resourceFieldReference)
        {
            _name = resourceFieldReference.Name;
            _description = resourceFieldReference.Description;
            _fieldType = resourceFieldReference.FieldType;
        }

        /// <summary>
        /// Each call builds a new Available reference, so two calls give two distinct objects that
        /// are Equals-equal.
        /// </summary>
        public ResourceFieldReference GetResourceFieldReference()
        {
            return new ResourceFieldReference
                {
                    Name = _name, 
                    Description = _description, 
                    FieldType = _fieldType,
                    Status = ResourceStatus.Available
                };
        }
    }

    /// <summary>
    /// Adds an explicit IEnumerable&lt;string&gt; view over the list. A plain foreach still yields
    /// ResourceFieldReference items; the string view is reached only through a reference typed as
    /// IEnumerable&lt;string&gt;.
    /// </summary>
    public class ResourceFieldReferenceCollection : List<ResourceFieldReference>, IEnumerable<String>
    {
        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            // Wraps the list's own enumerator and maps each item through rf => rf.Name, so names
            // come out in list order.
            return new ExplicitEnumeratorConvertor<ResourceFieldReference, string>(rf => rf.Name, GetEnumerator());
        }
    }

    /// <summary>
    /// Font definition resource: StyleableFontDefinition values keyed by string, plus a name,
    /// FontType, id, Status and Tag. Unlike ResourceEmbeddedFont, it has no Serializable attribute
    /// or serialization constructor.
    /// </summary>
    public class ResourceFontDefinition : Dictionary<String, StyleableFontDefinition>
    {
        String _name;
        Guid _id;
        FontType _fontType;

        /// <summary>
        /// Keys are compared ordinally without regard to case. A new instance starts with
        /// FontType.None, a fresh Guid and NotAvailable.
        /// </summary>
        public ResourceFontDefinition()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            _name = "";
            _id = Guid.NewGuid();
            _fontType = FontType.None;
            Status = ResourceStatus.NotAvailable;
        }

        /// <summary>
        /// Works like ResourceEmbeddedFont.Clone but also carries FontType over. The copy still
        /// gets a new Id and is marked Available.
        /// </summary>
        public ResourceFontDefinition Clone()
        {
            var clone = new ResourceFontDefinition();
            clone.Name = Name;
            clone.FontType = FontType;
            foreach (var key in Keys)
            {
                clone.Add(key, this[key].Clone());
            }
            clone.Status = ResourceStatus.Available;

            return clone;
        }

        /// <summary>
        /// Same scheme as ResourceEmbeddedFont.Equals, with FontType added to the check before the
        /// entries are walked.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceFontDefinition)
            {
                var resourceFontDefinition = obj as ResourceFontDefinition;

                var result = resourceFontDefinition.Name == Name && resourceFontDefinition.FontType == FontType && resourceFontDefinition.Keys.Count == Keys.Count;

                if (result)
                {
                    foreach (var item in resourceFontDefinition.Keys)
                    {
                        if (!ContainsKey(item))
                            return false;
                        if (!resourceFontDefinition[item].Equals(this[item]))
                            return false;
                    }
                }

                return result;
            }
            return false;
        }

        /// <summary>
        /// Compares two definitions whose default-language entries may sit under different keys.
        /// The two default entries are compared with each other, and every other key of the second
        /// must exist in the first with an equal value. Example: first {"en": A, "fr": B} with
        /// "en", second {"de": A, "fr": B} with "de". Names, types and counts match, A equals A,
        /// and "fr" matches, so the result is true.
        /// </summary>
        public static bool Equals(ResourceFontDefinition resourceFontDefinition1, ResourceFontDefinition resourceFontDefinition2, 
            String defaultLanguage1, String defaultLanguage2)
        {
            var result = resourceFontDefinition2.Name == resourceFontDefinition1.Name && resourceFontDefinition2.FontType == resourceFontDefinition1.FontType && resourceFontDefinition2.Keys.Count == resourceFontDefinition1.Keys.Count;

            if (result)
            {
                // The indexers throw KeyNotFoundException if either default language is missing
                // from its dictionary, so callers must pass keys that are present.
                result = resourceFontDefinition1[defaultLanguage1].Equals(resourceFontDefinition2[defaultLanguage2]);
                if (result)
                {
                    foreach (var item in resourceFontDefinition2.Keys)
                    {
                        // The second's default key is skipped here because its value was already
                        // compared just above.
                        if (item != defaultLanguage2)
                        {
                            if (!resourceFontDefinition1.ContainsKey(item))
                                return false;
                            if (!resourceFontDefinition2[item].Equals(resourceFontDefinition1[item]))
                                return false;
                        }
                    }
                }
            }

            return result;
        }


        // Properties for xml serialization and deserialization
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public FontType FontType
        {
            get { return _fontType; }
            set { _fontType = value; }
        }

        /// <summary>
        /// Status and Tag are runtime state excluded from XML by XmlIgnore; Equals and Clone do not
        /// copy or compare Tag.
        /// </summary>
        [XmlIgnore]
        public ResourceStatus Status { get; set; }

        [XmlIgnore] 
        public Object Tag { get; set; }
    }
}
