/*
 * Builds an index control that lists a route's sections, a button that stands for one section, and
 * the area and template types that go with them. Each control is filled in two passes. The
 * Definition setter works from design-time object definitions and builds items. The DataObject
 * setter later fills the gaps from runtime page or section data. IndexControl keeps its rich-text,
 * screen-reader and tooltip lists aligned by position with the route's sections, using null
 * placeholders that the runtime pass replaces, so the runtime pass only affects entries the
 * definition pass already created. IndexItemTemplate seeds new content with one IndexItemButton
 * and registers a section expression reference.
 */
namespace PritaNor.Blaise.Layout.Controls {
    
    
    /// <summary>
    /// Control that produces one rich-text item per section of a route, plus optional per-section
    /// or control-wide screen-reader and tooltip texts.
    /// </summary>
    public class IndexControl : ItemsParseControl {
        
        public IndexControl() {
        }
        
        /// <summary>
        /// The base properties must exist before the two role names can be set. Both role names are
        /// set explicitly to "Description", which the two ShouldSerialize methods below treat as
        /// the default.
        /// </summary>
        protected override void InitProperties() {
            base.InitProperties();
            this.ScreenReaderRoleName.SetTypedExplicit("Description");
            this.ToolTipRoleName.SetTypedExplicit("Description");
        }
        
        /// <summary>
        /// Writes the screen-reader role name only when it is not explicit or differs from
        /// "Description" ignoring case. A saved "description" is therefore dropped and reloads as
        /// the default.
        /// </summary>
        public override bool ShouldSerializeScreenReaderRoleNameProperty() {
            return ((this.ScreenReaderRoleName.UseExplicit == false) 
                        || (System.StringComparer.OrdinalIgnoreCase.Equals(this.ScreenReaderRoleNameProperty, "Description") == false));
        }
        
        /// <summary>
        /// Applies the same rule as the screen-reader role name, here to the tooltip role name.
        /// </summary>
        public override bool ShouldSerializeToolTipRoleNameProperty() {
            return ((this.ToolTipRoleName.UseExplicit == false) 
                        || (System.StringComparer.OrdinalIgnoreCase.Equals(this.ToolTipRoleNameProperty, "Description") == false));
        }
        
        public override ControlKind Kind {
            get {
                return ControlKind.IndexControl;
            }
        }
        
