/*
 * Describes a serializable button that stores only its text, font, font name and tab index as data
 * members. All border, margin, corner and alignment styling is read from named property entries
 * returned by GetProperty. Each styling accessor follows the same path: it looks up the name,
 * casts the entry's Value with as to the expected property-value type, and reads the inner Value.
 * A missing entry, a value of another type or a null inner value all give a negative answer. The
 * listed subclasses are registered as known types for deserialization.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    [KnownType(typeof(SuppressButton201606))]
    [KnownType(typeof(GroupSuppressButton201606))]
    [KnownType(typeof(PageSuppressButton201606))]
    [KnownType(typeof(IndexItemButton201606))]
    [KnownType(typeof(ParallelButton201606))]
    [KnownType(typeof(LanguageButton201606))]
    public abstract class BindableButton201606 : BaseControl201606, IBindableButton, IHasFont, IHasFontName, IHasTabIndex
    {
        [DataMember]
        public RichText201606 Text { get; set; }

        [DataMember]
        public FontInfo Font { get; set; }

        [DataMember]
        public string FontName { get; set; }

        /// <summary>
        /// Serialized with the button to satisfy IHasTabIndex; nothing in this class reads it.
        /// </summary>
        [DataMember]
        public int TabIndex { get; set; } 

        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Maximizes the base control first and then the text, skipping the text when it is null.
        /// </summary>
        public override void Maximize()
        {
            // call the base class
            base.Maximize();
            // and maximize ourselves
            if (Text != null)
                Text.Maximize();
        }

        public bool BorderColorDefined(out Color borderColor)
        {
            // Preset so that borderColor is null on every false return.
            borderColor = null;
            PropertyStyle borderColorProperty = GetProperty("BorderColor");
            if(borderColorProperty != null)
            {
                // A BorderColor entry whose Value is, for example, a ThicknessPropertyValue201606
                // fails this cast, so the method returns false with borderColor still null.
                ColorPropertyValue201606 borderColorPropertyValue = (borderColorProperty.Value as ColorPropertyValue201606);
                if(borderColorPropertyValue != null)
                {
                    borderColor = borderColorPropertyValue.Value;
                    // Even when the entry has the right type, a null inner color reports false.
                    return borderColor != null;
                }
            }
            return false;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // Preset so that borderWidth is null whenever the method returns false.
            borderWidth = null;
            PropertyStyle borderWidthProperty = GetProperty("BorderWidth");
            if (borderWidthProperty != null)
            {
                ThicknessPropertyValue201606 borderWidthPropertyValue = (borderWidthProperty.Value as ThicknessPropertyValue201606);
                if (borderWidthPropertyValue != null)
                {
                    borderWidth = borderWidthPropertyValue.Value;
                    return borderWidth != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when the entry is missing or holds another value type, so an unset
        /// alignment can be told apart from a set one.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            PropertyStyle horizontalTextAlignmentProperty = GetProperty("HorizontalTextAlignment");
            if (horizontalTextAlignmentProperty != null)
            {
                HorizontalAlignmentPropertyValue201606 horizontalTextAlignmentValue = (horizontalTextAlignmentProperty.Value as HorizontalAlignmentPropertyValue201606);
                if (horizontalTextAlignmentValue != null)
                {
                    return horizontalTextAlignmentValue.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The text margin uses the same thickness value type as the border width but is looked up
        /// under its own name.
        /// </summary>
        public bool TextMarginDefined(out Thickness textMargin)
        {
            textMargin = null;
            PropertyStyle textMarginProperty = GetProperty("TextMargin");
            if (textMarginProperty != null)
            {
                ThicknessPropertyValue201606 textMarginPropertyValue = (textMarginProperty.Value as ThicknessPropertyValue201606);
                if (textMarginPropertyValue != null)
                {
                    textMargin = textMarginPropertyValue.Value;
                    return textMargin != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same lookup-and-cast path; a missing or mistyped CornerRadius entry leaves
        /// cornerRadius null and returns false.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = null;
            PropertyStyle cornerRadiusProperty = GetProperty("CornerRadius");
            if (cornerRadiusProperty != null)
            {
                CornerRadiusPropertyValue201606 cornerRadiusPropertyValue = (cornerRadiusProperty.Value as CornerRadiusPropertyValue201606);
                if (cornerRadiusPropertyValue != null)
                {
                    cornerRadius = cornerRadiusPropertyValue.Value;
                    return cornerRadius != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the other accessors, success does not test the inner Value for null: any entry of
        /// the right type returns true. On failure, alignment is left at
        /// default(VerticalAlignment).
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            alignment = default(VerticalAlignment);
            PropertyStyle verticalTextAlignmentProperty = GetProperty("VerticalTextAlignment");
            if (verticalTextAlignmentProperty != null)
            {
                VerticalAlignmentPropertyValue201606 verticalTextAlignmentValue = (verticalTextAlignmentProperty.Value as VerticalAlignmentPropertyValue201606);
                if (verticalTextAlignmentValue != null)
                {
                    alignment = verticalTextAlignmentValue.Value;
                    return true;
                }
            }
            return false;
        }
    }
}
