/*
 * Defines an abstract base for buttons that registers button-specific layout properties in a named
 * property store: text margin, border width and colour, corner radius, screen reader and tooltip
 * text sources, and tab index. Each property is exposed through a typed accessor, a string or enum
 * XML attribute wrapper and a ShouldSerialize predicate. InitProperties must have run before any
 * accessor is used, because every getter looks its property up by name and casts it. The two text
 * source properties decide which of the inherited screen reader and tooltip text or key properties
 * stay editable. Tab order is numbered by SetTabIndex from a shared counter and read back by
 * GetTabIndex, which prefers the base class's sequential value.
 */
namespace PritaNor.Blaise.Layout.Controls {
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;

    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.TextMarkup;

    /// <summary>
    /// Buttons, both RespID and Navigation, share many properties and behaviour in screen reader and click
    /// module, because of that we have this as an abstract class
    /// </summary>
    public abstract class BindableButton : BindableTextControl, IHasTabIndex {

        #region Convenience methods

        #region Initialize properties

        /// <summary>
        /// Keys under which InitProperties registers each property; the accessors, XML attribute
        /// names and ShouldSerialize checks reuse them, so renaming one also renames the serialized
        /// attribute.
        /// </summary>
        internal const string TextMarginName = "TextMargin";
        internal const string BorderWidthName = "BorderWidth";
        internal const string BorderColorName = "BorderColor";
        internal const string CornerRadiusName = "CornerRadius";
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";

        /// <summary>
        /// Base registration runs first so that the inherited alignment properties exist before
        /// they are centred here. Explicit Center is the value the two alignment ShouldSerialize
        /// overrides treat as the button default. BorderWidth is registered with a Thickness of 1
        /// and BorderColor with black; the text sources and TabIndex can be neither styled nor
        /// given conditional values.
        /// </summary>
        protected override void InitProperties() {
            base.InitProperties();

            this.HorizontalTextAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            this.VerticalTextAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);

            AddProperty(TextMarginName, new Property<Thickness>());
            AddProperty(BorderWidthName, new Property<Thickness>(new Thickness(1)));
            AddProperty(BorderColorName, new Property<Color>(Colors.Black));
            AddProperty(CornerRadiusName, new Property<CornerRadius>());
            AddProperty(ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.TextRoleTextFromMarkup) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.TextRoleTextFromMarkup) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        /// <summary>
        /// Writes the attribute only when it departs from the button default: explicit Center
        /// returns false and is omitted, explicit Left returns true, and a value that is not
        /// explicit is always written.
        /// </summary>
        public override bool ShouldSerializeHorizontalTextAlignmentProperty() {
            return !HorizontalTextAlignment.UseExplicit || HorizontalTextAlignment.TypedValue != Types.HorizontalAlignment.Center;
        }

        /// <summary>
        /// Same rule as the horizontal case: only an explicit Center is left out of the serialized
        /// output.
        /// </summary>
        public override bool ShouldSerializeVerticalTextAlignmentProperty() {
            return !VerticalTextAlignment.UseExplicit || VerticalTextAlignment.TypedValue != Types.VerticalAlignment.Center;
        }
        #endregion Initialize properties

        #region Text Margin

        [DisallowInExpression()]
        [SizeProperty]
        [Description("A thickness value that defines the empty space around a text in four directions")]
        public Property<Thickness> TextMargin {
            // The as cast yields null when nothing of this type is registered under the name, so
            // this relies on InitProperties having run.
            get { return GetProperty(TextMarginName) as Property<Thickness>; }
        }

        /// <summary>
        /// XML form of the margin: the getter gives the property's ToString text and the setter
        /// hands the attribute text to SetValue for parsing.
        /// </summary>
        [XmlAttribute(AttributeName = TextMarginName)]
        public string TextMarginProperty {
            get { return (GetProperty(TextMarginName) as Property<Thickness>).ToString(); }
            set { (GetProperty(TextMarginName) as Property<Thickness>).SetValue(value); }
        }

