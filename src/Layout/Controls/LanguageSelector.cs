/*
 * Defines a language selector control whose saved settings are its font name, horizontal text
 * alignment, tab index, and the sources of its screen reader text and tooltip. Each setting is a
 * named property registered in InitProperties and exposed twice: once as a typed property object
 * and once as a string or enum wrapper that XmlSerializer reads and writes. Each wrapper has a
 * ShouldSerialize method that omits values still at their default. InitializeDefinition clears
 * both accessibility texts and then prepares either a literal definition or a SystemText for a
 * key. FinalizeDefinition, or a later DataObject assignment, turns any pending SystemText into the
 * final definition.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using System.Linq;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;
using TextElement = PritaNor.Blaise.Layout.TextMarkup.TextElement;
using Paragraph = PritaNor.Blaise.Layout.TextMarkup.Paragraph;
using Run = PritaNor.Blaise.Layout.TextMarkup.Run;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Binds to a LayoutModelState data object, as DataKind reports, and takes part in font lookup
    /// and tab ordering.
    /// </summary>
    public class LanguageSelector : BaseControl, IBindToDataObject, IHasFont, IHasTabIndex
    {
        internal const string FontNameName = "FontName";
        internal const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";
        internal const string TextName = "Text";
        /// <summary>
        /// Set only through State or DataObject, and a null value never replaces a state already
        /// held.
        /// </summary>
        private LayoutModelState _state;

        public LanguageSelector()
        {
            // The selector holds no child content; the flag is XmlIgnore, so it is neither written
            // to nor read from XML.
            AllowsContent = false;
        }

        protected override void InitProperties()
        {
            // Base properties are registered first, then the ones this control adds.
            base.InitProperties();
            AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.Left));
            AddProperty(FontNameName, new FontNameProperty(string.Empty));
            // The text source settings are fixed per control and cannot come from a style or a
            // conditional value; TabIndex below follows the same rule.
            AddProperty(ScreenReaderTextSourceName,
                new Property<GeneralTextSource>(GeneralTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ToolTipTextSourceName,
                new Property<GeneralTextSource>(GeneralTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false});
        }

        public override ControlKind Kind
        {
            get { return ControlKind.LanguageSelector; }
        }

        [XmlIgnore]
        public bool AllowsContent { get; set; }

        public LayoutModelState State
        {
            set 
            {
                // Null is ignored, so assigning null keeps the previous state.
                if (value != null)
                {
                    _state = value;
                }
            }
        }

        public DataKind DataKind
        {
            get { return DataKind.LayoutModelState ; }
        }

        public override void InitializeDefinition()
        {
            // Both the definition and the system text are cleared first, so switching the source
            // from SystemExpression to None, for example, leaves nothing from an earlier run.
            this.ScreenReaderTextDefinition = null;
            this.ScreenReaderSystemText = null;
            switch (this.ScreenReaderTextSource.TypedValue)
            {
                case GeneralTextSource.IndividualExpression:
                    this.SetLiteralScreenReaderTextDefinition();
                    break;
                case GeneralTextSource.SystemExpression:
                    // Only the key is recorded here; its text is read later, in FinalizeDefinition
                    // or in the DataObject setter.
                    this.ScreenReaderSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText() { Key = this.ScreenReaderTextKey.TypedValue };
                    break;
                case GeneralTextSource.None:
                    // Do Nothing
                    break;
            }

            this.ToolTipDefinition = null;
            this.ToolTipSystemText = null;
            // This switch has no None case; with None, both tooltip fields simply stay null.
            switch (this.ToolTipTextSource.TypedValue)
            {
                case GeneralTextSource.IndividualExpression:
                    this.SetLiteralToolTipDefinition();
                    break;
                case GeneralTextSource.SystemExpression:
                    this.ToolTipSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText() { Key = this.ToolTipKey.TypedValue };
                    break;
            }
        }

        public override void FinalizeDefinition()
        {
            // Runs after InitializeDefinition. A pending screen reader SystemText becomes a plain
            // text definition, and the SystemText is then dropped so it is not converted a second
            // time.
            if ((this.ScreenReaderTextDefinition == null) && (this.ScreenReaderSystemText != null))
            {
                this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                this.ScreenReaderSystemText = null;
            }

            if (this.ToolTipDefinition == null)
            {
                if (this.ToolTipSystemText != null)
                {
                    // The tooltip is rich text: it starts from the system text's current Text and
                    // also gets one paragraph holding one run, whose element is the SystemText
                    // itself.
                    this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
                    var run = new Run();
                    run.Elements.Add(this.ToolTipSystemText);
                    var paragraph = new Paragraph();
                    paragraph.Runs.Add(run);
                    this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);
                    this.ToolTipSystemText = null;
                }
                else if (this.ToolTipTextSource.TypedValue == GeneralTextSource.IndividualExpression)
                {
                    this.ToolTipDefinition = this.ToolTipText.TypedValue;
                }
            }
        }

        public IDataObject DataObject
        {
            set
            {
                if (value != null)
                {
                    // A value that is not a LayoutModelState casts to null, which the State setter
                    // ignores, so the old state stays.
                    this.State = value as LayoutModelState;

                    // Fills in only what is still missing; once FinalizeDefinition has set both
                    // definitions, this block does nothing. Unlike FinalizeDefinition, it keeps
                    // the system text fields.
                    if (this.ScreenReaderTextDefinition == null)
                    {
                        if (this.ScreenReaderSystemText != null)
                        {
                            this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                        }
                        else if (this.ScreenReaderTextSource.TypedValue == GeneralTextSource.IndividualExpression)
                            this.ScreenReaderTextDefinition = this.GetScreenReaderText();
                    }

                    // Builds the tooltip the same way FinalizeDefinition does; once
                    // ToolTipDefinition is set, later assignments skip this step.
                    if (this.ToolTipDefinition == null)
                    {
                        if (this.ToolTipSystemText != null)
                        {
                            this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
                            var run = new Run();
                            run.Elements.Add(this.ToolTipSystemText);
                            var paragraph = new Paragraph();
                            paragraph.Runs.Add(run);
                            this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);
                        }
                        else if (this.ToolTipTextSource.TypedValue == GeneralTextSource.IndividualExpression)
                        {
                            this.ToolTipDefinition = this.ToolTipText.TypedValue;
                        }
                    }
                }
            }
        }

        [XmlIgnore]
        public ObjectReference Reference { get; set; }


        [Description("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
        public FontNameProperty FontName
        {
            get { return GetProperty(FontNameName) as FontNameProperty; }
        }

        /// <summary>
        /// String form of FontName used for XML; setting it passes the text to the FontName
        /// property's SetValue.
        /// </summary>
        [XmlAttribute(AttributeName = FontNameName)]
        public string FontNameProperty
        {
            get { return FontName.ToString(); }
            set { FontName.SetValue(value); }
        }

        public virtual bool ShouldSerializeFontNameProperty()
        {
            // Written when a conditional font value is in use or the name is non-empty; an empty
            // name is omitted.
            return FontName.UseConditionalValue || !string.IsNullOrEmpty(this.FontNameProperty);
        }

        public string GetFontName()
        {
            return this.FontName.TypedValue;
        }

        [Description("The horizontal alignment used for rendering the text within the control")]
        public Property<HorizontalAlignment> HorizontalTextAlignment
        {
            get { return this.GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>; }
        }

        [XmlAttribute(AttributeName = HorizontalTextAlignmentName)]
        public string HorizontalTextAlignmentProperty
        {
            get { return this.HorizontalTextAlignment.ToString(); }
            set { this.HorizontalTextAlignment.SetValue(value); }
        }

        public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
        {
            return !this.HorizontalTextAlignment.HasDefaultValue;
        }

        public HorizontalAlignment GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment.TypedValue;
        }

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ScreenReaderTextSource
        {
            get { return this.GetProperty(ScreenReaderTextSourceName) as Property<GeneralTextSource>; }
        }

        /// <summary>
        /// nameof produces the same attribute name as ScreenReaderTextSourceName. The enum value is
        /// stored with SetTypedExplicit.
        /// </summary>
        [XmlAttribute(nameof(ScreenReaderTextSource))]
        public GeneralTextSource ScreenReaderTextSourceProperty
        {
            get { return this.ScreenReaderTextSource.TypedValue; }
            set { this.ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
            // None is the default and is not written.
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// Literal text can be edited only under IndividualExpression, and the key only under
        /// SystemExpression; None locks both.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly()
        {
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.IndividualExpression;
        }

        public override bool IsScreenReaderTextKeyReadOnly()
        {
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.SystemExpression;
        }

        [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ToolTipTextSource
        {
            get { return this.GetProperty(ToolTipTextSourceName) as Property<GeneralTextSource>; }
        }

        [XmlAttribute(nameof(ToolTipTextSource))]
        public GeneralTextSource ToolTipTextSourceProperty
        {
            get { return this.ToolTipTextSource.TypedValue; }
            set { this.ToolTipTextSource.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// The tooltip follows the same rule as the screen reader text: literal text is editable
        /// only for IndividualExpression, and the key only for SystemExpression.
        /// </summary>
        public override bool IsToolTipTextReadOnly()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.IndividualExpression;
        }

        public override bool IsToolTipKeyReadOnly()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.SystemExpression;
        }

        [Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
        public Property<int> TabIndex
        {
            get
            {
                return this.GetProperty("TabIndex") as Property<int>;
            }
        }

        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty
        {
            get
            {
                return this.TabIndex.ToString();
            }
            set
            {
                this.TabIndex.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeTabIndexProperty()
        {
            return !this.TabIndex.HasDefaultValue;
        }

        internal override void SetTabIndex(ref int tabIndex)
        {
            // Negative values opt out of numbering: they keep their value and use up no number.
            // For example, a counter of 3 with TabIndex 0 sets TabIndex to 3 and the counter to 4,
            // while TabIndex -1 stays as it is and the counter stays at 3.
            if(this.TabIndex.TypedValue >= 0)
            {
                this.TabIndex.SetTypedExplicit(tabIndex);
                tabIndex++;
            }
            
        }

        internal override int GetTabIndex()
        {
            var layoutTab = base.GetTabIndex();
            // A positive index from the base wins; zero or less falls back to this control's
            // TabIndex. For example, base 2 gives 2, and base 0 with TabIndex 5 gives 5.
            return layoutTab <= 0 ? this.TabIndex.TypedValue : layoutTab;
        }

        /// <summary>
        /// Returns null and discards any assigned value, so a FontDefinition element in XML is read
        /// without effect and none is written.
        /// </summary>
        [Obsolete]
        [XmlElement]
        public StyleableFontDefinition FontDefinition
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Maps FontName to the Text property name, ignoring case; any other name goes to the base.
        /// </summary>
        public override string GetTextPropertyName(string propertyName)
        {
            return
                propertyName.Equals(LanguageSelector.FontNameName, StringComparison.OrdinalIgnoreCase) ? LanguageSelector.TextName :
                base.GetTextPropertyName(propertyName);
        }

        /// <summary>
        /// The reverse mapping: a font lookup for Text resolves through this control's FontName and
        /// passes on whether expressions are allowed.
        /// </summary>
        public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
        {
            return
                propertyName.Equals(LanguageSelector.TextName, StringComparison.OrdinalIgnoreCase) ? BaseControl.GetFontName(this.FontName, allowExpressions, out isDefinedByExpression) :
                base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
        }

        public override PropertyValue GetCustomFontPropertyValue(string propertyName)
        {
            return
                propertyName.Equals(LanguageSelector.TextName, StringComparison.OrdinalIgnoreCase) ? this.FontName.PropertyValue :
                base.GetCustomFontPropertyValue(propertyName);
        }

        /// <summary>
        /// Each call returns a new instance.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
