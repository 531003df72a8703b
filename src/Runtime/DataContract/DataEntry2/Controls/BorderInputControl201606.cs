/*
 * Answers border, corner-radius, text-margin and horizontal-alignment queries for an input control
 * by reading named property entries through GetProperty, instead of storing these values as data
 * members. Every accessor looks up its name, casts the entry's Value with as to the expected
 * property-value type, and reads the inner Value. A missing entry, a value of a different type or
 * a null inner value all count as undefined.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public abstract class BorderInputControl201606 : InputControl201606, IBorderInputControl, IHasCornerRadiusDefined, IHasTextMarginDefined, IHasGetHorizontalTextAlignment
    {
        public bool BorderColorDefined(out Color borderColor)
        {
            // Preset so that borderColor is null on both false paths.
            borderColor = null;
            PropertyStyle borderColorProperty = GetProperty("BorderColor");
            if (borderColorProperty != null)
            {
                ColorPropertyValue201606 borderColorPropertyValue = (borderColorProperty.Value as ColorPropertyValue201606);
                if (borderColorPropertyValue != null)
                {
                    borderColor = borderColorPropertyValue.Value;
                    // Even with an entry of the right type, a null inner color returns false.
                    return borderColor != null;
                }
            }
            return false;
        }

        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // Preset so that borderWidth is null whenever no usable entry is found.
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
        /// For example, a CornerRadius entry holding a ColorPropertyValue201606 fails the cast, so
        /// the method returns false with cornerRadius null.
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

        public bool TextMarginDefined(out Thickness textMargin)
        {
            // The text margin shares the thickness value type with the border width but is looked
            // up under its own name, so the two are independent.
            textMargin = null;
            PropertyStyle textMarginProperty = GetProperty("TextMargin");
            if(textMarginProperty != null)
            {
                ThicknessPropertyValue201606 textMarginPropertyValue = (textMarginProperty.Value as ThicknessPropertyValue201606);
                if(textMarginPropertyValue != null)
                {
                    textMargin = textMarginPropertyValue.Value;
                    return textMargin != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null rather than a default alignment when the entry is missing or of another
        /// type, so an unset alignment can be told apart from a set one.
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
    }
}
