/*
 * Holds six font settings (family, size, bold, italic, underline and colour), each wrapped in a
 * Property that either inherits the current value or carries an explicit one. XmlSerializer reads
 * and writes the class through string-typed attribute bridges. The ShouldSerialize methods let it
 * skip inheriting settings, so the compact XML holds only explicit values. Equality compares that
 * XML string. Style application and resource lookups, counts, renames and deletes are forwarded to
 * the individual Property objects. Style-element work covers all six settings, while embedded-font
 * work touches only Family.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Six font settings. Each either inherits the current value or holds an explicit one, and only
    /// explicit ones are serialized.
    /// </summary>
    [XmlRoot("FontDefinition")]
    public class StyleableFontDefinition
    {
        #region declarations
        /// <summary>
        /// These names are set as each Property's Name and also passed as the property name when
        /// collecting resource references.
        /// </summary>
        public const string FamilyName = "Family";
        public const string SizeName = "Size";
        public const string BoldName = "Bold";
        public const string ItalicName = "Italic";
        public const string UnderlineName = "Underline";
        public const string ColorName = "Color";

        #region family
        /// <summary>
        /// Hidden from XmlSerializer because the typed Property is written through the string
        /// FamilyProperty below; all six settings follow this same pairing.
        /// </summary>
        [XmlIgnore]
        public Property<string> Family { get; set; }

        /// <summary>
        /// The XML attribute is a string bridge to the Property. Reading parses the text through
        /// Property.SetValue.
        /// </summary>
        [XmlAttribute(AttributeName = "Family")]
        public string FamilyProperty
        {
            // Family is assigned by both constructors, so it is non-null here unless a caller has
            // replaced it through the public setter.
            get { return Family.ToString(); }
            // During deserialization the parameterless constructor has already created Family in
            // its inheriting state, so this call only needs to apply the parsed text.
            set { Family.SetValue(value); }
        }
        /// <summary>
        /// XmlSerializer calls this to decide whether to write the attribute. An inherited value is
        /// omitted, and on reading the parameterless constructor leaves it inheriting.
        /// </summary>
        public bool ShouldSerializeFamilyProperty()
        {
            return !Family.UseCurrent;
        }
        #endregion

        #region size
        [XmlIgnore]
        public Property<int> Size { get; set; }

        /// <summary>
        /// Same bridge as Family: the int travels as text, so the accepted and produced format is
        /// whatever Property&lt;int&gt; uses in ToString and SetValue.
        /// </summary>
        [XmlAttribute(AttributeName = "Size")]
        public string SizeProperty
        {
            get { return Size.ToString(); }
            set { Size.SetValue(value); }
        }

        /// <summary>
        /// XmlSerializer finds this method by the name pattern ShouldSerialize plus the member
        /// name, so renaming SizeProperty without renaming this method would make Size always be
        /// written.
        /// </summary>
        public bool ShouldSerializeSizeProperty()
        {
            return !Size.UseCurrent;
        }
        #endregion

        #region bold
        [XmlIgnore]
        public Property<bool> Bold { get; set; }

        /// <summary>
        /// Bold, Italic and Underline each carry a bool through the same string bridge, and each
        /// has its own ShouldSerialize method.
        /// </summary>
        [XmlAttribute(AttributeName = "Bold")]
        public string BoldProperty
        {
            get { return Bold.ToString(); }
            set { Bold.SetValue(value); }
        }

        public bool ShouldSerializeBoldProperty()
        {
            return !Bold.UseCurrent;
        }
        #endregion

        #region italic
        [XmlIgnore]
        public Property<bool> Italic { get; set; }

        [XmlAttribute(AttributeName = "Italic")]
        public string ItalicProperty
        {
            get { return Italic.ToString(); }
            set { Italic.SetValue(value); }
        }

        public bool ShouldSerializeItalicProperty()
        {
            return !Italic.UseCurrent;
        }
        #endregion

        #region underline
        [XmlIgnore]
        public Property<bool> Underline { get; set; }

        [XmlAttribute(AttributeName = "Underline")]
        public string UnderlineProperty
        {
            get { return Underline.ToString(); }
            set { Underline.SetValue(value); }
        }

        public bool ShouldSerializeUnderlineProperty()
        {
            return !Underline.UseCurrent;
        }
        #endregion

        #region color
        [XmlIgnore]
        public Property<Color> Color { get; set; }

        /// <summary>
        /// The attribute text goes to Color.SetValue, and the constructor builds Color values from
        /// a default string, so a colour round-trips as text.
        /// </summary>
        [XmlAttribute(AttributeName = "Color")]
        public string ColorProperty
        {
            get { return Color.ToString(); }
            set { Color.SetValue(value); }
        }

        public bool ShouldSerializeColorProperty()
        {
            return !Color.UseCurrent;
        }
        #endregion

        #endregion
        #region constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. Passing false starts every setting
        /// inheriting, which is why attributes missing from the XML stay inheriting after a read.
        /// </summary>
        public StyleableFontDefinition()
            : this(false)
        {
        }

        /// <summary>
        /// With initDefault, every setting is explicit and cannot inherit. Without it, every
        /// setting inherits. The defaults are passed in both cases.
        /// </summary>
        public StyleableFontDefinition(bool initDefault)
        {
            // IsCurrentable is the inverse of initDefault. For example, new
            // StyleableFontDefinition(true) gives every property IsCurrentable = false, and the
            // parameterless constructor gives true. Name is set from the constants so resource
            // references can identify the setting.
            Family = new Property<string>(ResourceDatabase.DefaultFontFamily) { IsCurrentable = !initDefault, Name = FamilyName };
            Size = new Property<int>(ResourceDatabase.DefaultFontSize) { IsCurrentable = !initDefault, Name = SizeName };
            Bold = new Property<bool>(ResourceDatabase.DefaultFontBold) { IsCurrentable = !initDefault, Name = BoldName };
            Italic = new Property<bool>(ResourceDatabase.DefaultFontItalic) { IsCurrentable = !initDefault, Name = ItalicName };
            Underline = new Property<bool>(ResourceDatabase.DefaultFontUnderline) { IsCurrentable = !initDefault, Name = UnderlineName };
            // The colour is parsed from the default string separately here and in the explicit
            // branch below.
            Color = new Property<Color>(new Color(ResourceDatabase.DefaultFontColorString)) { IsCurrentable = !initDefault, Name = ColorName };

            // The Properties must exist, with their Name and IsCurrentable set, before this branch
            // puts them into an explicit or inheriting state.
            if (initDefault)
            {
                // The same defaults passed to the Property constructors are set again here as
                // explicit values, so they count as explicit for this all-explicit case.
                Family.SetTypedExplicit(ResourceDatabase.DefaultFontFamily);
                Size.SetTypedExplicit(ResourceDatabase.DefaultFontSize);
                Bold.SetTypedExplicit(ResourceDatabase.DefaultFontBold);
                Italic.SetTypedExplicit(ResourceDatabase.DefaultFontItalic);
                Underline.SetTypedExplicit(ResourceDatabase.DefaultFontUnderline);
                Color.SetTypedExplicit(new Color(ResourceDatabase.DefaultFontColorString));
            }
            else
            {
                // Each setting is switched to the inheriting state. After this, IsCurrent is
                // expected to be true for a freshly built default instance.
                Family.SetCurrent();
                Size.SetCurrent();
                Bold.SetCurrent();
                Italic.SetCurrent();
                Underline.SetCurrent();
                Color.SetCurrent();
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// The result comes from the parameterless constructor, so its Properties start inheriting
        /// and with IsCurrentable true, whatever the source instance was built with.
        /// </summary>
        public StyleableFontDefinition Clone()
        {
            // Starts from an instance whose settings all inherit, then copies each property over.
            StyleableFontDefinition result = new StyleableFontDefinition();

            // Each property copies into the matching property on result, with the same false
            // argument for all six.
            Family.CopyTo(result.Family, false);
            Size.CopyTo(result.Size, false);
            Bold.CopyTo(result.Bold, false);
            Italic.CopyTo(result.Italic, false);
            Underline.CopyTo(result.Underline, false);
            Color.CopyTo(result.Color, false);

            return result;
        }

        /// <summary>
        /// A null obj fails the is test and gives false. Each call builds two XmlSerializers and
        /// two strings. Example: if one instance has only Bold explicit and the other has every
        /// setting inheriting, their strings differ and the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Compares the serialized XML, which holds only explicit values. Two definitions where
            // everything inherits are therefore equal.
            return (obj is StyleableFontDefinition) && ((obj as StyleableFontDefinition).SerializeToString().Equals(this.SerializeToString()));
        }

        /// <summary>
        /// True only when all six settings inherit.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                // Every setting is checked. One explicit value, such as a Size set explicitly,
                // makes the whole definition not current.
                return
                    (Family.UseCurrent) &&
                    (Size.UseCurrent) &&
                    (Bold.UseCurrent) &&
                    (Italic.UseCurrent) &&
                    (Underline.UseCurrent) &&
                    (Color.UseCurrent);
            }
        }

        /// <summary>
        /// The same style object is handed to each setting in a fixed order. What each Property
        /// takes from it is decided inside Property.ApplyStyle.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            Family.ApplyStyle(style);
            Size.ApplyStyle(style);
            Bold.ApplyStyle(style);
            Italic.ApplyStyle(style);
            Underline.ApplyStyle(style);
            Color.ApplyStyle(style);
        }

        /// <summary>
        /// Checks all six properties for any resource kind. resourceInfo is not passed on.
        /// </summary>
        public bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo = null)
        {
            // Checks stop at the first property that reports a match. The remaining properties are
            // not queried.
            if (Family.HasResource(resourceKind, resourceName, null)) return true;
            if (Size.HasResource(resourceKind, resourceName, null)) return true;
            if (Bold.HasResource(resourceKind, resourceName, null)) return true;
            if (Italic.HasResource(resourceKind, resourceName, null)) return true;
            if (Underline.HasResource(resourceKind, resourceName, null)) return true;
            if (Color.HasResource(resourceKind, resourceName, null)) return true;

            // Reached only when none of the six properties reports the resource.
            return false;
        }

        public int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo = null)
        {
            // Example: a style element referenced by both Family and Color gives 1 + 1 = 2 when
            // each Property reports one reference. The same name asked for as an EmbeddedFont
            // looks only at Family.
            int result = 0;

            // Style element references can sit on any setting, embedded fonts only on Family. Any
            // other kind counts 0.
            if (resourceKind == ResourceKind.StyleElement)
            {
                result += Family.GetResourceReferenceCount(resourceKind, resourceName, null);
                result += Size.GetResourceReferenceCount(resourceKind, resourceName, null);
                result += Bold.GetResourceReferenceCount(resourceKind, resourceName, null);
                result += Italic.GetResourceReferenceCount(resourceKind, resourceName, null);
                result += Underline.GetResourceReferenceCount(resourceKind, resourceName, null);
                result += Color.GetResourceReferenceCount(resourceKind, resourceName, null);
            }
            else if (resourceKind == ResourceKind.EmbeddedFont)
            {
                result += Family.GetResourceReferenceCount(resourceKind, resourceName, null);
            }

            return result;
        }

        /// <summary>
        /// Nothing is returned. Matches accumulate in the caller-supplied result list, which is
        /// never cleared here, so repeated calls append further entries.
        /// </summary>
        public void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            if (resourceKind == ResourceKind.StyleElement)
            {
                // Each match is appended to result and tagged with the setting's name so its
                // location can be reported.
                Family.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", FamilyName, "", resourceKind, resourceName, null, result);
                Size.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", SizeName, "", resourceKind, resourceName, null, result);
                Bold.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", BoldName, "", resourceKind, resourceName, null, result);
                Italic.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", ItalicName, "", resourceKind, resourceName, null, result);
                Underline.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", UnderlineName, "", resourceKind, resourceName, null, result);
                Color.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", ColorName, "", resourceKind, resourceName, null, result);
            }
            else if (resourceKind == ResourceKind.EmbeddedFont)
            {
                // Embedded fonts can belong only to the family name, so only Family is searched.
                Family.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", FamilyName, "", resourceKind, resourceName, null, result);
            }
        }

        /// <summary>
        /// Uses the same kind filter as the reference count, so renames reach the same properties
        /// that are counted.
        /// </summary>
        public void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo = null)
        {
            if (resourceKind == ResourceKind.StyleElement)
            {
                Family.RenameResource(resourceKind, oldResourceName, newResourceName, null);
                Size.RenameResource(resourceKind, oldResourceName, newResourceName, null);
                Bold.RenameResource(resourceKind, oldResourceName, newResourceName, null);
                Italic.RenameResource(resourceKind, oldResourceName, newResourceName, null);
                Underline.RenameResource(resourceKind, oldResourceName, newResourceName, null);
                Color.RenameResource(resourceKind, oldResourceName, newResourceName, null);
            }
            else if (resourceKind == ResourceKind.EmbeddedFont)
            {
                Family.RenameResource(resourceKind, oldResourceName, newResourceName, null);
            }
        }

        /// <summary>
        /// The filter matches the count and rename methods. The extra true argument is passed
        /// unchanged to every property.
        /// </summary>
        public void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo = null)
        {
            if (resourceKind == ResourceKind.StyleElement)
            {
                Family.DeleteResource(resourceKind, resourceName, null, true);
                Size.DeleteResource(resourceKind, resourceName, null, true);
                Bold.DeleteResource(resourceKind, resourceName, null, true);
                Italic.DeleteResource(resourceKind, resourceName, null, true);
                Underline.DeleteResource(resourceKind, resourceName, null, true);
                Color.DeleteResource(resourceKind, resourceName, null, true);
            }
            else if (resourceKind == ResourceKind.EmbeddedFont)
            {
                Family.DeleteResource(resourceKind, resourceName, null, true);
            }
        }

        public string SerializeToString()
        {
            // A new serializer is created on every call, including each call made by Equals.
            XmlSerializer xs = new XmlSerializer(typeof(StyleableFontDefinition));

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding the
            // xsi and xsd namespace declarations, which keeps the string free of them.
            ns.Add("", "");

            XmlWriterSettings settings = new XmlWriterSettings();
            // Selects little-endian UTF-16 without a byte-order mark for the writer settings.
            settings.Encoding = new UnicodeEncoding(false, false);
            // Compact output without indentation. Equality and the comparer both use this string.
            settings.Indent = false;
            // Leaving out the XML declaration means the string starts directly at the
            // FontDefinition element.
            settings.OmitXmlDeclaration = true;

            using (StringWriter textWriter = new StringWriter())
            {
                // The inner using disposes the XmlWriter before the text is read, which flushes
                // any buffered output into textWriter.
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    xs.Serialize(xmlWriter, this, ns);
                }

                // Returns the complete XML text gathered by the StringWriter, holding only the
                // explicitly set attributes.
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// s must be a FontDefinition element as written by SerializeToString. Omitted attributes
        /// stay inheriting.
        /// </summary>
        public static StyleableFontDefinition DeserializeFromString(string s)
        {
            // Stays null only if Deserialize returns null. Otherwise it is replaced by the cast
            // result below.
            StyleableFontDefinition result = null;
            XmlSerializer xs = new XmlSerializer(typeof(StyleableFontDefinition));

            // A null s makes StringReader throw ArgumentNullException.
            using (StringReader textReader = new StringReader(s))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader))
                {
                    // XmlSerializer throws InvalidOperationException for malformed XML or a root
                    // element other than FontDefinition. Each attribute present is routed through
                    // its string bridge setter.
                    result = (StyleableFontDefinition)xs.Deserialize(xmlReader);
                }
            }

            // Settings named in the XML come back as set through SetValue, and the rest keep the
            // inheriting state from the parameterless constructor.
            return result;
        }

        #endregion
    }
}