        /// <summary>
        /// Leaves the attribute out while the property still holds the value it was registered
        /// with.
        /// </summary>
        public virtual bool ShouldSerializeTextMarginProperty() {
            return !TextMargin.HasDefaultValue;
        }

        public Thickness GetTextMargin() {
            return TextMargin.TypedValue;
        }
        #endregion

        #region Border Width

        [Description("Specifies the thicknesses of the left, top, right, and bottom borders of the button")]
        public Property<Thickness> BorderWidth {
            get { return GetProperty(BorderWidthName) as Property<Thickness>; }
        }

        [XmlAttribute(AttributeName = BorderWidthName)]
        public string BorderWidthProperty {
            get { return (GetProperty(BorderWidthName) as Property<Thickness>).ToString(); }
            set { (GetProperty(BorderWidthName) as Property<Thickness>).SetValue(value); }
        }

        /// <summary>
        /// Because the registered default is a Thickness of 1, a button with the standard border
        /// writes no BorderWidth attribute.
        /// </summary>
        public virtual bool ShouldSerializeBorderWidthProperty() {
            return !BorderWidth.HasDefaultValue;
        }

        public Thickness GetBorderWidth() {
            return BorderWidth.TypedValue;
        }
        #endregion

        #region Border Color

        [DisallowInExpression()]
        [Description("The border color of the button")]
        public Property<Color> BorderColor {
            get { return GetProperty(BorderColorName) as Property<Color>; }
        }

        [XmlAttribute(AttributeName = BorderColorName)]
        public string BorderColorProperty {
            get { return (GetProperty(BorderColorName) as Property<Color>).ToString(); }
            set { (GetProperty(BorderColorName) as Property<Color>).SetValue(value); }
        }

        /// <summary>
        /// Black is the registered default, so only other border colours reach the serialized
        /// output.
        /// </summary>
        public virtual bool ShouldSerializeBorderColorProperty() {
            return !BorderColor.HasDefaultValue;
        }

        public Color GetBorderColor() {
            return BorderColor.TypedValue;
        }
        #endregion

        #region Corner Radius

        [Description("The degree to which the corners of the button are rounded")]
        public Property<CornerRadius> CornerRadius {
            get { return GetProperty(CornerRadiusName) as Property<CornerRadius>; }
        }

        [XmlAttribute(AttributeName = CornerRadiusName)]
        public string CornerRadiusProperty {
            get { return (GetProperty(CornerRadiusName) as Property<CornerRadius>).ToString(); }
            set { (GetProperty(CornerRadiusName) as Property<CornerRadius>).SetValue(value); }
        }

        public virtual bool ShouldSerializeCornerRadiusProperty() {
            // Omits the attribute while the radius is still the default it was registered with.
            return !CornerRadius.HasDefaultValue;
        }

        public CornerRadius GetCornerRadius() {
            return CornerRadius.TypedValue;
        }
        #endregion

        #region Screen reader text source

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<TextRoleTextSource> ScreenReaderTextSource {
            get { return GetProperty(ScreenReaderTextSourceName) as Property<TextRoleTextSource>; }
        }

