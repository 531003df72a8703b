namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    /// <summary>
    /// Control that uses a predefined answer (from Manage Instrument) as its value. As the value for by ie radiobuttons is not accessable from script, it has to be expressed this way
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class SpecialAnswerButton201603 : SpecialAnswerControl201603, ISpecialAnswerButton5, ISpecialAnswerButtonExplicit
    {
        #region Public Properties
        /// <summary>
        /// Gets controlKind.
        /// </summary>
        public override ControlKind201603 Kind
        {
            // The kind is fixed per class and has no setter, so it is never written by a
            // DataMember and is always SpecialAnswerButton for this type.
            get { return ControlKind201603.SpecialAnswerButton; }
        }

        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        [DataMember]
        public RichText201603 Text { get; set; }

        /// <summary>
        /// Gets or sets HorizontalTextAlignment of the control text relative to the control.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets vertical alignment of the control text relative to the control.
        /// </summary>
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the TextMargin.
        /// </summary>
        [DataMember]
        public Thickness TextMargin { get; set; }

        /// <summary>
        /// Gets or sets BorderWidth.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets BorderColor.
        /// </summary>
        [DataMember]
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets CornerRadius.
        /// </summary>
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Gets or sets Font.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        #endregion
        #region IMyControlsContract Members
        /// <summary>
        /// Method of IMyControlsContract interface.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment()
        {
            // The stored alignment is a non-nullable enum, so this always returns a value, never
            // null, even when nothing was set in the layout.
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Method of IMyControlsContract interface.
        /// </summary>
        public void SetHorizontalTextAlignment(HorizontalAlignment value)
        {
            // Writes straight to the serialized property, so the value set here is stored with the
            // layout.
            HorizontalTextAlignment = value;
        }
        #endregion
        #region IMyControlsContractExplicit Members
        /// <summary>
        /// Method of IMyControlsContractExplicit interface.
        /// </summary>
        /// <returns></returns>
        public IRichText GetText()
        {
            // Returns null when no text was set; callers must handle a missing text.
            return Text;
        }
        #endregion
        #region BaseControl methods
        /// <summary>
        /// Method to convert the properties in the special answer bnutton to full values
        /// </summary>
        public override void Maximize()
        {
            // Base properties are maximized first, then the text, so text expansion sees the
            // already maximized base state.
            base.Maximize();

            // Text is optional in stored layouts; skipping null avoids a null reference during
            // maximize.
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
            // The stored property is passed through as is, and "defined" means only that it is not
            // null.
            borderColor = BorderColor;
            // A null color reports false, so callers fall back to another source for the border
            // color.
            return borderColor != null;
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
            // As with the border color, a null thickness means not defined.
            borderWidth = BorderWidth;
            return borderWidth != null;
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
            // A null margin reports false so a default margin can apply.
            textMargin = TextMargin;
            return textMargin != null;
        }
        #endregion
        #region IHasVerticalTextAlignment
        /// <summary>
        /// Gets the specified alignment.
        /// </summary>
        /// <param name="alignment">The specified alignment.</param>
        /// <returns>True if the property has a value defined for the current question.</returns>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
        {
            // The enum has no null state, so this version always reports the alignment as defined,
            // using the default enum value when none was stored.
            alignment = VerticalTextAlignment;
            // Always true here, unlike the 201606 version, which returns false when no property is
            // found.
            return true;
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
            cornerRadius = CornerRadius;
            // A null corner radius reports false, so callers keep their own radius.
            return cornerRadius != null;
        }
        #endregion
    }
}
