using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// The image control element enables the display of an image on the screen
    /// </summary>
    [XmlRoot("ImageControl")]
    public class ImageControl : BaseControl, IHasTabIndex
    {
        /// <summary>
        /// The name of the Source property
        /// </summary>
        internal const string SourceName = "Source";

        /// <summary>
        /// The name of the URI property
        /// </summary>
        internal const string URIName = "URI";

        /// <summary>
        /// The name of the Stretch property
        /// </summary>
        internal const string StretchName = "Stretch";

        /// <summary>
        /// The name of the Opacity property
        /// </summary>
        internal const string OpacityName = "Opacity";

        /// <summary>
        /// The name of the OnClick event
        /// </summary>
        internal const string OnClickName = "OnClick";

        /// <summary>
        /// The name of the ScreenReaderTextSource property
        /// </summary>
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";

        /// <summary>
        /// The name of the ToolTipTextSource property
        /// </summary>
        internal const string ToolTipTextSourceName = "ToolTipTextSource";

        /// <summary>
        /// Create an instance of an ImageControl
        /// </summary>
        public ImageControl()
            : base()
        {
        }

        /// <summary>
        /// Initializes this instance with properties that are supported 
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            // Source and URI accept empty values and cannot be styled. Opacity defaults to 1.0 and
            // Stretch to None, and these defaults decide what the ShouldSerialize methods leave
            // out of the XML.
            AddProperty(SourceName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.FileName });
            AddProperty(StretchName, new Property<Stretch>(Types.Stretch.None));
            AddProperty(OpacityName, new Property<double>(1.0));
            AddProperty(URIName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true });
            AddProperty(ScreenReaderTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            AddProperty(ToolTipTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
            // TabIndex defaults to 0, so an index that has not been set is not serialized.
            AddProperty(InputControl.TabIndexName, new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        /// <summary>
        /// <para>Gets the kind of control.</para>
        /// </summary>
        /// <value>The kind of control.</value>
        public override ControlKind Kind
        {
            get { return ControlKind.ImageControl; }
        }

        /// <summary>
        /// <para>Gets or sets a value for the source</para>
        /// </summary>
        /// <value>The source</value>
        [Description("Points to a media item of type image")]
        public Property<string> Source
        {
            get { return GetProperty(SourceName) as Property<string>; }
        }

        /// <summary>
        /// <para>Gets or sets a value that indicates the source.</para>
        /// <requirement refid="FR.SourceAndURI" priority="COULD">Relative filename Or URI (by config) Or A runSurvey URI to a media item</requirement>
        /// </summary>
        /// <remarks>For XML</remarks>
        /// <value>The source property</value>
        [XmlAttribute(AttributeName = "Source")]
        public string SourceProperty
        {
            get { return Source.ToString(); }
            set { Source.SetValue(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializeSourceProperty()
        {
            // The attribute is written only when the value differs from the default, which for
            // Source is the empty string.
            return !Source.HasDefaultValue;
        }

        /// <summary>
        /// Gets the Source.
        /// </summary>
        /// <returns>The text to be displayed</returns>
        public string GetSource()
        {
            return Source.TypedValue;
        }

        /// <summary>
        /// <para>Gets or sets a value for the URI</para>
        /// </summary>
        /// <value>The URI</value>
        [Description("The URI (Uniform Resource Identifier) is a string of characters used to identify a name or a web resource")]
        public Property<string> URI
        {
            get { return GetProperty(URIName) as Property<string>; }
        }

        /// <summary>
        /// <para>Gets or sets a value that indicates the URI.</para>
        /// <requirement refid="FR.SourceAndURI" priority="COULD">Relative filename Or URI (by config) Or A runSurvey URI to a media item</requirement>
        /// </summary>
        /// <remarks>For XML</remarks>
        [XmlAttribute(AttributeName = "URI")]
        public string URIProperty
        {
            get { return GetProperty(URIName).ToString(); }
            set { GetProperty(URIName).SetValue(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializeURIProperty()
        {
            // When the URI is an expression, it is always written, even if its resolved value is
            // empty. Otherwise an empty or null URI leaves the attribute out.
            if (URI.UseExpression)
            {
                return true;
            }

            return !string.IsNullOrEmpty(GetURI());
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <returns>The text</returns>
        public string GetURI()
        {
            return (string)GetProperty(URIName).Value;
        }

        /// <summary>
        /// <para>Gets or sets a value for the Stretch</para>
        /// </summary>
        /// <value>The source</value>
        [Description("Stretch determines how the image should adjust to the available space")]
        public Property<Stretch> Stretch
        {
            get { return GetProperty(StretchName) as Property<Stretch>; }
        }

        /// <summary>
        /// <para>Gets or sets a value that indicates the source.</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        /// <value>The source property</value>
        [XmlAttribute(AttributeName = "Stretch")]
        public string StretchProperty
        {
            get { return GetProperty(StretchName).ToString(); }
            set { GetProperty(StretchName).SetValue(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializeStretchProperty()
        {
            return !Stretch.HasDefaultValue;
        }

        /// <summary>
        /// Gets the Stretch.
        /// </summary>
        /// <returns>The text to be displayed</returns>
        public Stretch GetStretch()
        {
            return (Stretch)GetProperty(StretchName).Value;
        }

        /// <summary>
        /// <para>Gets or sets a value the Opacity.</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        [Description("A decimal value (0.0 .. 1.0) as a measure of transparency (0 = fully transparant, 1 = fully opaque)")]
        public Property<double> Opacity
        {
            get { return this.GetProperty(OpacityName) as Property<double>; }
        }

        /// <summary>
        /// <para>Gets or sets a value on change</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        [XmlAttribute(AttributeName = "Opacity")]
        public string OpacityProperty
        {
            get { return Opacity.ToString(); }

            set
            {
                // Values that start with "{" are passed through untouched, so only literal numbers
                // get a comma turned into a period. For example, "0,5" is stored as "0.5", which
                // lets a decimal written with a comma still be read as a double. A null value is
                // passed on as it is.
                string newValue = value == null || value.StartsWith("{", StringComparison.Ordinal) ? value : value.Replace(',', '.');
                Opacity.SetValue(newValue);
            }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializeOpacityProperty()
        {
            return !Opacity.HasDefaultValue;
        }

        /// <summary>
        /// Gets the <see cref="Opacity"/>.
        /// </summary>
        /// <returns>The text</returns>
        public double GetOpacity()
        {
            return Opacity.TypedValue;
        }

        /// <summary>
        /// Gets or sets the ScreenReaderTextSource.
        /// </summary>
        /// <value>From where to take the text</value>
        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ScreenReaderTextSource
        {
            get { return GetProperty(ScreenReaderTextSourceName) as Property<GeneralTextSource>; }
        }

        /// <summary>
        /// Gets or sets the ScreenReaderTextSource.
        /// </summary>
        /// <value>From where to take the text</value>
        /// <remarks>For Xml</remarks>
        [XmlAttribute("ScreenReaderTextSource")]
        public GeneralTextSource ScreenReaderTextSourceProperty
        {
            get { return this.ScreenReaderTextSource.TypedValue; }
            set { this.ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
            // None is the default source, so it is left out of the XML. Any other source is always
            // written.
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// Returns if the ScreenReaderTextProperty is read only
        /// </summary>
        /// <returns>The status</returns>
        public override bool IsScreenReaderTextReadOnly()
        {
            // Only a Literal source makes the text editable. Every other source, including None,
            // makes it read-only.
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.Literal;
        }

        /// <summary>
        /// Returns if the ScreenReaderTextKeyProperty is read only
        /// </summary>
        /// <returns>The status</returns>
        public override bool IsScreenReaderTextKeyReadOnly()
        {
            // The key is editable only when the source is SystemText.
            return this.ScreenReaderTextSource.TypedValue != GeneralTextSource.SystemText;
        }

        /// <summary>
        /// Gets or sets the ToolTipTextSource.
        /// </summary>
        /// <value>From where to take the text</value>
        [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ToolTipTextSource
        {
            get { return GetProperty(ToolTipTextSourceName) as Property<GeneralTextSource>; }
        }

        /// <summary>
        /// Gets or sets the ToolTipTextSource.
        /// </summary>
        /// <value>From where to take the text</value>
        /// <remarks>For Xml</remarks>
        [XmlAttribute("ToolTipTextSource")]
        public GeneralTextSource ToolTipTextSourceProperty
        {
            get { return this.ToolTipTextSource.TypedValue; }
            set { this.ToolTipTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// Returns if the Tool Tip text is read only
        /// </summary>
        /// <returns>The status</returns>
        public override bool IsToolTipTextReadOnly()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.Literal;
        }

        /// <summary>
        /// Returns if the Tool Tip key is read only
        /// </summary>
        /// <returns>The status</returns>
        public override bool IsToolTipKeyReadOnly()
        {
            return this.ToolTipTextSource.TypedValue != GeneralTextSource.SystemText;
        }

        /// <summary>
        /// <para>Gets or sets a value that indicates the TabIndex.</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        [Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
        public Property<int> TabIndex
        {
            get { return GetProperty(InputControl.TabIndexName) as Property<int>; }
        }

        /// <summary>
        /// <para>Gets or sets a value that indicates the TabIndex.</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty
        {
            get { return this.TabIndex.ToString(); }
            set { this.TabIndex.SetValue(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public virtual bool ShouldSerializeTabIndexProperty()
        {
            return !TabIndex.HasDefaultValue;
        }

        /// <summary>
        /// Set the tabIndex.
        /// </summary>
        /// <param name="tabIndex">(in/out) the tabIndex</param>
        internal override void SetTabIndex(ref int tabIndex)
        {
            int thisIndex = this.TabIndex.TypedValue;
            // Only a non-negative index takes part in numbering. A negative TabIndex keeps its
            // value and does not advance the shared counter. For example, with a counter of 3, a
            // control at 0 becomes 3 and the counter moves to 4, while a control at -1 stays at -1
            // and the counter stays at 3.
            if (thisIndex >= 0)
            {
                this.TabIndex.SetTypedExplicit(tabIndex);
                tabIndex++;
            }
        }

        /// <summary>
        /// Gets the tabIndex.
        /// </summary>
        /// <returns>The tabIndex</returns>
        internal override int GetTabIndex()
        {
            int controlIndex = base.GetTabIndex();

            // A positive index from the base control takes precedence. When that index is zero or
            // negative, the TabIndex property value is used instead.
            if (controlIndex <= 0)
            {
                return this.TabIndex.TypedValue;
            }

            return controlIndex;
        }

        /// <summary>
        /// Gets or sets the PixelHeight.
        /// </summary>
        [XmlAttribute]
        public int PixelHeight { get; set; }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializePixelHeight()
        {
            // A size of zero or less is treated as unset and is not written.
            return PixelHeight > 0;
        }

        /// <summary>
        /// Gets or sets the PixelWidth.
        /// </summary>
        [XmlAttribute]
        public int PixelWidth { get; set; }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializePixelWidth()
        {
            return PixelWidth > 0;
        }

        /// <summary>
        /// Gets the survey texts
        /// </summary>
        /// <param name="texts">the texts</param>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);

            // The screen-reader and tooltip system texts are added only once InitializeDefinition
            // has created them for a SystemText source.
            if (ScreenReaderSystemText != null)
            {
                texts.Add(ScreenReaderSystemText);
            }

            if (ToolTipSystemText != null)
            {
                texts.Add(ToolTipSystemText);
            }
        }

        /// <summary>
        /// Initialize a definition from this instance (for preview)
        /// </summary>
        public override void InitializeDefinition()
        {
            // The definitions are cleared before the switch, so a source of None leaves them null.
            // The system-text objects are cleared as well, so a value set by an earlier call is
            // not in place when FinalizeDefinition runs.
            this.ScreenReaderTextDefinition = null;
            this.ScreenReaderSystemText = null;
            GeneralTextSource textSource = this.ScreenReaderTextSource.TypedValue;

            switch (textSource)
            {
                case GeneralTextSource.None:
                    this.ScreenReaderTextDefinition = null;
                    break;
                case GeneralTextSource.Literal:
                    SetLiteralScreenReaderTextDefinition();
                    break;
                case GeneralTextSource.SystemText:
                    this.ScreenReaderSystemText = new SystemText() { Key = this.ScreenReaderTextKey.TypedValue };
                    break;
            }

            // The tooltip switch has no None case. With None, the definition simply stays null
            // because of this reset.
            this.ToolTipDefinition = null;
            this.ToolTipSystemText = null;
            textSource = this.ToolTipTextSource.TypedValue;

            switch (textSource)
            {
                case GeneralTextSource.SystemText:
                    this.ToolTipSystemText = new SystemText() { Key = this.ToolTipKey.TypedValue };
                    break;
                case GeneralTextSource.Literal:
                    SetLiteralToolTipDefinition();
                    break;
            }
        }

        /// <summary>
        /// Initializes a definition from this instance after the translations have been set.
        /// </summary>
        public override void FinalizeDefinition()
        {
            // A definition set during InitializeDefinition, such as a literal one, is kept. Only
            // when it is still null is it filled from the system text, which now holds its
            // translation, or from the literal text.
            if (this.ScreenReaderTextDefinition == null)
            {
                if (this.ScreenReaderSystemText != null)
                {
                    this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                }
                else if (this.ScreenReaderTextSource.TypedValue == GeneralTextSource.Literal)
                {
                    this.ScreenReaderTextDefinition = this.ScreenReaderText.TypedValue;
                }
            }

            if (this.ToolTipDefinition == null)
            {
                if (this.ToolTipSystemText != null)
                {
                    // The tooltip is built as rich text that also holds a paragraph whose run
                    // refers to the system-text element itself, so the text stays tied to its key.
                    this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);
                    Run run = new Run();
                    run.Elements.Add(this.ToolTipSystemText);
                    Paragraph paragraph = new Paragraph();
                    paragraph.Runs.Add(run);
                    this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);
                }
                else if (this.ToolTipTextSource.TypedValue == GeneralTextSource.Literal)
                {
                    this.ToolTipDefinition = this.ToolTipText.TypedValue;
                }
            }
        }

        /// <summary>
        /// Copies the BaseControl to the target
        /// </summary>
        /// <param name="target">The target Control</param>
        /// <param name="insideTemplate">If inside a template</param>
        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);

            ImageControl imageControl = target as ImageControl;

            if (imageControl != null)
            {
                // The pixel size is copied only when the target is an ImageControl. Other targets
                // get only what the base control copies.
                imageControl.PixelHeight = this.PixelHeight;
                imageControl.PixelWidth = this.PixelWidth;
            }
        }

        /// <summary>
        /// Gets the default StyleableFontDefinition
        /// </summary>
        /// <returns>The SFD</returns>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // The font definition is constructed with false and returned without any further
            // settings.
            StyleableFontDefinition sfd = new StyleableFontDefinition(false);

            return sfd;
        }

        /// <summary>
        /// Initialize Events
        /// </summary>
        protected override void InitEvents()
        {
            base.InitEvents();

            this.AddEvent(OnClickName, new ActionsEventHandler());
        }

        /// <summary>
        /// <para>Gets the <see cref="ActionsEventHandler"/> for the OnClick event</para>
        /// </summary>
        /// <remarks>For Xml</remarks>
        [XmlIgnore]
        public ActionsEventHandler OnClick
        {
            get
            {
                return GetEvent(OnClickName) as ActionsEventHandler;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value on change</para>
        /// </summary>
        /// <remarks>For XML</remarks>
        [XmlAttribute(AttributeName = "OnClick")]
        public string OnClickEvent
        {
            get { return OnClick.ToString(); }
            set { this.OnClick.SetValue(value); }
        }

        /// <summary>
        /// For Xml Serialization
        /// </summary>
        /// <returns>For Xml Serialization</returns>
        public bool ShouldSerializeOnClickEvent()
        {
            // The OnClick attribute is written only when at least one action is attached.
            return this.OnClick.HasActions;
        }

        /// <summary>
        /// Create a property for a certain predefined or propertyValue is custom name
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>The created property</returns>
        protected override Property CreateProperty(string name)
        {
            Property property = base.CreateProperty(name);

            // The background property is still created, but it is hidden from the property grid
            // for images.
            if (property != null && name == BackgroundName)
            {
                property.ShowInPropertyGrid = false;
            }

            return property;
        }
    }
}
