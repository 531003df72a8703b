namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    /// <summary>
    /// Control that uses a predefined answer (from Manage Instrument) as its value.
    /// As the value for by ie radiobuttons is not accessable from script, it has to be expressed this way.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class SpecialAnswerButton201606 : SpecialAnswerControl201606, ISpecialAnswerButton
    {
        /// <summary>
        /// Gets controlKind of special answer button.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            // The getter always returns SpecialAnswerButton, whatever value was read.
            get { return ControlKind201606.SpecialAnswerButton; }
            set
            {
                // The empty setter lets the serializer write the DataMember on read while keeping
                // the kind fixed to this class.
                ;
            }
        }

        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        [DataMember]
        public RichText201606 Text { get; set; }

        /// <summary>
        /// Gets or sets Font.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the FontName used for this control
        /// </summary>
        [DataMember]
        public string FontName { get; set; }

        #region IMyControlsContractExplicit Members

        /// <summary>
        /// Method of IMyControlsContractExplicit interface.
        /// </summary>
        /// <returns>A IRichText.</returns>
        public IRichText GetText()
        {
            // May be null; no text is required on a stored button.
            return Text;
        }
        #endregion
        #region BaseControl methods
        /// <summary>
        /// Method to convert the properties in the special answer button to full values.
        /// </summary>
        public override void Maximize()
        {
            // Base values are maximized before the text, matching the 201603 order.
            base.Maximize();

            // Text is optional, so maximize only runs when it is present.
            if (Text != null)
            {
                Text.Maximize();
            }
        }
        #endregion
        #region IHasBorderColor
        /// <summary>
        /// Gets the specified borderColor value.
        /// </summary>
        /// <param name="borderColor">Is changed to the computed border color value.</param>
        /// <returns>True  if the property has a value defined for the current question.</returns>
        public bool BorderColorDefined(out Color borderColor)
        {
            // The out value is set to null first, so every false return leaves borderColor null.
            borderColor = null;
            // Border values are looked up from the computable property list by name instead of a
            // stored field, so the name string must match the stored key exactly.
            var borderColorProperty = GetProperty("BorderColor");
            if (borderColorProperty != null)
            {
                // A property of another value type is treated as not defined rather than failing
                // the cast.
                var colorPropertyValue = borderColorProperty.Value as ColorPropertyValue201606;
                if (colorPropertyValue != null)
                {
                    borderColor = colorPropertyValue.Value;
                    // A property that is present but holds a null color still reports false.
                    return borderColor != null;
                }
            }

            // Reached when the property is missing or holds the wrong value type.
            return false;
        }
        #endregion
        #region IHasBorderWidth
        /// <summary>
        /// Gets the specified borderWidth value.
        /// </summary>
        /// <param name="borderWidth">Is changed to the computed border width.</param>
        /// <returns>true if a borderWidth has been set, otherwise false.</returns>
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // Null first, so each false path leaves the out value null.
            borderWidth = null;

            var borderWidthProperty = GetProperty("BorderWidth");
            if (borderWidthProperty != null)
            {
                // Only a thickness value counts; any other value type is ignored.
                var thicknessPropertyValue = borderWidthProperty.Value as ThicknessPropertyValue201606;
                if (thicknessPropertyValue != null)
                {
                    borderWidth = thicknessPropertyValue.Value;
                    return borderWidth != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Method of IMyControlsContract interface.
        /// </summary>
        /// <returns>The Horizontal text alignment.</returns>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // Returns null instead of a default alignment when the property is missing, so callers
            // can tell not set apart from set.
            var horizontalTextAlignmentProperty = GetProperty("HorizontalTextAlignment");
            if (horizontalTextAlignmentProperty != null)
            {
                // A wrong value type gives null, just like a missing property.
                var horizontalTextAlignmentPropertyValue = horizontalTextAlignmentProperty.Value as HorizontalAlignmentPropertyValue201606;
                if (horizontalTextAlignmentPropertyValue != null)
                {
                    return horizontalTextAlignmentPropertyValue.Value;
                }
            }

            return null;
        }
        #endregion
        #region IHasTextMargin Methods
        /// <summary>
        /// Gets the specified textMargin value.
        /// </summary>
        /// <param name="textMargin">Is changed to the computed text margin properties value.</param>
        /// <returns>True if the property has a value defined.</returns>
        public bool TextMarginDefined(out Thickness textMargin)
        {
            // Cleared first so a false result always comes with a null margin.
            textMargin = null;

            // The lookup name must match the stored key exactly.
            var textMarginProperty = GetProperty("TextMargin");
            if (textMarginProperty != null)
            {
                var thicknessPropertyValue = textMarginProperty.Value as ThicknessPropertyValue201606;
                if (thicknessPropertyValue != null)
                {
                    textMargin = thicknessPropertyValue.Value;
                    return textMargin != null;
                }
            }

            return false;
        }

        #endregion
        #region IHasCornerRadius
        /// <summary>
        /// Gets the specified cornerRadius value.
        /// </summary>
        /// <param name="cornerRadius">Is changed to the computed corner radius value.</param>
        /// <returns>True  if the property has a value defined for the current question.</returns>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius)
        {
            cornerRadius = null;

            // Each lookup string must match the name the property was stored under.
            var CornerRadiusProperty = GetProperty("CornerRadius");
            if (CornerRadiusProperty != null)
            {
                // The value must be of the 201606 corner radius type to be used.
                var cornerRadiusPropertyValue = CornerRadiusProperty.Value as CornerRadiusPropertyValue201606;
                if (cornerRadiusPropertyValue != null)
                {
                    cornerRadius = cornerRadiusPropertyValue.Value;
                    return cornerRadius != null;
                }
            }

            return false;
        }
        #endregion
        #region IHasVerticalTextAlignment
        /// <summary>
        /// Gets the specified alignment.
        /// </summary>
        /// <param name="alignment">The specified alignment.</param>
        /// <returns>True if the property has a value defined for the current question. </returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // An out value needs a value on every path; the default enum value is only meaningful
            // when this returns true.
            alignment = default(VerticalAlignment); // Initialize

            var verticalTextAlignmentProperty = GetProperty("VerticalTextAlignment");
            if (verticalTextAlignmentProperty != null)
            {
                var verticalTextAlignmentPropertyValue = verticalTextAlignmentProperty.Value as VerticalAlignmentPropertyValue201606;
                if (verticalTextAlignmentPropertyValue != null)
                {
                    alignment = verticalTextAlignmentPropertyValue.Value;
                    // An enum value cannot be null, so finding the property is enough to report
                    // true.
                    return true;
                }
            }

            // False also when the property exists but holds another value type.
            return false;
        }

        #endregion
    }
}