        /// <summary>
        /// With SelectedName set to LocalName, keeps only the part after the last dot:
        /// "Main.Part.Address" gives "Address". A name with no dot, or whose last dot is at
        /// position 0 such as ".Address", comes back unchanged because the index must be above 0.
        /// Any other display setting returns the full name.
        /// </summary>
        private string ExtractName(string sectionName) {
            string result = sectionName;
            if ((this.SelectedName.TypedValue == PritaNor.Blaise.Layout.Types.DisplayName.LocalName)) {
                int index = result.LastIndexOf('.');
                if ((index > 0)) {
                    result = result.Substring((index + 1));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Design-time pass that rebuilds the three item lists from a route definition, one entry
        /// per section, and sets up the control-wide texts. The lists are cleared even when the
        /// value is null or of another kind, which leaves the control with no items.
        /// </summary>
        public override PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinition Definition {
            set {
                base.RichTextItems.Clear();
                base.ScreenReaderTextItems.Clear();
                base.ToolTipItems.Clear();
                if (((value != null) 
                            && (this.Supports(value.Kind) == true))) {
                    // Supports admits only the Route kind, and this setter reads that kind as a
                    // page objects definition.
                    PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.PageObjectsDefinition pageObjectsDefinition = (value as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.PageObjectsDefinition);
                    {
                        // The sections are walked with an explicit enumerator, and the finally
                        // block disposes it when it is disposable, as a foreach loop would.
                        System.Collections.IEnumerator enumerator = pageObjectsDefinition.Sections.GetEnumerator();
                        try {
                            for (; enumerator.MoveNext(); ) {
                                PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition section = ((PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition)(enumerator.Current));
                                RichTextItem sri;
                                sri = new RichTextItem();
                                sri.Name = section.Name;
                                PritaNor.Blaise.Shared.Collections.IdentifiableCollection<PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinition> sectionRoleTexts = section.RoleTexts;
                                // The role text is looked up only when TextSource is RoleText;
                                // otherwise the index stays -1 and the section name path is taken.
                                int sectionRoleIndex = -1;
                                if ((this.TextSource.TypedValue == PritaNor.Blaise.Layout.Types.NameTextSource.RoleText)) {
                                    sectionRoleIndex = sectionRoleTexts.IndexOf(this.GetRoleName());
                                }
                                // A matching role text supplies the display text; otherwise the
                                // section name, shortened by ExtractName, is shown.
                                if ((sectionRoleIndex >= 0)) {
                                    sri.SetDefinedText(sectionRoleTexts[sectionRoleIndex]);
                                }
                                else {
                                    sri.RichText.Text = this.ExtractName(section.Name);
                                }
                                base.RichTextItems.Add(sri);
                                // Bindable screen-reader sources get one entry per section, looked
                                // up under ScreenReaderRoleName regardless of TextSource.
                                if (this.IsBindable(this.ScreenReaderTextSource.TypedValue)) {
                                    StringItem screenReaderTextRoleDefinition;
                                    screenReaderTextRoleDefinition = null;
                                    int sectionScreenReaderRoleIndex = -1;
                                    sectionScreenReaderRoleIndex = sectionRoleTexts.IndexOf(this.ScreenReaderRoleName.TypedValue);
                                    if ((sectionScreenReaderRoleIndex >= 0)) {
                                        PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.BaseTextDefinition textRoleDefinition = sectionRoleTexts[sectionScreenReaderRoleIndex];
                                        // A matching role text is used only when it has exactly
                                        // one element and that element is a constant text. Any
                                        // other shape leaves the entry null, so the DataObject
                                        // pass can fill it from the runtime role texts.
                                        if (((textRoleDefinition != null) 
                                                    && (textRoleDefinition.Elements.Count == 1))) {
                                            PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.ConstantTextDefinition ctd = (textRoleDefinition.Elements[0] as PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.ConstantTextDefinition);
                                            if ((ctd != null)) {
                                                screenReaderTextRoleDefinition = new StringItem();
                                                screenReaderTextRoleDefinition.Name = section.Name;
                                                screenReaderTextRoleDefinition.Text = ctd.Text;
                                            }
                                        }
                                    }
                                    else {
                                        // With no matching role text, the configured source
                                        // decides; a source not listed here leaves the entry null.
                                        switch (this.ScreenReaderTextSourceProperty) {
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                                                screenReaderTextRoleDefinition = new StringItem();
                                                screenReaderTextRoleDefinition.Name = section.Name;
                                                screenReaderTextRoleDefinition.Text = this.ExtractName(section.Name);
                                                break;
                                            // SystemText creates one shared ScreenReaderSystemText
                                            // on the first section and reuses it for the rest. The
                                            // entry itself stays null, and DataObject later copies
                                            // the system text's Text into it.
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText:
                                                if ((this.ScreenReaderSystemText == null)) {
                                                    this.ScreenReaderSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText();
                                                    this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
                                                }
                                                break;
                                            // Custom text is copied now only when it is a plain
                                            // value. A conditional or expression value leaves the
                                            // entry null, and DataObject calls GetScreenReaderText
                                            // for it at runtime.
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CustomText:
                                                if ((this.IsPropertyConditionalValueOrExpression(ScreenReaderTextName) == false)) {
                                                    screenReaderTextRoleDefinition = new StringItem();
                                                    screenReaderTextRoleDefinition.Name = section.Name;
                                                    screenReaderTextRoleDefinition.Text = this.GetScreenReaderText();
                                                }
                                                break;
                                        }
                                    }
                                    // Null entries are added too, so position i in
                                    // ScreenReaderTextItems always belongs to section i.
                                    base.ScreenReaderTextItems.Add(screenReaderTextRoleDefinition);
                                }
                                // Tooltip entries follow the same steps as the screen-reader
                                // entries, using ToolTipRoleName, ToolTipTextSource and rich-text
                                // items.
                                if (this.IsBindable(this.ToolTipTextSource.TypedValue)) {
                                    RichTextItem toolTipTextRoleDefinition;
                                    toolTipTextRoleDefinition = null;
                                    int sectionToolTipRoleIndex = -1;
                                    sectionToolTipRoleIndex = sectionRoleTexts.IndexOf(this.ToolTipRoleName.TypedValue);
                                    if ((sectionToolTipRoleIndex >= 0)) {
                                        PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.BaseTextDefinition textRoleDefinition = sectionRoleTexts[sectionToolTipRoleIndex];
                                        if (((textRoleDefinition != null) 
                                                    && (textRoleDefinition.Elements.Count == 1))) {
                                            PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.ConstantTextDefinition ctd = (textRoleDefinition.Elements[0] as PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.ConstantTextDefinition);
                                            if ((ctd != null)) {
                                                toolTipTextRoleDefinition = new RichTextItem();
                                                toolTipTextRoleDefinition.Name = section.Name;
                                                toolTipTextRoleDefinition.RichText.Text = ctd.Text;
                                            }
                                        }
                                    }
                                    else {
                                        switch (this.ToolTipTextSourceProperty) {
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                                                toolTipTextRoleDefinition = new RichTextItem();
                                                toolTipTextRoleDefinition.Name = section.Name;
                                                toolTipTextRoleDefinition.RichText.Text = this.ExtractName(section.Name);
                                                break;
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText:
                                                if ((this.ToolTipSystemText == null)) {
                                                    this.ToolTipSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText();
                                                    this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
                                                }
                                                break;
                                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.CustomText:
                                                // Only a plain custom tooltip is taken now, by
                                                // assigning ToolTipText's typed value as the item's
                                                // rich text. Conditional or expression values leave
                                                // a null placeholder.
                                                if (((this.ToolTipText.UseConditionalValue == false) 
                                                            && (this.ToolTipText.UseExpression == false))) {
                                                    toolTipTextRoleDefinition = new RichTextItem();
                                                    toolTipTextRoleDefinition.Name = section.Name;
                                                    toolTipTextRoleDefinition.RichText = this.ToolTipText.TypedValue;
                                                }
                                                break;
                                        }
                                    }
                                    // As with the screen-reader list, a null tooltip entry keeps
                                    // the positions aligned for the DataObject pass.
                                    base.ToolTipItems.Add(toolTipTextRoleDefinition);
                                }
                            }
                        }
                        finally {
                            if ((enumerator is System.IDisposable)) {
                                ((System.IDisposable)(enumerator)).Dispose();
                            }
                        }
                    }
                    // Non-bindable sources use one control-wide screen-reader text instead of
                    // per-section entries. It is reset first so that a value from an earlier
                    // definition does not carry over. Default, Name and RoleText leave it null,
                    // and DataObject may fill it later.
                    if ((this.IsBindable(this.ScreenReaderTextSource.TypedValue) == false)) {
                        this.ScreenReaderTextDefinition = null;
                        switch (this.ScreenReaderTextSourceProperty) {
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Default:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.RoleText:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.DataModelName:
                                // DataModelName takes the name of the route's data model directly.
                                this.ScreenReaderTextDefinition = pageObjectsDefinition.Datamodel.Name;
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemTextKey:
                                // SystemTextKey creates the shared system text once, keyed by
                                // ScreenReaderTextKey; DataObject reads its Text later.
                                if ((this.ScreenReaderSystemText == null)) {
                                    this.ScreenReaderSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText();
                                    this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
                                }
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.LiteralText:
                                this.SetLiteralScreenReaderTextDefinition();
                                break;
                        }
                    }
                    // The control-wide tooltip follows the same pattern. SystemText is listed here
                    // with no action, unlike the bindable path, which creates a system text for
                    // it.
                    if ((this.IsBindable(this.ToolTipTextSource.TypedValue) == false)) {
                        this.ToolTipDefinition = null;
                        switch (this.ToolTipTextSourceProperty) {
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Default:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.Name:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.RoleText:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.DataModelName:
                                // The data model name is wrapped in a new RichText because the
                                // tooltip holds rich text rather than a string.
                                this.ToolTipDefinition = new PritaNor.Blaise.Layout.TextMarkup.RichText(pageObjectsDefinition.Datamodel.Name);
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemTextKey:
                                if ((this.ToolTipSystemText == null)) {
                                    this.ToolTipSystemText = new PritaNor.Blaise.Layout.TextMarkup.SystemText();
                                    this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
                                }
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText:
                                break;
                            case PritaNor.Blaise.Layout.Types.TextRoleTextSource.LiteralText:
                                this.SetLiteralToolTipDefinition();
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Only route definitions are accepted, and the Definition setter depends on that check.
        /// </summary>
        public override bool Supports(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinitionKind kind) {
            return (kind == PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinitionKind.Route);
        }
        
        /// <summary>
        /// Runtime data must be a page; the DataObject setter compares against this kind before
        /// casting.
        /// </summary>
        public override PritaNor.Blaise.Layout.RenderInformation.DataKind DataKind {
            get {
                return PritaNor.Blaise.Layout.RenderInformation.DataKind.Page;
            }
        }
        
        /// <summary>
        /// Runtime pass that walks the page's sections by position and fills only what the
        /// Definition pass left empty, so it has an effect only after Definition has built the
        /// lists. Page section i is matched with list entry i. Sections past the end of a list are
        /// skipped rather than appended.
        /// </summary>
        public override PritaNor.Blaise.Layout.RenderInformation.IDataObject DataObject {
            set {
                if (((value != null) 
                            && (value.Kind == this.DataKind))) {
                    PritaNor.Blaise.Layout.RenderInformation.Page page = (value as PritaNor.Blaise.Layout.RenderInformation.Page);
                    int i;
                    for (i = 0; (i < page.Sections.Count); i = (i + 1)) {
                        PritaNor.Blaise.Layout.RenderInformation.Section section = page.Sections[i];
                        if ((i < this.RichTextItems.Count)) {
                            RichTextItem sri = this.RichTextItems[i];
                            // A rich-text item is filled from the runtime role text only if it is
                            // still empty, TextSource is RoleText, and the section has a role text
                            // under RoleName. A text set at design time is kept.
                            if ((System.String.IsNullOrEmpty(sri.RichText.Text) 
                                        && ((this.TextSource.TypedValue == PritaNor.Blaise.Layout.Types.NameTextSource.RoleText) 
                                        && section.RoleTexts.ContainsKey(this.RoleName.TypedValue)))) {
                                sri.RichText.Text = section.RoleTexts[this.RoleName.TypedValue];
                            }
                        }
                        // Only null placeholders are replaced, in this order of precedence: the
                        // runtime role text under ScreenReaderRoleName, the shared system text for
                        // the SystemText source, then custom text, and finally an empty text. For
                        // example, with role texts {Description: "Home"} and the default role
                        // name, the placeholder becomes an item named after the section with text
                        // "Home".
                        if ((this.IsBindable(this.ScreenReaderTextSource.TypedValue) 
                                    && ((i < this.ScreenReaderTextItems.Count) 
                                    && (this.ScreenReaderTextItems[i] == null)))) {
                            if (section.RoleTexts.ContainsKey(this.ScreenReaderRoleName.TypedValue)) {
                                StringItem sectionScreenReaderRoleDefinition = new StringItem();
                                sectionScreenReaderRoleDefinition.Name = section.Name;
                                sectionScreenReaderRoleDefinition.Text = section.RoleTexts[this.ScreenReaderRoleName.TypedValue];
                                this.ScreenReaderTextItems[i] = sectionScreenReaderRoleDefinition;
                            }
                            else if (((this.ScreenReaderTextSource.TypedValue == PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText) 
                                        && (this.ScreenReaderSystemText != null))) {
                                StringItem sectionScreenReaderRoleDefinition = new StringItem();
                                sectionScreenReaderRoleDefinition.Name = section.Name;
                                sectionScreenReaderRoleDefinition.Text = this.ScreenReaderSystemText.Text;
                                this.ScreenReaderTextItems[i] = sectionScreenReaderRoleDefinition;
                            }
                            else if ((this.ScreenReaderTextSource.TypedValue == PritaNor.Blaise.Layout.Types.TextRoleTextSource.CustomText)) {
                                StringItem sectionScreenReaderRoleDefinition = new StringItem();
                                sectionScreenReaderRoleDefinition.Name = section.Name;
                                sectionScreenReaderRoleDefinition.Text = this.GetScreenReaderText();
                                this.ScreenReaderTextItems[i] = sectionScreenReaderRoleDefinition;
                            }
                            else {
                                // When no runtime source yields a text, the placeholder slot
                                // gets an empty text so later entries stay aligned with their
                                // sections.
                                StringItem sectionScreenReaderRoleDefinition = new StringItem();
                                sectionScreenReaderRoleDefinition.Name = section.Name;
                                sectionScreenReaderRoleDefinition.Text = string.Empty;
                                this.ScreenReaderTextItems[i] = sectionScreenReaderRoleDefinition;
                            }
                        }
                        // Tooltip placeholders use the same order of sources. The last branch
                        // leaves the item with only its name and no text assigned.
                        if ((this.IsBindable(this.ToolTipTextSource.TypedValue) 
                                    && ((i < this.ToolTipItems.Count) 
                                    && (this.ToolTipItems[i] == null)))) {
                            if (section.RoleTexts.ContainsKey(this.ToolTipRoleName.TypedValue)) {
                                RichTextItem sectionToolTipRoleDefinition = new RichTextItem();
                                sectionToolTipRoleDefinition.Name = section.Name;
                                sectionToolTipRoleDefinition.RichText.Text = section.RoleTexts[this.ToolTipRoleName.TypedValue];
                                this.ToolTipItems[i] = sectionToolTipRoleDefinition;
                            }
                            else if (((this.ToolTipTextSource.TypedValue == PritaNor.Blaise.Layout.Types.TextRoleTextSource.SystemText) 
                                        && (this.ToolTipSystemText != null))) {
                                RichTextItem sectionToolTipRoleDefinition = new RichTextItem();
                                sectionToolTipRoleDefinition.Name = section.Name;
                                sectionToolTipRoleDefinition.RichText.Text = this.ToolTipSystemText.Text;
                                this.ToolTipItems[i] = sectionToolTipRoleDefinition;
                            }
                            else if ((this.ToolTipTextSource.TypedValue == PritaNor.Blaise.Layout.Types.TextRoleTextSource.CustomText)) {
                                RichTextItem sectionToolTipRoleDefinition = new RichTextItem();
                                sectionToolTipRoleDefinition.Name = section.Name;
                                sectionToolTipRoleDefinition.RichText = this.ToolTipText.TypedValue;
                                this.ToolTipItems[i] = sectionToolTipRoleDefinition;
                            }
                            else {
                                RichTextItem sectionToolTipRoleDefinition = new RichTextItem();
                                sectionToolTipRoleDefinition.Name = section.Name;
                                this.ToolTipItems[i] = sectionToolTipRoleDefinition;
                            }
                        }
                    }
                    // The control-wide screen-reader text is filled only if Definition left it
                    // null. The system text is used when one was created; otherwise
                    // GetScreenReaderText is used unless the source is Default, in which case the
                    // text stays null.
                    if (((this.IsBindable(this.ScreenReaderTextSource.TypedValue) == false) 
                                && (this.ScreenReaderTextDefinition == null))) {
                        if ((this.ScreenReaderSystemText != null)) {
                            this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
                        }
                        else if ((this.ScreenReaderTextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleTextSource.Default)) {
                            this.ScreenReaderTextDefinition = this.GetScreenReaderText();
                        }
                    }
                    // The control-wide tooltip takes the system text when one exists. Otherwise it
                    // takes ToolTipText, but only when the source is not Default and that text has
                    // been parsed; in any other case it stays null.
                    if (((this.IsBindable(this.ToolTipTextSource.TypedValue) == false) 
                                && (this.ToolTipDefinition == null))) {
                        if ((this.ToolTipSystemText != null)) {
                            this.ToolTipDefinition = new PritaNor.Blaise.Layout.TextMarkup.RichText(this.ToolTipSystemText.Text);
                        }
                        else if (((this.ToolTipTextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleTextSource.Default) 
                                    && (this.ToolTipText.TypedValue.IsParsed == true))) {
                            this.ToolTipDefinition = this.ToolTipText.TypedValue;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Index controls default to role texts as the name source, which is why the Definition
        /// pass looks up role names unless this setting is changed.
        /// </summary>
        protected override PritaNor.Blaise.Layout.Types.NameTextSource DefaultTextSource {
            get {
                return PritaNor.Blaise.Layout.Types.NameTextSource.RoleText;
            }
        }
        
        /// <summary>
        /// Supplies the starting font definition for index controls, built with false;
        /// IndexItemButton has a factory with the same body.
        /// </summary>
        public static PritaNor.Blaise.Layout.Types.StyleableFontDefinition GetDefaultControlStyleableFontDefinition() {
            return new PritaNor.Blaise.Layout.Types.StyleableFontDefinition(false);
        }
    }
    
    /// <summary>
    /// Button bound to one section. The Definition pass links it to its section group and picks a
    /// design-time text, and the DataObject pass fills the text from the runtime section if it is
    /// still empty.
    /// </summary>
    public class IndexItemButton : TextRoleButton {
        
        /// <summary>
        /// Registers TextSource with RouteSectionName as its default, not styleable and without
        /// conditional values, then makes "Description" the explicit role name.
        /// </summary>
        protected override void InitProperties() {
            base.InitProperties();
            base.AddProperty(TextSourceName, new PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource>(PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RouteSectionName) {
                        IsStyleable=false,
                        IsConditionalValueAllowed=false});
            this.RoleName.SetTypedExplicit("Description");
        }
        
        [System.ComponentModel.DescriptionAttribute("A value that indicates what property of the bound element should be the sour" +
            "ce of the text to display")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource> TextSource {
            // Gives typed access to the TextSource property registered in InitProperties.
            get {
                return (this.GetProperty(TextSourceName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource>);
            }
        }
        
        /// <summary>
        /// XML attribute form of TextSource; setting it marks the value as explicit.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("TextSource")]
        public PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource TextSourceProperty {
            get {
                return this.TextSource.TypedValue;
            }
            set {
                this.TextSource.SetTypedExplicit(value);
            }
        }
        
        /// <summary>
        /// RouteSectionName is the registered default, so only other values are written.
        /// </summary>
        public virtual bool ShouldSerializeTextSourceProperty() {
            return (this.TextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RouteSectionName);
        }
        
        /// <summary>
        /// The selected-name setting matters only for RouteSectionName and RoleText, the two
        /// sources whose text can come from GetName, so it is read-only for every other source.
        /// </summary>
        public override bool IsSelectedNameReadOnly() {
            return ((this.TextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RouteSectionName) 
                        && (this.TextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleText));
        }
        
        /// <summary>
        /// A read-only role name is never written. An editable one is written only when it differs
        /// from "Description" ignoring case.
        /// </summary>
        public override bool ShouldSerializeRoleNameProperty() {
            if (this.IsRoleNameReadOnly()) {
                return false;
            }
            return (System.StringComparer.OrdinalIgnoreCase.Equals(this.RoleNameProperty, "Description") == false);
        }
        
        /// <summary>
        /// The role name can be edited only for the RoleTextOnly and RoleText sources.
        /// </summary>
        public override bool IsRoleNameReadOnly() {
            return ((this.TextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleTextOnly) 
                        && (this.TextSource.TypedValue != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleText));
        }
        
        public override PritaNor.Blaise.Layout.RenderInformation.DataKind DataKind {
            get {
                return PritaNor.Blaise.Layout.RenderInformation.DataKind.Section;
            }
        }
        
        /// <summary>
        /// Buttons bind to section group definitions at design time and to sections at runtime.
        /// </summary>
        public override bool Supports(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinitionKind kind) {
            return (kind == PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinitionKind.SectionGroup);
        }
        
        /// <summary>
        /// The base setter runs first. Then, for a section group, the button gets a
        /// SectionReference naming the group, and its text is chosen by TextSource.
        /// </summary>
        public override PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinition Definition {
            set {
                base.Definition = value;
                if (((value != null) 
                            && (this.Supports(value.Kind) == true))) {
                    PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition item = (value as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition);
                    PritaNor.Blaise.Layout.RenderDefinition.SectionReference reference = new PritaNor.Blaise.Layout.RenderDefinition.SectionReference();
                    reference.SectionName = item.Name;
                    this.Reference = reference;
                    // RoleName clears the text. RouteSectionName skips the role lookup, leaving
                    // the index at -1 so GetName is shown. Other sources try the role text named
                    // by GetRoleName.
                    if ((this.TextSourceProperty != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleName)) {
                        int sectionRoleIndex = -1;
                        if ((this.TextSourceProperty != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RouteSectionName)) {
                            sectionRoleIndex = item.RoleTexts.IndexOf(this.GetRoleName());
                        }
                        if ((sectionRoleIndex >= 0)) {
                            base.SetDefinedText(item.RoleTexts[sectionRoleIndex]);
                        }
                        else if ((this.TextSourceProperty != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleTextOnly)) {
                            this.Text.TypedValue.Text = this.GetName(item);
                        }
                        else {
                            this.Text.TypedValue.Text = null;
                        }
                    }
                    else {
                        this.Text.TypedValue.Text = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns LocalName when SelectedName is LocalName and the full Name otherwise. This
        /// overload serves design-time definitions; the next one serves runtime sections with the
        /// same rule.
        /// </summary>
        protected string GetName(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition item) {
            PritaNor.Blaise.Layout.Types.DisplayName nameValue = this.SelectedNameProperty;
            if ((nameValue == PritaNor.Blaise.Layout.Types.DisplayName.LocalName)) {
                return item.LocalName;
            }
            return item.Name;
        }
        
        protected string GetName(PritaNor.Blaise.Layout.RenderInformation.Section item) {
            PritaNor.Blaise.Layout.Types.DisplayName nameValue = this.SelectedNameProperty;
            if ((nameValue == PritaNor.Blaise.Layout.Types.DisplayName.LocalName)) {
                return item.LocalName;
            }
            return item.Name;
        }
        
        /// <summary>
        /// Runs the base setter, then for a section stores it in _dataObject. The text is filled
        /// only if Definition left it empty and the source is not RoleName.
        /// </summary>
        public override PritaNor.Blaise.Layout.RenderInformation.IDataObject DataObject {
            set {
                base.DataObject = value;
                if (((value != null) 
                            && (value.Kind == this.DataKind))) {
                    this._dataObject = value;
                    PritaNor.Blaise.Layout.RenderInformation.Section section = (value as PritaNor.Blaise.Layout.RenderInformation.Section);
                    if ((this.Text.TypedValue.HasNoText && (this.TextSourceProperty != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleName))) {
                        string roleText;
                        // RouteSectionName uses the section name; every other source reads the
                        // runtime role text under RoleName.
                        if ((this.TextSourceProperty != PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RouteSectionName)) {
                            roleText = section.GetRoleText(this.RoleName.TypedValue);
                        }
                        else {
                            roleText = this.GetName(section);
                        }
                        // RoleText falls back to the section name only when the section has no
                        // such role key at all. A role text that is present but empty stays empty,
                        // and RoleTextOnly never falls back.
                        if ((System.String.IsNullOrEmpty(roleText) 
                                    && ((this.TextSourceProperty == PritaNor.Blaise.Layout.Types.TextRoleButtonTextSource.RoleText) 
                                    && (section.RoleTexts.ContainsKey(this.RoleName.TypedValue) == false)))) {
                            roleText = this.GetName(section);
                        }
                        this.Text.TypedValue.Text = roleText;
                    }
                }
            }
        }
        
        public override ControlKind Kind {
            get {
                return ControlKind.IndexItemButton;
            }
        }
        
        public static PritaNor.Blaise.Layout.Types.StyleableFontDefinition GetDefaultControlStyleableFontDefinition() {
            return new PritaNor.Blaise.Layout.Types.StyleableFontDefinition(false);
        }
    }
    
    /// <summary>
    /// Multi-placeholder whose only difference from its base is reporting the IndexItemsArea kind.
    /// </summary>
    public class IndexItemsArea : MultiPlaceholder {
        
        public override ControlKind Kind {
            get {
                return ControlKind.IndexItemsArea;
            }
        }
    }
    
    /// <summary>
    /// Template with the IndexItem target, whose default content is one IndexItemButton and which
    /// registers a section expression reference.
    /// </summary>
    public class IndexItemTemplate : AutomaticPagePartTemplate {
        
        /// <summary>
        /// The parameterless form delegates to the bool constructor with false.
        /// </summary>
        public IndexItemTemplate() : 
                this(false) {
        }
        
        /// <summary>
        /// Passes true and ControlRestrictionMode.None to the base template.
        /// </summary>
        public IndexItemTemplate(bool createDefault) : 
                base(true, ControlRestrictionMode.None) {
        }
        
        public override PritaNor.Blaise.Layout.Shared.TemplateTarget AppliesTo {
            get {
                return PritaNor.Blaise.Layout.Shared.TemplateTarget.IndexItem;
            }
        }
        
        /// <summary>
        /// The base defaults are created first, then a single IndexItemButton is appended to Items.
        /// </summary>
        public override void CreateBlaiseDefault(int index) {
            base.CreateBlaiseDefault(index);
            this.Items.Add(new IndexItemButton());
        }
        
        /// <summary>
        /// Adds one section expression reference marked as created by the template, so it can be
        /// told apart from references added by other means.
        /// </summary>
        protected override void AddReferences(ExpressionReferenceCollection references) {
            SectionExpressionReference reference = new SectionExpressionReference();
            reference.IsCreatedByTemplate = true;
            references.Add(reference);
        }
    }
}
