/*
 * Describes a clickable button whose visual settings are stored as raw string attributes and
 * turned into typed values on demand by Get methods. Each Get method parses its string and falls
 * back to a fixed value when parsing fails: a light gray brush, a black border, border width 1,
 * zero corner radius and text margin, centered text, and automatic size. An attribute is written
 * to XML only when it is non-empty. GetText builds rich text from Text and aligns it with the
 * parsed horizontal alignment.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// An element representing a clickable button
    /// </summary>
    public class ButtonElement : ActionsElement
    {
        #region Constructor

        /// <summary>
        /// Every string starts empty, so a new button emits none of these attributes until they are
        /// assigned or deserialized.
        /// </summary>
        public ButtonElement()
        {
            Background = string.Empty;
            BorderColor = string.Empty;
            BorderWidth = string.Empty;
            CornerRadius = string.Empty;
            HorizontalTextAlignment = string.Empty;
            VerticalTextAlignment = string.Empty;
            TextMargin = string.Empty;
            Width = string.Empty;
            Height = string.Empty;
            Text = string.Empty;
            OnClick = string.Empty;
        }
        #endregion Constructor

        #region Kind

        public override ElementKind Kind
        {
            get { return ElementKind.Button; }
        }

        #endregion Kind

        #region Background

        /// <summary>
        /// The background for the button
        /// </summary>
        public Brush GetBackground()
        {
            Brush result;

            // When Brush.TryParse fails, every call creates a new light gray solid brush instead
            // of sharing one instance.
            if (!Brush.TryParse(Background, out result))
            {
                result = new SolidColorBrush(Colors.LightGray);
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

        #region BorderColor

        /// <summary>
        /// The Border color for the button
        /// </summary>
        public Color GetBorderColor()
        {
            Color result;

            if (!Color.TryParse(BorderColor, out result))
            {
                result = Colors.Black;
            }
            return result;
        }

        [XmlAttribute]
        public string BorderColor { get; set; }

        public bool ShouldSerializeBorderColor()
        {
            return !string.IsNullOrEmpty(BorderColor);
        }
        #endregion BorderColor

        #region BorderWidth
        /// <summary>
        /// The Border width for the button
        /// </summary>
        public int GetBorderWidth()
        {
            Int32 result;

            // Int32.TryParse fails on null, non-numeric or out-of-range text, and any such value
            // gives 1; for example "abc" gives 1.
            if (!Int32.TryParse(BorderWidth, out result))
            {
                result = 1;
            }
            // Negative values are clamped after parsing, so "-3" gives 0 and the result is never
            // below zero, while "0" passes through unchanged.
            if (result < 0)
            {
                result = 0;
            }
            return result;
        }

        [XmlAttribute]
        public string BorderWidth { get; set; }

        public bool ShouldSerializeBorderWidth()
        {
            return !string.IsNullOrEmpty(BorderWidth);
        }
        #endregion BorderWidth

        #region CornerRadius

        /// <summary>
        /// The Radius of the corners of the button
        /// </summary>
        public CornerRadius GetCornerRadius()
        {
            CornerRadius result;

            // The type is fully qualified because, inside this class, the bare name CornerRadius
            // refers to the string property, which has no TryParse.
            if (!PritaNor.Blaise.Layout.Types.CornerRadius.TryParse(CornerRadius, out result))
            {
                result = new CornerRadius(0);
            }
            return result;
        }

        [XmlAttribute]
        public string CornerRadius { get; set; }

        public bool ShouldSerializeCornerRadius()
        {
            return !string.IsNullOrEmpty(CornerRadius);
        }
        #endregion CornerRadius

        #region TextMargin

        /// <summary>
        /// The margin around the text of the button
        /// </summary>
        public Thickness GetTextMargin()
        {
            Thickness result;

            if (!Thickness.TryParse(TextMargin, out result))
            {
                result = new Thickness(0);
            }
            return result;
        }

        [XmlAttribute]
        public string TextMargin { get; set; }

        public bool ShouldSerializeTextMargin()
        {
            return !string.IsNullOrEmpty(TextMargin);
        }
        #endregion TextMargin
        
        #region HorizontalTextAlignment

        /// <summary>
        /// The horizontal text  alignment
        /// </summary>
        public HorizontalAlignment GetHorizontalTextAlignment()
        {
            HorizontalAlignment result;

            // Matching ignores case (ignoreCase is true), so "left" and "Left" parse the same way,
            // and text that fails to parse gives Center.
            if (!Enum.TryParse<HorizontalAlignment>(HorizontalTextAlignment, true, out result))
            {
                result = HorizontalAlignment.Center;
            }
            return result;
        }

        [XmlAttribute]
        public string HorizontalTextAlignment { get; set; }

        public bool ShouldSerializeHorizontalTextAlignment()
        {
            return !string.IsNullOrEmpty(HorizontalTextAlignment);
        }
        #endregion HorizontalTextAlignment

        #region VerticalTextAlignment

        /// <summary>
        /// The vertical text  alignment
        /// </summary>
        public VerticalAlignment GetVerticalTextAlignment()
        {
            VerticalAlignment result;

            // Same rule as the horizontal alignment: case does not matter, and a failed parse
            // gives Center.
            if (!Enum.TryParse<VerticalAlignment>(VerticalTextAlignment, true, out result))
            {
                result = VerticalAlignment.Center;
            }
            return result;
        }

        [XmlAttribute]
        public string VerticalTextAlignment { get; set; }

        public bool ShouldSerializeVerticalTextAlignment()
        {
            return !string.IsNullOrEmpty(VerticalTextAlignment);
        }
        #endregion VerticalTextAlignment

        #region Width

        /// <summary>
        /// The width of the button
        /// </summary>
        public Unit GetWidth()
        {
            Unit result;
            // Text that Unit.TryParse rejects gives Unit.Auto(), which leaves the width to
            // automatic sizing.
            if (!Unit.TryParse(Width, out result))
            {
                result = Unit.Auto();
            }
            return result;
        }

        [XmlAttribute]
        public string Width { get; set; }

        public bool ShouldSerializeWidth()
        {
            return !string.IsNullOrEmpty(Width);
        }
        #endregion Width

        #region Height

        /// <summary>
        /// The height of the button
        /// </summary>
        public Unit GetHeight()
        {
            Unit result;
            // Same fallback as the width: an unparsable Height gives Unit.Auto().
            if (!Unit.TryParse(Height, out result))
            {
                result = Unit.Auto();
            }
            return result;
        }

        [XmlAttribute]
        public string Height { get; set; }

        public bool ShouldSerializeHeight()
        {
            return !string.IsNullOrEmpty(Height);
        }
        #endregion Height

        #region Text
   
        public RichText GetText()
        {
            // Every call builds and parses a new RichText, so later changes to Text or
            // HorizontalTextAlignment appear on the next call.
            var result = new RichText(this.Text);
            // The parse gets a fresh Parser, a null second argument and the button's current
            // horizontal text alignment.
            result.Parse(new Parser(), null, GetHorizontalTextAlignment());
            return result;
        }

        [XmlAttribute]
        public string Text { get; set; }

        public bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(Text);
        }
        #endregion Text
    }
}
