/*
 * Defines an abstract shape control that registers stroke and accessibility-text settings in a
 * named property table. Each setting is exposed three ways: as a typed Property object, as a
 * string or enum XML attribute, and through a ShouldSerialize check that decides whether the
 * attribute is written. Screen reader and tooltip content is built in two passes:
 * InitializeDefinition clears both and rebuilds them from the chosen text source, and
 * FinalizeDefinition then fills in whatever is still empty from system text. A rich-text wrapper
 * that serializes either as an element or as a plain attribute, and a marker attribute, complete
 * the file.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// This is a base class for all shapes. Not used in data entry.
    /// </summary>
    public abstract class Shape : BaseControl
    {
        /// <summary>
        /// These names are the keys shared by InitProperties and the property getters, so a key and
        /// its matching registration must stay identical.
        /// </summary>
        public const string StrokeColorName = "StrokeColor";
        public const string StrokeWidthName = "StrokeWidth";
        public const string StrokeStyleName = "StrokeStyle";
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";

        /// <summary>
        /// Base properties are registered first, then the shape's own. The defaults are a black,
        /// solid stroke and no screen reader or tooltip source. The two text sources are excluded
        /// from styles and from conditional values.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(StrokeColorName, new Property<Color>(Colors.Black));
            AddProperty(StrokeStyleName, new Property<LineStyle>(LineStyle.Solid));
            AddProperty(ScreenReaderTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None)
            {
                IsStyleable = false,
                IsConditionalValueAllowed = false
            });

            AddProperty(ToolTipTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None)
            {
                IsStyleable = false,
                IsConditionalValueAllowed = false
            });
        }

        /// <summary>
        /// The stroke color determines the color of the outline of the shape
        /// </summary>
        [Description("The stroke color determines the color of the outline of the shape")]
        public Property<Color> StrokeColor
        {
            // The property is looked up by its key, and the `as` cast yields null if the stored
            // property has a different value type.
            get { return GetProperty(StrokeColorName, true) as Property<Color>; }
        }

        /// <summary>
        /// The XML attribute round-trips through the property's string form, and the setter hands
        /// the raw string to SetValue for conversion.
        /// </summary>
        [XmlAttribute(AttributeName = "StrokeColor")]
        public string StrokeColorProperty
        {
            get { return StrokeColor.ToString(); }
            set { StrokeColor.SetValue(value); }
        }

        /// <summary>
        /// The attribute is written only when the value differs from its default, so a black stroke
        /// never appears in the XML.
        /// </summary>
        public bool ShouldSerializeStrokeColorProperty()
        {
            return !StrokeColor.HasDefaultValue;
        }

        public Color GetStrokeColor()
        {
            return StrokeColor.TypedValue;
        }

        /// <summary>
        /// StrokeWidth is a value in pixels to determine the shape's outline width
        /// </summary>
        [Description("StrokeWidth is a value in pixels to determine the shape's outline width")]
        public Property<int> StrokeWidth
        {
            get { return GetProperty(StrokeWidthName, true) as Property<int>; }
        }

        [XmlAttribute(AttributeName = "StrokeWidth")]
        public string StrokeWidthProperty
        {
            get { return StrokeWidth.ToString(); }
            set { StrokeWidth.SetValue(value); }
        }

        public bool ShouldSerializeStrokeWidthProperty()
        {
            return !StrokeWidth.HasDefaultValue;
        }

        public int GetStrokeWidth()
        {
            return StrokeWidth.TypedValue;
        }

        /// <summary>
        /// The StrokeStyle specifies the pattern of the shape's outline
        /// </summary>
        [Description("The StrokeStyle specifies the pattern of the shape's outline")]
        public Property<LineStyle> StrokeStyle
        {
            get { return GetProperty(StrokeStyleName, true) as Property<LineStyle>; }
        }

        [XmlAttribute(AttributeName = "StrokeStyle")]
        public string StrokeStyleProperty
        {
            get { return StrokeStyle.ToString(); }
            set { StrokeStyle.SetValue(value); }
        }

        public bool ShouldSerializeStrokeStyleProperty()
        {
            return !StrokeStyle.HasDefaultValue;
        }

        public LineStyle GetStrokeStyle()
        {
            return StrokeStyle.TypedValue;
        }

        /// <summary>
        /// With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source
        /// </summary>
        [Description(
            "With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")
        ]
        [SizeProperty]
        public Property<GeneralTextSource> ScreenReaderTextSource
        {
            get { return GetProperty(ScreenReaderTextSourceName, true) as Property<GeneralTextSource>; }
        }

        /// <summary>
        /// Unlike the stroke attributes, this one is serialized as the enum itself and is assigned
        /// through SetTypedExplicit.
        /// </summary>
        [XmlAttribute("ScreenReaderTextSource")]
        public GeneralTextSource ScreenReaderTextSourceProperty
        {
            get { return ScreenReaderTextSource.TypedValue; }
            set { ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// This check compares against None rather than using HasDefaultValue. It is virtual so
        /// derived shapes can change when the source is written.
        /// </summary>
        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// The screen reader text can be edited only for CustomText, and its key only for
        /// SystemText. With None, both are therefore read-only.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.CustomText;
        }

        public override bool IsScreenReaderTextKeyReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.SystemText;
        }

        /// <summary>
        /// With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source
        /// </summary>
        [SizeProperty]
        [Description(
            "With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source"
        )]
        public Property<GeneralTextSource> ToolTipTextSource
        {
            get { return GetProperty(ToolTipTextSourceName, true) as Property<GeneralTextSource>; }
        }

        [XmlAttribute("ToolTipTextSource")]
        public GeneralTextSource ToolTipTextSourceProperty
        {
            get { return ToolTipTextSource.TypedValue; }
            set { ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// This mirrors the screen reader rules: the tooltip text is editable only for CustomText,
        /// and the key only for SystemText.
        /// </summary>
        public override bool IsToolTipTextReadOnly()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.CustomText;
        }

        public override bool IsToolTipKeyReadOnly()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.SystemText;
        }

        /// <summary>
        /// Both outputs are reset before the switches run, so a source of None leaves the
        /// definition and the system text null. This keeps stale content from an earlier source out
        /// of the result.
        /// </summary>
        public override void InitializeDefinition()
        {
            ScreenReaderTextDefinition = null;
            ScreenReaderSystemText = null;
            switch (ScreenReaderTextSource.TypedValue)
            {
                case GeneralTextSource.CustomText:
                    // Custom screen reader text is delegated to the base helper, whereas custom
                    // tooltip text further down is copied directly from ToolTipText.
                    SetLiteralScreenReaderTextDefinition();
                    break;

                case GeneralTextSource.SystemText:
                    // Only the key is captured at this point. The text is read later, in
                    // FinalizeDefinition.
                    ScreenReaderSystemText = new SystemText
                    {
                        Key = ScreenReaderTextKey.TypedValue,
                    };
                    break;
            }

            ToolTipDefinition = null;
            ToolTipSystemText = null;
            switch (ToolTipTextSource.TypedValue)
            {
                case GeneralTextSource.SystemText:
                    ToolTipSystemText = new SystemText
                    {
                        Key = ToolTipKey.TypedValue
                    };
                    break;
                case GeneralTextSource.CustomText:
                    ToolTipDefinition = ToolTipText.TypedValue;
                    break;
            }
        }

        /// <summary>
        /// This pass fills only definitions that are still null after InitializeDefinition. The
        /// screen reader definition takes the system text's Text. The tooltip definition is rebuilt
        /// as rich text.
        /// </summary>
        public override void FinalizeDefinition()
        {
            if (ScreenReaderTextDefinition == null && ScreenReaderSystemText != null)
            {
                ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
            }

            if (ToolTipDefinition == null)
            {
                if (ToolTipSystemText != null)
                {
                    // The RichText starts from the system text's current text, and the SystemText
                    // object itself is then nested as an element in a run inside a new paragraph,
                    // so the tooltip keeps a reference to the key.
                    ToolTipDefinition = new RichText(ToolTipSystemText.Text);
                    var run = new Run();
                    run.Elements.Add(ToolTipSystemText);
                    var paragraph = new Paragraph();
                    paragraph.Runs.Add(run);
                    ToolTipDefinition.ParagraphsProperty.Add(paragraph);
                }
                else
                {
                    // A custom tooltip that is still null here, for example because ToolTipText
                    // was null during initialization, is read again from ToolTipText.
                    if (ToolTipTextSource.TypedValue == GeneralTextSource.CustomText)
                    {
                        ToolTipDefinition = ToolTipText.TypedValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps a RichText so that XML holds either a RichText element, when the text has been parsed,
    /// or a Text attribute, when the text is plain and non-empty. The two checks are exclusive, so
    /// at most one of them is written.
    /// </summary>
    public class SimpleRichText : XmlRichText
    {
        RichText _richText;

        public SimpleRichText()
        {
            // Starting with an empty RichText lets Text be read or set on a new instance.
            // Replacing it with null through the RichText setter would make Text fail.
            _richText = new RichText();
        }

        [XmlElement]
        public RichText RichText
        {
            get { return _richText; }
            set { _richText = value; }
        }

        [XmlAttribute]
        public string Text
        {
            get { return RichText.Text; }
            set { RichText.Text = value; }
        }

        public bool ShouldSerializeRichText()
        {
            return RichText.IsParsed;
        }

        public bool ShouldSerializeText()
        {
            // Empty or null text is omitted, so a default instance writes neither member.
            return !string.IsNullOrEmpty(Text) && !RichText.IsParsed;
        }
    }

    /// <summary>
    /// A marker attribute with no data. In this file it tags the screen reader and tooltip source
    /// properties.
    /// </summary>
    public class SizePropertyAttribute : Attribute
    {
        public SizePropertyAttribute()
        {
        }
    }
}