        /// <summary>
        /// The on field or control bound text if there is one.
        /// </summary>
        [XmlAttribute(ScreenReaderTextSourceName)]
        public TextRoleTextSource ScreenReaderTextSourceProperty {
            get { return ScreenReaderTextSource.TypedValue; }
            set { ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Compares with TextRoleTextFromMarkup rather than checking HasDefaultValue, so an
        /// explicitly set TextRoleTextFromMarkup is omitted as well.
        /// </summary>
        public virtual bool ShouldSerializeScreenReaderTextSourceProperty() {
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.TextRoleTextFromMarkup;
        }

        /// <summary>
        /// Returns true and 'protects' property ScreenReaderText  
        /// unless property ScreenReaderTextSource is an on field source.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly() {
            // Example: with the default TextRoleTextFromMarkup this returns true and
            // ScreenReaderText stays protected; OnFieldContextDefault or OnFieldContextUpdated
            // make it false.
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.OnFieldContextDefault &&
                ScreenReaderTextSource.TypedValue != TextRoleTextSource.OnFieldContextUpdated;
        }

        /// <summary>
        /// Returns true and 'protects' property ScreenReaderTextKey  
        /// unless property ScreenReaderTextSource is a named text source.
        /// </summary>
        public override bool IsScreenReaderTextKeyReadOnly() {
            // Example: NamedTextContextUpdated returns false, so the key becomes editable, while
            // TextRoleTextFromMarkup or an on-field source returns true.
            return ScreenReaderTextSource.TypedValue != TextRoleTextSource.NamedTextContextDefault &&
                ScreenReaderTextSource.TypedValue != TextRoleTextSource.NamedTextContextUpdated;
        }
        #endregion

        #region Tooltip text source

        [Description("With the ToolTipTextSource property you can set whether there should be a tool tip and if so which bound element should be its source")]
        [SizeProperty]
        public Property<TextRoleTextSource> ToolTipTextSource {
            get { return GetProperty(ToolTipTextSourceName) as Property<TextRoleTextSource>; }
        }

        /// <summary>
        /// The on field or control bound text if there is one.
        /// </summary>
        [XmlAttribute(ToolTipTextSourceName)]
        public TextRoleTextSource ToolTipTextSourceProperty {
            get { return ToolTipTextSource.TypedValue; }
            set { ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty() {
            // Same serialization rule as the screen reader source: TextRoleTextFromMarkup, set or
            // not, is never written.
            return ToolTipTextSource.TypedValue != TextRoleTextSource.TextRoleTextFromMarkup;
        }

        /// <summary>
        /// Returns true and 'protects' property ToolTipText  
        /// unless property ToolTipTextSource is an on field source.
        /// </summary>
        public override bool IsToolTipTextReadOnly() {
            // Mirrors IsScreenReaderTextReadOnly for the tooltip: only the two on-field sources
            // return false.
            return ToolTipTextSource.TypedValue != TextRoleTextSource.OnFieldContextDefault &&
                ToolTipTextSource.TypedValue != TextRoleTextSource.OnFieldContextUpdated;
        }

        /// <summary>
        /// Returns true and 'protects' property ToolTipKey  
        /// unless property ToolTipTextSource is a named text source.
        /// </summary>
        public override bool IsToolTipKeyReadOnly() {
            // Only the two named text sources return false and unlock the tooltip key.
            return ToolTipTextSource.TypedValue != TextRoleTextSource.NamedTextContextDefault &&
                ToolTipTextSource.TypedValue != TextRoleTextSource.NamedTextContextUpdated;
        }
        #endregion

        #region Tabindex
        [Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
        public Property<int> TabIndex {
            get {
                // Looked up by a literal rather than a constant, so this string must stay equal to
                // the key used in InitProperties and to the XML attribute name.
                return GetProperty("TabIndex") as Property<int>;
            }
        }

        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty {
            get { return this.TabIndex.ToString(); }
            set { this.TabIndex.SetValue(value); }
        }

        public virtual bool ShouldSerializeTabIndexProperty() {
            return !TabIndex.HasDefaultValue;
        }

        /// <summary>
        /// Takes the next number from a counter passed by reference, so calling this on controls in
        /// order numbers them one after another. A negative TabIndex is kept and uses up no number:
        /// with the counter at 3, a button at 0 becomes 3 and the counter moves to 4, while a
        /// button at -1 stays -1 and the counter stays 3.
        /// </summary>
        internal override void SetTabIndex(ref int tabIndex) {
            if (TabIndex.TypedValue >= 0) {
                TabIndex.SetTypedExplicit(tabIndex);
                tabIndex++;
            }
        }

        /// <summary>
        /// Prefers the base class's sequential index when it is positive and otherwise falls back
        /// to the stored property; for example a base value of 5 returns 5, while 0 returns
        /// TabIndex, which may be negative.
        /// </summary>
        internal override int GetTabIndex() {
            int sequentialTabIndex = base.GetTabIndex();
            if (sequentialTabIndex > 0) {
                return sequentialTabIndex;
            } else {
                return this.TabIndex.TypedValue;
            }
        }

        #endregion TabIndex
        #endregion Convenience methods
    }
}
