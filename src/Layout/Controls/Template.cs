/*
 * Defines the abstract base for layout templates: a grid of rows and columns holding controls,
 * with parameters, shortcuts and two Boolean expressions that decide whether a template applies to
 * an object definition at design time and at run time. Static helpers map each TemplateTarget to
 * its object kind, header text, filter, image path, allowed placeholders and concrete subclass,
 * and ReadXml and WriteXml round-trip templates through XmlSerializer. A template lazily builds a
 * NestedTypeContext from its expression references and explicit parameters; parameter changes and
 * SetReferences rebuild or drop that cached context. Resource queries, renames and deletions walk
 * the items, the shortcut handlers and the parameters' control names, and Validate reports or
 * repairs naming, index, stretch and overlap problems among the controls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Shared;
using System.Linq;
using System.Reflection;
using System.Collections;
using PritaNor.Blaise.Layout.Controls.Functions;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Each XmlInclude lets an XmlSerializer built for Template, or for a member typed as Template,
    /// write and read that derived type; a subclass absent from this list cannot pass through the
    /// base type during serialization.
    /// </summary>
    [XmlInclude(typeof(ResponseValueTemplate))]
    [XmlInclude(typeof(SpecialAnswerTemplate))]
    [XmlInclude(typeof(CategoryTemplate))]
    [XmlInclude(typeof(DataValueTemplate))]
    [XmlInclude(typeof(FieldPaneTemplate))]
    [XmlInclude(typeof(ErrorPageTemplate))]
    [XmlInclude(typeof(ReceiptPageTemplate))]
    [XmlInclude(typeof(IntroPageTemplate))]
    [XmlInclude(typeof(FieldPropertyCategoryTemplate))]
    [XmlInclude(typeof(TableTemplate))]
    [XmlInclude(typeof(RowGroupColumnHeaderTemplate))]
    [XmlInclude(typeof(RowTemplate))]
    [XmlInclude(typeof(CategoryColumnHeaderTemplate))]
    [XmlInclude(typeof(FieldRowHeaderTemplate))]
    [XmlInclude(typeof(MasterPageTemplate))]
    [XmlInclude(typeof(FieldPropertyTemplate))]
    [XmlInclude(typeof(SectionTemplate))]
    [XmlInclude(typeof(OtherSpecifyTemplate))]
    [XmlInclude(typeof(OtherCategoryColumnHeaderTemplate))]
    [XmlInclude(typeof(SpecialAnswerColumnHeaderTemplate))]
    [XmlInclude(typeof(OtherSpecifyColumnHeaderTemplate))]
    [XmlInclude(typeof(RowHeaderTemplate))]
    [XmlInclude(typeof(OtherCategoryTemplate))]
    [XmlInclude(typeof(OtherSpecifyRowHeaderTemplate))]
    [XmlInclude(typeof(ColumnHeaderTemplate))]
    public abstract class Template : PropertiesAndEventsObject, IProvideStyleElementContext, IProvideTypeContext, IProvideControlStyleContext
    {
        /// <summary>
        /// Keys for AddProperty and GetProperty. Every accessor below looks its property up by one
        /// of these strings, while the XML attribute and element names are given separately as
        /// literals, so changing a key here does not change the serialized names.
        /// </summary>
        internal const string DesignWidthName = "DesignWidth";
        internal const string DesignHeightName = "DesignHeight";
        internal const string ColumnsName = "Columns";
        internal const string RowsName = "Rows";
        internal const string ParametersName = "Parameters";
        internal const string ApplicabilityConditionName = "ApplicabilityCondition";
        internal const string ApplyAtRuntimeName = "ApplyAtRuntime";
        internal const string CommentName = "Comment";

        /// <summary>
        /// Top-level controls of the template, created once in the constructor and never replaced;
        /// Items returns this same object and every walk over _items in this class sees it.
        /// </summary>
        private BaseControlCollection _items;
        /// <summary>
        /// Cached type context built by GetTypeContext; null means it is rebuilt on the next
        /// request. parametersChanged, the ParametersProperty getter and SetReferences reset or
        /// replace it, and the ApplyAtRuntime property registered in InitProperties checks whether
        /// it is set.
        /// </summary>
        private NestedTypeContext _templateContext;
        /// <summary>
        /// Both style contexts stay null until SetStyleElementContext or SetControlStyleContext
        /// stores one; the matching getters hand back exactly what was stored.
        /// </summary>
        private IStyleElementContext _styleElementContext;
        private IControlStyleContext _controlStyleContext;

        /// <summary>
        /// Filled on first read by the ExpressionReferences getter through the overridable
        /// AddReferences; null until then.
        /// </summary>
        private ExpressionReferenceCollection _expressionReferences;
        /// <summary>
        /// Shortcut definitions; the constructor hooks its OnChanged event so additions and
        /// removals are mirrored into the template's event table.
        /// </summary>
        private ShortcutDefinitionCollection _shortcuts;

        /// <summary>
        /// The kind of template
        /// </summary> 
        public abstract TemplateTarget AppliesTo { get; }

        /// <summary>
        /// Backing field for XmlIsValid; a template counts as valid XML until a caller sets it
        /// otherwise.
        /// </summary>
        private Boolean _xmlIsValid = true;

        /// <summary>
        /// allowMultiple and restrictionMode go straight to the control collection, which then
        /// knows its owning template through the Template back-reference. The shortcut collection
        /// is subscribed here so each add or remove reaches _shortcuts_OnChanged.
        /// </summary>
        protected Template(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
        {
            _items = new BaseControlCollection(allowMultiple, restrictionMode);
            _items.Template = this;

            _shortcuts = new ShortcutDefinitionCollection();
            _shortcuts.OnChanged += new EventHandler<ShortcutDefinitionCollectionChangedEventArgs>(_shortcuts_OnChanged);
        }

        /// <summary>
        /// Registers the template-level properties with defaults and editing flags: DesignWidth 800
        /// and DesignHeight 600, empty Columns and Rows lists, a Parameters collection owned by
        /// this template, two Boolean expression properties and an empty Comment. None of the value
        /// properties is styleable, and the size, grid and parameter properties refuse parameters
        /// and conditional values.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(DesignWidthName, new Property<Int32>(800){IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false});
            AddProperty(DesignHeightName, new Property<Int32>(600){IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false});
            AddProperty(ColumnsName, new CloneablePropertiesObjectListProperty<Column>(){IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false});
            AddProperty(RowsName, new CloneablePropertiesObjectListProperty<Row>(){IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false});
            AddProperty(ParametersName, new Property<ParameterCollection>(new ParameterCollection(this)){IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.ParameterCollectionEditor});
            // Subscribes to the initial parameter collection; the ParametersProperty setter moves
            // this subscription when the collection is replaced, so parametersChanged keeps firing
            // for whichever collection is current.
            Parameters.TypedValue.PropertyChanged += new PropertyChangedEventHandler(parametersChanged);

            // The applicability condition must evaluate to Boolean and uses this template as its
            // type context provider, so it sees the variables GetTypeContext declares.
            AddProperty(ApplicabilityConditionName, new ExpressionProperty(this, typeof(Boolean)));
            // ApplyAtRuntime takes its type context from the overridable
            // GetApplyAtRuntimeTypeContextProvider; the lambda passed as third argument is true
            // only once _templateContext has been built.
            AddProperty(ApplyAtRuntimeName, new ExpressionProperty(GetApplyAtRuntimeTypeContextProvider(), typeof(Boolean), x => _templateContext != null));
            AddProperty(CommentName, new Property<string>(string.Empty){IsEmptyAllowed = true, IsParameterizable = false, IsExpressionAllowed = false, IsConditionalValueAllowed = false, IsStyleable = false, PropertyEditor = PropertyEditor.ExpressionPlusEditor});
        }

        /// <summary>
        /// Explicit parameters are declared as variables in the cached type context (see
        /// InitTypeContext), so a parameter change has to refresh that cache. When the cache has a
        /// parent, attached by SetReferences, a fresh context is built at once and the same parent
        /// reattached; when it has none, the cache is dropped and GetTypeContext rebuilds it on its
        /// next call. With no cache nothing is done.
        /// </summary>
        private void parametersChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_templateContext != null)
            {
                IProvideTypeContext context = _templateContext.Parent;
                if (context != null)
                {
                    // A new context object is built instead of editing the old one, so variables
                    // of renamed or removed parameters disappear; the parent has to be set again
                    // because the new context starts without one.
                    _templateContext = new NestedTypeContext();
                    InitTypeContext(_templateContext);
                    _templateContext.Parent = context;
                }
                else
                {
                    _templateContext = null;
                }
            }
        }

        /// <summary>
        /// Overridable hook for the type context used by ApplyAtRuntime; the base returns the
        /// template itself, so run-time expressions see the same variables as the applicability
        /// condition unless a subclass supplies another provider.
        /// </summary>
        protected virtual IProvideTypeContext GetApplyAtRuntimeTypeContextProvider()
        {
            return this;
        }

        /// <summary>
        /// The name of the <see cref="IStyleElementContext">StyleElementContext</see> that this template accepts. This is always the same
        /// name as the name as the name of this template. (Only used for serialization).
        /// </summary>
        [XmlIgnore()]
        public string Name { get; set; }

        /// <summary>
        /// A description of this template (Only used for serialization).
        /// </summary>
        [XmlIgnore()]
        public string Description { get; set; }

        /// <summary>
        /// An image representing this template (Only used for serialization).
        /// </summary>
        [XmlIgnore()]
        public Byte[] Image { get; set; }

        [SizeProperty]
        [Description("A value in pixels in order to facilitate the design")]
        /// <summary>An explicit design width in pixels.</summary>
        public Property<Int32> DesignWidth
        {
            get { return GetProperty(DesignWidthName) as Property<Int32>; }
        }
        /// <summary>
        /// String form for the XML attribute: the getter renders the property through its ToString,
        /// and the setter hands the text to SetValue, which converts it to Int32.
        /// </summary>
        [XmlAttribute(AttributeName = "DesignWidth")]
        /// <summary>An explicit design width in pixels.</summary>
        public String DesignWidthProperty
        {
            get { return (GetProperty(DesignWidthName) as Property<Int32>).ToString(); }
            set { (GetProperty(DesignWidthName) as Property<Int32>).SetValue(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public virtual bool ShouldSerializeDesignWidthProperty()
        {
            // Only a width other than the 800 default registered in InitProperties is written,
            // e.g. 1024 produces a DesignWidth attribute while 800 leaves it out; this number and
            // the registered default have to agree, or a width equal to one of them would be lost
            // on reload.
            return GetDesignWidth() != 800;
        }
        /// <summary>Returns an explicit design width in pixels.</summary>
        public Int32 GetDesignWidth()
        {
            // Reads the untyped Value and casts it to Int32; the ShouldSerialize method above
            // compares this result with the default.
            return (Int32)(GetProperty(DesignWidthName) as Property<Int32>).Value;
        }

        [SizeProperty]
        [Description("A value in pixels in order to facilitate the design")]
        /// <summary>An explicit design height in pixels.</summary>
        public Property<Int32> DesignHeight
        {
            get { return GetProperty(DesignHeightName) as Property<Int32>; }
        }
        [XmlAttribute(AttributeName = "DesignHeight")]
        /// <summary>An explicit design height in pixels.</summary>
        public String DesignHeightProperty
        {
            // Same string round trip as DesignWidthProperty, converting through the property's
            // ToString and SetValue.
            get { return (GetProperty(DesignHeightName) as Property<Int32>).ToString(); }
            set { (GetProperty(DesignHeightName) as Property<Int32>).SetValue(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public virtual bool ShouldSerializeDesignHeightProperty()
        {
            // Height other than the 600 default is written; e.g. 600 is omitted and 768 is
            // written, mirroring the width rule.
            return GetDesignHeight() != 600;
        }
        /// <summary>Returns an explicit design height in pixels.</summary>
        public Int32 GetDesignHeight()
        {
            return (Int32)(GetProperty(DesignHeightName) as Property<Int32>).Value;
        }

        /// <summary>
        /// Number of default templates GetDefaultTemplates produces for this target; the base gives
        /// one and subclasses can override it.
        /// </summary>
        protected virtual Int32 DefaultCount
        {
            get { return 1; }
        }

        [Description("Rules to constrain the applicability")]
        /// <summary>Conditions of applicability.</summary>
        public Property<Expression> ApplicabilityCondition
        {
            get { return GetProperty(ApplicabilityConditionName) as Property<Expression>; }
        }
        [XmlAttribute(AttributeName = "ApplicabilityCondition")]
        /// <summary>Conditions of applicability.</summary>
        public String ApplicabilityConditionProperty
        {
            // The written text is the expression's ToString; a missing condition renders as an
            // empty string.
            get { Expression type = GetApplicabilityCondition(); if (type != null)  return type.ToString(); return string.Empty; }
            // The text is parsed as a Boolean expression and stored through
            // ApplicabilityConditionExpression, so the attribute, the expression element and the
            // text element all end up in the same property.
            set { ApplicabilityConditionExpression = ExpressionParser.ExpressionParser.ParseBooleanExpression(value); }
        }
        public Boolean ShouldSerializeApplicabilityConditionProperty()
        {
            // Always false: the attribute form is accepted on read but never written;
            // ShouldSerializeApplicabilityConditionElement decides whether the condition goes out,
            // as the ApplicabilityConditionText element.
            return false;
        }
        /// <summary>Returns the conditions of applicability (<see cref="Expression" />).</summary>
        public Expression GetApplicabilityCondition()
        {
            // Returns the parsed expression or null; IsApplicable treats null as no restriction.
            return ApplicabilityCondition.TypedValue;
        }
        /// <summary>
        /// Element form whose content the serializer reads as an AppliedFunctionExpression; like
        /// the attribute it is only ever read, because its ShouldSerialize method returns false.
        /// </summary>
        [XmlElement(ElementName = "ApplicabilityCondition", Type = typeof(AppliedFunctionExpression))]
        /// <summary>Accepts the serialized object (only used for serialization).</summary>
        public Expression ApplicabilityConditionExpression
        {
            get { return ApplicabilityCondition.TypedValue; }
            // Stores the expression as the explicit value of the property; every read path for the
            // condition goes through here.
            set { ApplicabilityCondition.SetTypedExplicit(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public Boolean ShouldSerializeApplicabilityConditionExpression()
        {
            return false;
        }

        [Description("Rules, evaluated at run time, to constrain the applicability")]
        /// <summary>Rules, evaluated at run time, to constrain the applicability.</summary>
        public Property<Expression> ApplyAtRuntime
        {
            get { return GetProperty(ApplyAtRuntimeName) as Property<Expression>; }
        }
        [XmlAttribute(AttributeName = "ApplyAtRuntime")]
        /// <summary>Rules, evaluated at run time, to constrain the applicability.</summary>
        public String ApplyAtRuntimeProperty
        {
            // Missing run-time rule renders as an empty string; the value itself is kept as a
            // parsed expression.
            get { Expression type = ApplyAtRuntime.TypedValue; if (type != null)  return type.ToString(); return string.Empty; }
            // Text is parsed as a Boolean expression before storing, so a malformed rule surfaces
            // when the XML is read rather than when the template is applied.
            set { ApplyAtRuntime.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value)); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public Boolean ShouldSerializeApplyAtRuntimeProperty()
        {
            // Always false: the attribute is accepted on read, and ApplyAtRuntimeElement is the
            // form that is written.
            return false;
        }

        [XmlAttribute("RowCount")]
        /// <summary>
        /// The number of rows in which this template is divided (Only used for serialization).
        /// </summary>
        public Int32 RowCount
        {
            // Reports at least 1 even when no Row objects exist, so an empty Rows list counts as
            // one implicit row: 0 rows read as 1, 3 rows read as 3.
            get { return Math.Max(1, Rows.TypedValue.Count); }
            // Delegates to Grid.SetRowCount with the live Rows list; CreateBlaiseDefault writes 0
            // through here, and GetRow writes the current count back before indexing.
            set { Grid.SetRowCount(Rows.TypedValue, value); }
        }
        /// <summary>
        /// The number of rows in which this template is divided (Only used for serialization).
        /// </summary>
        public Boolean ShouldSerializeRowCount()
        {
            // Written only for more than one row and only when the Rows list itself is not
            // serialized, so the count and the list never both describe the rows. Example: 4 rows
            // for which ShouldRowsBeSerialized returns false give RowCount 4; a single row writes
            // nothing.
            return this.RowCount > 1 && ShouldSerializeRowsProperty() == false;
        }

        [XmlAttribute("ColumnCount")]
        /// <summary>
        /// The number of columns in which this grid is divided (Only used for serialization).
        /// </summary>
        public Int32 ColumnCount
        {
            // Like RowCount, an empty Columns list reads as one column.
            get { return Math.Max(1, Columns.TypedValue.Count); }
            // Delegates to Grid.SetColumnCount with the live Columns list.
            set { Grid.SetColumnCount(Columns.TypedValue, value); }
        }
        /// <summary>
        /// The number of columns in which this grid is divided (Only used for serialization).
        /// </summary>
        public Boolean ShouldSerializeColumnCount()
        {
            // Written only when there is more than one column and the Columns list is not written
            // in full.
            return this.ColumnCount > 1 && ShouldSerializeColumnsProperty() == false;
        }

        /// <summary>
        /// The controls that must be rendered when the template is applied.
        /// </summary>
        [XmlArrayItem(Type = typeof(LanguageSelector)),
        XmlArrayItem(Type = typeof(ParallelTabs)),
        XmlArrayItem(Type = typeof(Panel)),
        XmlArrayItem(Type = typeof(PageIndex)),
        XmlArrayItem(Type = typeof(NumberTextBox)),
        XmlArrayItem(Type = typeof(Line)),
        XmlArrayItem(Type = typeof(LookupControl)),
        XmlArrayItem(Type = typeof(Label)),
        XmlArrayItem(Type = typeof(ImageControl)),
        XmlArrayItem(Type = typeof(VideoControl)),
        XmlArrayItem(Type = typeof(AudioControl)),
        XmlArrayItem(Type = typeof(Rectangle)),
        XmlArrayItem(Type = typeof(Hyperlink)),
        XmlArrayItem(Type = typeof(GroupText)),
        XmlArrayItem(Type = typeof(Grid)),
        XmlArrayItem(Type = typeof(FieldText)),
        XmlArrayItem(Type = typeof(FieldColumnHeaderArea)),
        XmlArrayItem(Type = typeof(FieldArea)),
        XmlArrayItem(Type = typeof(ErrorText)),
        XmlArrayItem(Type = typeof(Ellipse)),
        XmlArrayItem(Type = typeof(InputControl)),
        XmlArrayItem(Type = typeof(ResponseRadioButton)),
        XmlArrayItem(Type = typeof(TableRowControl)),
        XmlArrayItem(Type = typeof(TableCellsArea)),
        XmlArrayItem(Type = typeof(LanguagesArea)),
        XmlArrayItem(Type = typeof(LanguageButton)),
        XmlArrayItem(Type = typeof(IndexControl)),
        XmlArrayItem(Type = typeof(NumberSlider)),
        XmlArrayItem(Type = typeof(LookupTextBox)),
        XmlArrayItem(Type = typeof(SetTextBox)),
        XmlArrayItem(Type = typeof(EnumerationTextBox)),
        XmlArrayItem(Type = typeof(ParallelButton)),
        XmlArrayItem(Type = typeof(RowCellsArea)),
        XmlArrayItem(Type = typeof(SuppressButton)),
        XmlArrayItem(Type = typeof(StringTextBox)),
        XmlArrayItem(Type = typeof(SystemErrorText)),
        XmlArrayItem(Type = typeof(SpecialAnswerButton)),
        XmlArrayItem(Type = typeof(SpecialAnswerText)),
        XmlArrayItem(Type = typeof(SpecialAnswerRadioButton)),
        XmlArrayItem(Type = typeof(DropDownList)),
        XmlArrayItem(Type = typeof(TimeControl)),
        XmlArrayItem(Type = typeof(ResponseValueArea)),
        XmlArrayItem(Type = typeof(ParallelsArea)),
        XmlArrayItem(Type = typeof(IndexArea)),
        XmlArrayItem(Type = typeof(TableRowsArea)),
        XmlArrayItem(Type = typeof(RowHeadersArea)),
        XmlArrayItem(Type = typeof(SpecialAnswersArea)),
        XmlArrayItem(Type = typeof(SpecialAnswerCheckBox)),
        XmlArrayItem("UnknownControl", Type = typeof(BaseControl)),
        XmlArrayItem(Type = typeof(PageInvolvedFieldsControl)),
        XmlArrayItem(Type = typeof(GroupInvolvedFieldsControl)),
        XmlArrayItem(Type = typeof(IndexItemButton)),
        XmlArrayItem(Type = typeof(InvolvedFieldsControl)),
        XmlArrayItem(Type = typeof(FieldPropertiesAnswerListArea)),
        XmlArrayItem(Type = typeof(FieldPropertiesArea)),
        XmlArrayItem(Type = typeof(PageSuppressButton)),
        XmlArrayItem(Type = typeof(GroupSuppressButton)),
        XmlArrayItem(Type = typeof(PageErrorText)),
        XmlArrayItem(Type = typeof(GroupErrorText)),
        XmlArrayItem(Type = typeof(IndexItemsArea)),
        XmlArrayItem(Type = typeof(TableControl)),
        XmlArrayItem(Type = typeof(DateControl)),
        XmlArrayItem(Type = typeof(RouteItemsArea)),
        XmlArrayItem(Type = typeof(DatamodelText)),
        XmlArrayItem(Type = typeof(ContentArea)),
        XmlArrayItem(Type = typeof(ColumnHeadersArea)),
        XmlArrayItem(Type = typeof(ClassificationControl)),
        XmlArrayItem(Type = typeof(CategoryButton)),
        XmlArrayItem(Type = typeof(CategoryText)),
        XmlArrayItem(Type = typeof(CategoryCheckBox)),
        XmlArrayItem(Type = typeof(CategoryRadioButton)),
        XmlArrayItem(Type = typeof(CategoryColumnHeaderArea)),
        XmlArrayItem(Type = typeof(CategoryArea)),
        XmlArrayItem(Type = typeof(Button)),
        XmlArrayItem(Type = typeof(AnswerListColumnHeaderArea)),
        XmlArrayItem(Type = typeof(AnswerListArea)),
        XmlArrayItem(Type = typeof(DataValueArea))]
        public BaseControlCollection Items
        {
            // Returns the live collection, not a copy. The XmlArrayItem list maps each element
            // name to a control type, with the UnknownControl element read as a plain BaseControl;
            // a control type missing from the list cannot be serialized inside a template.
            get { return _items; }
        }

        [SizeProperty]
        [Description("The collection of columns that subdivide this template")]
        /// <summary>The collection of columns that subdivide this grid.</summary>
        public CloneablePropertiesObjectListProperty<Column> Columns
        {
            get { return GetProperty(ColumnsName) as CloneablePropertiesObjectListProperty<Column>; }
        }
        [XmlArrayItem("Column", typeof(Column))]
        [XmlArray(ElementName = "Columns")]
        /// <summary>The collection of columns that subdivide this grid.</summary>
        public CloneablePropertiesObjectList<Column> ColumnsProperty
        {
            // Exposes the list itself for the XmlArray form; assigning replaces the whole list as
            // an explicit value.
            get { return Columns.TypedValue; }
            set { Columns.SetTypedExplicit(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public bool ShouldSerializeColumnsProperty()
        {
            // Grid.ShouldColumnsBeSerialized decides whether the list goes to XML; when it
            // doesn't, ShouldSerializeColumnCount may write only the count.
            return Grid.ShouldColumnsBeSerialized(Columns.TypedValue);
        }
        /// <summary>Gets the column at the specified index.</summary>
        public Column GetColumn(int index)
        {
            // The bound uses ColumnCount, which is at least 1, so index 0 passes even when the
            // Columns list is empty. Writing ColumnCount back to itself runs Grid.SetColumnCount
            // on the live list before indexing, which is what ColumnsProperty[index] relies on
            // when the list is shorter than the reported count. Out-of-range indexes give null
            // instead of throwing.
            if (index >= 0 && index < ColumnCount) // ensure that the columns are generated
            {
                ColumnCount = ColumnCount;
                return ColumnsProperty[index];
            }
            return null;
        }

        [SizeProperty]
        [Description("The collection of rows that subdivide this template")]
        /// <summary>The collection of rows that subdivide this grid.</summary>
        public CloneablePropertiesObjectListProperty<Row> Rows
        {
            get { return GetProperty(RowsName) as CloneablePropertiesObjectListProperty<Row>; }
        }
        [XmlArrayItem("Row", typeof(Row))]
        [XmlArray(ElementName = "Rows")]
        /// <summary>The collection of rows that subdivide this grid.</summary>
        public CloneablePropertiesObjectList<Row> RowsProperty
        {
            // Exposes the Rows list for the XmlArray form; the setter replaces the whole list.
            get { return Rows.TypedValue; }
            set { Rows.SetTypedExplicit(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public bool ShouldSerializeRowsProperty()
        {
            // Grid.ShouldRowsBeSerialized decides whether rows are written as a list; otherwise
            // only RowCount may be written.
            return Grid.ShouldRowsBeSerialized(Rows.TypedValue);
        }
        /// <summary>Gets the rows at the specified index.</summary>
        public Row GetRow(int index)
        {
            // Same pattern as GetColumn: the bound uses the reported count, and writing RowCount
            // back to itself runs Grid.SetRowCount before the list is indexed; negative or too
            // large indexes return null.
            if (index >= 0 && index < RowCount) // ensure that the rows are generated
            {
                RowCount = RowCount;
                return RowsProperty[index];
            }
            return null;
        }
        [Description("A collection of parameters which can pass values from the Layout Designer to controls on the template")]
        /// <summary>Parameters: all {<see cref="Parameter">Parameter</see>} objects of the {<see cref="Description">layout definition</see>}.</summary>
        public Property<ParameterCollection> Parameters
        {
            get { return GetProperty(ParametersName) as Property<ParameterCollection>; }
        }
        [XmlArrayItem("Parameter", typeof(Parameter))]
        [XmlArray(ElementName = "Parameters")]
        /// <summary>Accepts the serialized object (only used for serialization).</summary>
        public ParameterCollection ParametersProperty
        {
            get 
            {
                // Reading an empty parameter list while a cached context without a parent exists
                // drops that cache, so the next GetTypeContext rebuilds it; a context with a
                // parent from SetReferences is kept.
                var list = Parameters.TypedValue;
                if (list.Count == 0 && _templateContext != null && _templateContext.Parent == null)
                    _templateContext = null;
                return list;
            }
            set
            {
                // A null collection is ignored and the current one kept. Otherwise the new
                // collection gets this template as parent and the change handler is moved from the
                // old collection to the new one; removing with a freshly created delegate works
                // because delegates for the same method on the same target compare equal.
                if (value != null)
                {
                    value.Parent = this;
                    Parameters.TypedValue.PropertyChanged -= new PropertyChangedEventHandler(parametersChanged);
                    Parameters.SetTypedExplicit(value);
                    Parameters.TypedValue.PropertyChanged += new PropertyChangedEventHandler(parametersChanged);
                }
            }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public bool ShouldSerializeParametersProperty()
        {
            // Parameters are written only when at least one exists, so an empty template carries
            // no Parameters element.
            return Parameters.TypedValue.Count > 0;
        }
        /// <summary>Returns the collection of {<see cref="Parameter">Parameter</see>} objects of the {<see cref="Description">layout definition</see>}.</summary>
        public ParameterCollection GetParameters()
        {
            // Returns the same collection as Parameters.TypedValue, without the cache reset the
            // ParametersProperty getter performs.
            return (GetProperty(ParametersName) as Property<ParameterCollection>).TypedValue;
        }

        [XmlElement(ElementName = "ApplicabilityConditionText")]
        /// <summary>Conditions of applicability -- element of {<see cref="ApplicabilityCondition">ApplicabilityCondition</see> property}; only used for serialization.</summary>
        public String ApplicabilityConditionElement
        {
            // The form that is actually written for the applicability condition: its ToString
            // text, or an empty string when there is none.
            get { Expression type = GetApplicabilityCondition(); if (type != null)  return type.ToString(); return string.Empty; }
            // Reading this element parses the text and stores it through
            // ApplicabilityConditionExpression, like the attribute form.
            set { ApplicabilityConditionExpression = ExpressionParser.ExpressionParser.ParseBooleanExpression(value); }
        }
        public Boolean ShouldSerializeApplicabilityConditionElement()
        {
            // Written only when a condition exists, so templates that apply unconditionally carry
            // no such element.
            return GetApplicabilityCondition() != null;
        }

        [XmlElement(ElementName = "ApplyAtRuntime")]
        /// <summary>Rules, evaluated at run time, to constrain the applicability -- element of {<see cref="ApplyAtRuntime">ApplyAtRuntime property}; only used for serialization.</summary>
        public String ApplyAtRuntimeElement
        {
            // The form that is written for the run-time rule; a missing rule reads as an empty
            // string.
            get { if (ApplyAtRuntime.TypedValue != null) return ApplyAtRuntime.TypedValue.ToString(); return string.Empty; }
            // Parsed as a Boolean expression when read, the same as the attribute form.
            set { ApplyAtRuntime.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value)); }
        }
        public Boolean ShouldSerializeApplyAtRuntimeElement()
        {
            // Written only when a run-time rule exists.
            return this.ApplyAtRuntime.TypedValue != null;
        }

        [Description("Enter your comments here")]
        /// <summary>Comment.</summary>
        public Property<string> Comment
        {
            get { return GetProperty(CommentName) as Property<string>; }
        }
        [XmlAttribute(AttributeName = "Comment")]
        /// <summary>Comment.</summary>
        public String CommentProperty
        {
            // Text round trip through the property's ToString and SetValue; the property was
            // registered with empty text allowed.
            get { return (GetProperty(CommentName) as Property<string>).ToString(); }
            set { (GetProperty(CommentName) as Property<string>).SetValue(value); }
        }
        /// <summary>Should XML-serializer serialize the object (only used for serialization).</summary>
        public virtual bool ShouldSerializeCommentProperty()
        {
            // An empty or null comment leaves the attribute out.
            return !string.IsNullOrEmpty(GetComment());
        }
        /// <summary>Returns comment.</summary>
        public String GetComment()
        {
            return (String)(GetProperty(CommentName) as Property<string>).Value;
        }

        [XmlArrayItem("Shortcut", typeof(ShortcutDefinition))]
        [XmlArray("Shortcuts")]
        public ShortcutDefinitionCollection Shortcuts 
        {
            // Returns the live collection; assigning replaces it.
            get { return _shortcuts; }
            set { _shortcuts = value; } 
        }
        public bool ShouldSerializeShortcuts()    
        {
            // Shortcuts are written only when there is at least one.
            return Shortcuts.Count > 0;
        }
        /// <summary>
        /// Mirrors collection changes into the event table: Add registers the shortcut's handler
        /// under its name and Remove drops the event of that name. Other actions fall through the
        /// switch unhandled.
        /// </summary>
        private void _shortcuts_OnChanged(object sender, ShortcutDefinitionCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case ShortcutDefinitionCollectionAction.Add:
                    AddShortcut(e.Item);
                    break;
                case ShortcutDefinitionCollectionAction.Remove:
                    RemoveShortcut(e.Item);
                    break;
            }
        }
        internal void AddShortcut(ShortcutDefinition def)
        {
            // The shortcut's name becomes the event name, so HasEvent and GetEvent find the
            // shortcut handler under that name.
            AddEvent(def.Name, def.EventHandler);
        }
        internal void RemoveShortcut(ShortcutDefinition def)
        {
            // A null definition is ignored; otherwise the event is removed by name only.
            if (def != null)
            {
                RemoveEvent(def.Name);
            }
        }

        /// <summary>
        /// Instance form keyed by AppliesTo; it is virtual, so a subclass can return another image.
        /// </summary>
        public virtual string GetFullImageName()
        {
            return GetFullImageNameForTemplateTarget(this.AppliesTo);
        }

        public static string GetFullImageName(TemplateTarget templateTarget)
        {
            return GetFullImageNameForTemplateTarget(templateTarget);
        }

        /// <summary>
        /// Maps each target to an image path in the shared resource assembly. Targets without a
        /// case of their own, such as IntroPage, ReceiptPage, ErrorPage, AbortPage, CustomPage,
        /// Language, Parallel, IndexItem and RowGroupColumnHeader, all get the common fallback
        /// path.
        /// </summary>
        private static string GetFullImageNameForTemplateTarget(TemplateTarget templateTarget)
        {
            switch(templateTarget)
            {
                    case TemplateTarget.Category: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/Category32.png";
                    case TemplateTarget.CategoryColumnHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/CategoryColumnHeader32.png";
                    case TemplateTarget.ColumnHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/ColumnHeader32.png";
                    case TemplateTarget.DataValue: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/DataValue32.png";
                    case TemplateTarget.FieldPane: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/FieldPane32.png";
                    case TemplateTarget.FieldProperty: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/FieldProperty32.png";
                    case TemplateTarget.FieldPropertyCategory: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/FieldPropertyCategory32.png";
                    case TemplateTarget.FieldRowHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/FieldRowHeader32.png";
                    case TemplateTarget.MasterPage: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/MasterPage32.png";
                    case TemplateTarget.OtherCategory: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/OtherCategory32.png";
                    case TemplateTarget.OtherCategoryColumnHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/OtherCategoryColumnHeader32.png";
                    case TemplateTarget.OtherSpecify: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/OtherSpecify32.png";
                    case TemplateTarget.OtherSpecifyColumnHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/OtherSpecifyColumnHeader32.png";
                    case TemplateTarget.OtherSpecifyRowHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/OtherSpecifyRowHeader32.png";
                    case TemplateTarget.ResponseValue: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/ResponseValue32.png";
                    case TemplateTarget.Row: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/Row32.png";
                    case TemplateTarget.RowHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/RowHeader32.png";
                    case TemplateTarget.SpecialAnswer: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/SpecialAnswer32.png";
                    case TemplateTarget.SpecialAnswerColumnHeader: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/SpecialAnswerColumnHeader32.png";
                    case TemplateTarget.Table: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/Table32.png";
                    case TemplateTarget.Section: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/Section32.png";
                    default: return  "/PritaNor.Blaise.Resources;component/Images/LayoutModelDesigner/MatrixBlock.png";
            }
        }

        /// <summary>
        /// Same mapping as GetObjectKind except for the page targets other than MasterPage:
        /// IntroPage, ReceiptPage, ErrorPage, AbortPage and CustomPage have no case here and throw
        /// ArgumentException, while GetObjectKind maps them to PageObjects.
        /// </summary>
        public static ObjectDefinitionKind GetRelatedObjectDefinitionKind(TemplateTarget templateKind)
        {
            switch (templateKind)
            {
                case TemplateTarget.MasterPage: return ObjectDefinitionKind.PageObjects;
                case TemplateTarget.FieldPane: return ObjectDefinitionKind.Field;
                case TemplateTarget.DataValue: return ObjectDefinitionKind.Field;
                case TemplateTarget.Category: 
                case TemplateTarget.CategoryColumnHeader: return ObjectDefinitionKind.Category;
                case TemplateTarget.SpecialAnswer:
                case TemplateTarget.SpecialAnswerColumnHeader: return ObjectDefinitionKind.SpecialAnswer;
                case TemplateTarget.ResponseValue: return ObjectDefinitionKind.Field;
                case TemplateTarget.Table: return ObjectDefinitionKind.TableGroup;
                case TemplateTarget.Row: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.RowHeader: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.FieldRowHeader: return ObjectDefinitionKind.Field;
                case TemplateTarget.OtherSpecifyRowHeader: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.ColumnHeader: return ObjectDefinitionKind.Field;
                case TemplateTarget.OtherSpecifyColumnHeader: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.OtherCategoryColumnHeader:
                case TemplateTarget.OtherCategory: return ObjectDefinitionKind.OtherCategory;
                case TemplateTarget.OtherSpecify: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.Language: return ObjectDefinitionKind.Language;
                case TemplateTarget.Parallel: return ObjectDefinitionKind.Parallel;
                case TemplateTarget.Section:
                case TemplateTarget.IndexItem: return ObjectDefinitionKind.SectionGroup;
                case TemplateTarget.FieldProperty: return ObjectDefinitionKind.FieldProperty;
                case TemplateTarget.RowGroupColumnHeader: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.FieldPropertyCategory: return ObjectDefinitionKind.FieldPropertyCategory;
                default:
                    throw new ArgumentException(string.Format("Template.GetRelatedObjectDefinitionKind: unexpected template target {0}", templateKind));
            }
        }

        /// <summary>
        /// The kind of template
        /// </summary>
        public ObjectDefinitionKind GetObjectKind()
        {
            // Throws ArgumentException for a target with no mapping, the same as the static form.
            return GetObjectKind(AppliesTo);
        }

        /// <summary>
        /// Get the object kind for the TemplateTarget specified
        /// </summary>
        /// <param name="templateKind">The templatetarget needed</param>
        /// <returns>The object kind for the specified TemplateTarget</returns>
        public static ObjectDefinitionKind GetObjectKind(TemplateTarget templateKind)
        {
            // Several targets share an object kind: FieldPane, DataValue, ResponseValue,
            // FieldRowHeader and ColumnHeader map to Field, and all six page targets map to
            // PageObjects. IsApplicable compares this kind with the definition's Kind, and
            // CanAddControl branches on it. Unlisted targets throw ArgumentException.
            switch (templateKind)
            {
                case TemplateTarget.MasterPage: 
                case TemplateTarget.IntroPage: 
                case TemplateTarget.ReceiptPage: 
                case TemplateTarget.ErrorPage: 
                case TemplateTarget.AbortPage: 
                case TemplateTarget.CustomPage: 
                    return ObjectDefinitionKind.PageObjects;
                case TemplateTarget.FieldPane: return ObjectDefinitionKind.Field;
                case TemplateTarget.DataValue: return ObjectDefinitionKind.Field;
                case TemplateTarget.Category:
                case TemplateTarget.CategoryColumnHeader: return ObjectDefinitionKind.Category;
                case TemplateTarget.SpecialAnswer:
                case TemplateTarget.SpecialAnswerColumnHeader: return ObjectDefinitionKind.SpecialAnswer;
                case TemplateTarget.ResponseValue: return ObjectDefinitionKind.Field;
                case TemplateTarget.Table: return ObjectDefinitionKind.TableGroup;
                case TemplateTarget.Row: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.RowHeader: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.FieldRowHeader: return ObjectDefinitionKind.Field;
                case TemplateTarget.OtherSpecifyRowHeader: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.ColumnHeader: return ObjectDefinitionKind.Field;
                case TemplateTarget.OtherCategoryColumnHeader: return ObjectDefinitionKind.OtherCategory;
                case TemplateTarget.OtherSpecifyColumnHeader: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.OtherCategory: return ObjectDefinitionKind.OtherCategory;
                case TemplateTarget.OtherSpecify: return ObjectDefinitionKind.OtherSpecifyGroup;
                case TemplateTarget.Section:
                case TemplateTarget.IndexItem: return ObjectDefinitionKind.SectionGroup;
                case TemplateTarget.Language: return ObjectDefinitionKind.Language;
                case TemplateTarget.Parallel: return ObjectDefinitionKind.Parallel;
                case TemplateTarget.FieldProperty: return ObjectDefinitionKind.FieldProperty;
                case TemplateTarget.RowGroupColumnHeader: return ObjectDefinitionKind.RowGroup;
                case TemplateTarget.FieldPropertyCategory: return ObjectDefinitionKind.FieldPropertyCategory;
                default:
                    throw new ArgumentException(string.Format("GetObjectKind. Unexpected templateKind {0}", templateKind));
            }
        }

        /// <summary>
        /// Checks whether this template is applicable for the specified 
        /// <paramref name="definition">ObjectDefinition</paramref>. This method calls 
        /// <see cref="IsApplicable(ObjectDefinition, IParameterValueCollection, IProvideContext)" />
        /// with null as valus for <paramref name="parameterValues" /> and 
        /// <paramref name="contextProvider" />. 
        /// </summary>
        /// <param name="definition">The ObjectDefinition to check</param>
        /// <returns>True, when the layout object can be used as this template; false otherwise</returns>
        public bool IsApplicable(ObjectDefinition definition)
        {
            // Without parameter values every explicit parameter takes its default value when the
            // condition is evaluated.
            return IsApplicable(definition, null, null);
        }

        /// <summary>
        /// Checks whether this template is applicable for the specified 
        /// <paramref name="definition">ObjectDefinition</paramref>.
        /// </summary>
        /// <param name="definition">The ObjectDefinition to check</param>
        /// <param name="parameterValues">Parameter values that could be used when checking conditions</param>
        /// <param name="contextProvider">The context provider that can provide the context to check other expressions </param>
        /// <returns>True, when the layout object can be used as this template; false otherwise</returns>
        public virtual bool IsApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
        {
            // A null definition throws instead of returning false.
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }
            
            // The kind check comes first: a template applies only to definitions whose Kind equals
            // its target's object kind, so a CategoryTemplate never matches a Field definition,
            // whatever its condition says.
            if (GetObjectKind(AppliesTo) == definition.Kind)
            {
                if (this.ApplicabilityCondition.TypedValue != null)
                {
                    // The condition sees the definition under its type-derived variable name and
                    // each explicit parameter as a typed value.
                    Context context = GetConditionContext(definition, parameterValues, contextProvider);
                    try
                    {
                        Object result;
                        string errorstring;
                        // If TryEval reports failure the method falls through to the final false;
                        // any exception, including an InvalidCastException when the result is not
                        // a bool, is swallowed and also gives false. A condition that cannot be
                        // evaluated therefore makes the template inapplicable rather than failing
                        // the caller.
                        if (this.ApplicabilityCondition.TypedValue.TryEval(context, new PropertyEvaluator(), out result, out errorstring))
                        {
                            return (bool)result;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // No condition means every definition of the matching kind is accepted.
                    return true;
                }
            }
            return false;
        }

        public IList<ControlKind> SupportedPlaceholders()
        {
            // Uses this template's own target; see the static form for the lists.
            return SupportedPlaceholders(AppliesTo);
        }

        /// <summary>
        /// Lists the placeholder kinds each target's template may contain. Targets without a case,
        /// such as Category, SpecialAnswer and RowHeader, get an empty list, which means no
        /// placeholder is allowed there. HasValidPlaceholders and CanAddControl both consult it.
        /// </summary>
        public static IList<ControlKind> SupportedPlaceholders(TemplateTarget templateKind)
        {
            // A new list per call, so callers can change the result without affecting later calls.
            List<ControlKind> result = new List<ControlKind>();
            switch (templateKind)
            {
                case TemplateTarget.MasterPage:
                    result.Add(ControlKind.ContentArea);
                    result.Add(ControlKind.IndexArea);
                    result.Add(ControlKind.LanguagesArea);
                    result.Add(ControlKind.ParallelsArea);
                    result.Add(ControlKind.AnswerListArea); 
                    break;
                case TemplateTarget.IntroPage:
                case TemplateTarget.CustomPage:
                    result.Add(ControlKind.LanguagesArea); 
                    break;
                case TemplateTarget.FieldPane:
                    result.Add(ControlKind.DataValueArea);
                    result.Add(ControlKind.FieldPropertiesArea);
                    break;
                case TemplateTarget.DataValue:
                    result.Add(ControlKind.ResponseValueArea);
                    result.Add(ControlKind.AnswerListArea);
                    result.Add(ControlKind.SpecialAnswersArea);
                    break;
                case TemplateTarget.Table:
                    result.Add(ControlKind.ColumnHeadersArea); 
                    result.Add(ControlKind.TableRowsArea);
                    result.Add(ControlKind.RowHeadersArea);
                    break;
                case TemplateTarget.Row:
                    result.Add(ControlKind.TableCellsArea);
                    result.Add(ControlKind.RowCellsArea);
                    break;
                case TemplateTarget.OtherCategory:
                    result.Add(ControlKind.CategoryArea);
                    result.Add(ControlKind.FieldArea);
                    break;
                case TemplateTarget.OtherSpecify:
                    result.Add(ControlKind.AnswerListArea);
                    result.Add(ControlKind.FieldPropertiesArea);
                    break;
                case TemplateTarget.ColumnHeader:
                case TemplateTarget.OtherSpecifyColumnHeader:
                    result.Add(ControlKind.AnswerListColumnHeaderArea);
                    break;
                case TemplateTarget.OtherCategoryColumnHeader:
                    result.Add(ControlKind.CategoryColumnHeaderArea);
                    result.Add(ControlKind.FieldColumnHeaderArea);
                    break;
                case TemplateTarget.Section:
                    result.Add(ControlKind.RouteItemsArea);
                    break;
                case TemplateTarget.IndexItem:
                    result.Add(ControlKind.IndexItemsArea);
                    break;
                case TemplateTarget.FieldProperty:
                    result.Add(ControlKind.FieldPropertiesAnswerListArea);
                    break;
            }
            return result;
        }
        /// <summary>
        /// Walks the control tree depth first. An unsupported placeholder makes the result false
        /// and is added to invalidControls; a supported one must also report all its template
        /// references valid; containers are searched through their children. Other controls are
        /// accepted as they are.
        /// </summary>
        private static bool HasValidPlaceholders(IList<ControlKind> supportedPlaceholders,
                                                 List<BaseControl> invalidControls,
                                                 IEnumerable<BaseControl> controls)
        {
            bool result = true;

            foreach (BaseControl control in controls)
            {
                if (control is Placeholder)
                {
                    if (!supportedPlaceholders.Contains(control.Kind))
                    {
                        result = false;
                        invalidControls.Add(control);
                    }
                    else
                    {
                        // Once result is false the && short-circuits, so later supported
                        // placeholders are not asked about their references and later containers
                        // are not searched; unsupported placeholders at this level are still
                        // collected because that branch does not depend on result.
                        result = result && ((Placeholder)control).AreAllTemplateReferencesValid();
                    }
                }
                else if (control is ControlContainer)
                {
                    result = result && HasValidPlaceholders(supportedPlaceholders, invalidControls, (control as ControlContainer).GetChildren());
                }
            }

            return result;
        }

        public bool HasValidPlaceholders()
        {
            var supportedPlaceholders = this.SupportedPlaceholders();
            var invalidControls = new List<BaseControl>();
            // Only the Boolean is returned; the controls collected as invalid stay local to this
            // call.
            return HasValidPlaceholders(supportedPlaceholders, invalidControls, Items);
        }

        public void ResetIsParsed()
        {
            // Forwards to each top-level control in collection order.
            foreach (var control in _items)
                control.ResetIsParsed();
        }

        /// <summary>
        /// Resets the template to an empty default: controls cleared, rows and columns set to 0
        /// through Grid.SetRowCount and SetColumnCount (RowCount and ColumnCount then read back as
        /// 1), and name, description and image taken from the overridable defaults. index
        /// identifies which default GetDefaultTemplates is building.
        /// </summary>
        public virtual void CreateBlaiseDefault(int index)
        {
            this.Items.Clear();
            this.RowCount = 0;
            this.ColumnCount = 0;
            this.Name = DefaultName(index);
            this.Description = DefaultDescription(index);
            // Name must be assigned first, because the image key is the target's enum name
            // followed by the template name, e.g. AppliesTo MasterPage with name Default gives the
            // key MasterPageDefault.
            this.Image = TemplateImages.GetImage(AppliesTo.ToString() + Name);
        }

        protected virtual string DefaultName(int index)
        {
            // The base ignores index and gives every default the same name.
            return "Default";
        }

        protected virtual string DefaultDescription(int index)
        {
            // The base ignores index and gives every default the same description.
            return "Default";
        }

        /// <summary>
        /// Creates templates for the target until DefaultCount of them exist, passing the current
        /// list size as index, so the defaults are numbered 0, 1, 2 and so on. Example: a subclass
        /// with DefaultCount 3 calls CreateBlaiseDefault(0), (1) and (2) on three fresh instances.
        /// DefaultCount is read from each new instance, and a template is added only while the list
        /// is short of it.
        /// </summary>
        public static IEnumerable<Template> GetDefaultTemplates(TemplateTarget target)
        {
            List<Template> result = new List<Template>();
            Template next = null;

            do 
            {
                // Created with createDefault false; CreateBlaiseDefault then sets the default
                // name, description and image.
                next = Create(target, false);
                next.CreateBlaiseDefault(result.Count);
                if (result.Count < next.DefaultCount)
                {
                    result.Add(next);
                }
            }
            while (result.Count < next.DefaultCount);
            return result;
        }

        /// <summary>
        /// Builds the context once and caches it; later calls return the same object until
        /// parametersChanged, the ParametersProperty getter or SetReferences resets it. A context
        /// built here has no parent; SetReferences attaches one.
        /// </summary>
        public virtual ITypeContext GetTypeContext()
        {
            if (_templateContext == null)
            {
                _templateContext = new NestedTypeContext();
                InitTypeContext(_templateContext);
            }
            return _templateContext;
        }

        /// <summary>
        /// Fills a type context with one variable per expression reference, one per explicit
        /// parameter, the SysDate and SysTime variables and the DATE, TIME, THICKNESS, CORNERRADIUS
        /// and GRIDUNIT functions. Reading ExpressionReferences here runs AddReferences on first
        /// use, so a subclass's references are in place before any expression is type-checked.
        /// </summary>
        internal virtual void InitTypeContext(TypeContext context)
        {
            InitTypeContext(context, ExpressionReferences);
            InitTypeContext(context, Parameters.TypedValue);
            context.AddVariable("SysDate", typeof(Date));
            context.AddVariable("SysTime", typeof(Time));
            context.AddFunctionInfo("DATE", new DateFunction());
            context.AddFunctionInfo("TIME", new TimeFunction());
            context.AddFunctionInfo("THICKNESS", new ThicknessFunction());
            context.AddFunctionInfo("CORNERRADIUS", new CornerRadiusFunction());
            context.AddFunctionInfo("GRIDUNIT", new GridUnitFunction());
        }

        internal static void InitTypeContext (TypeContext context, ObjectDefinitionKind definitionkind)
        {
            // Declares the single definition variable for a kind without needing a template
            // instance.
            InitTypeContext(context, DefinitionExpressionReference.Create(definitionkind));
        }

        internal static void InitTypeContext(TypeContext context, ExpressionReference reference)
        {
            // A null reference adds nothing; otherwise its data kind decides the variable's type
            // through NamedDataObject.GetDataObjectType.
            if (reference != null)
            {
                context.AddVariable(reference.Name, NamedDataObject.GetDataObjectType(reference.DataKind));
            }
        }

        /// <summary>The collection of {<see cref="ExpressionReference">ExpressionReference</see>} objects of the {<see cref="PropertiesObject">PropertiesObject</see>}.</summary>
        internal static void InitTypeContext (TypeContext context, ExpressionReferenceCollection references)
        {
            // Each reference is declared in collection order.
            foreach (ExpressionReference reference in references)
            {
                InitTypeContext(context, reference);
            }
        }

        public static void InitTypeContext (TypeContext context, ParameterCollection parameters)
        {
            foreach (Parameter parameter in parameters)
            {
                // Only parameters whose Source is Explicit become variables; the others are
                // skipped here and in GetConditionContext alike, so they are not declared through
                // this context.
                if (parameter.Source.TypedValue == ParameterSource.Explicit)
                {
                    context.AddVariable(parameter.Name.TypedValue, parameter.GetParameterType());
                }
            }
        }

        /// <summary>
        /// Builds the evaluation context for a condition from the definition and the template's
        /// explicit parameters, each parameter starting from its default value and optionally
        /// overridden by parameterValues.
        /// </summary>
        internal Context GetConditionContext(ObjectDefinition definition, IParameterValueCollection parameterValues = null, IProvideContext contextProvider = null)
        {
            Context result = new Context();
            if (definition != null)
            {
                // The definition is stored under the name TemplateDefinitionTypeContextProvider
                // derives from its runtime type; a null definition adds no such variable.
                result.Variables.Add(TemplateDefinitionTypeContextProvider.GetVariableName(definition.GetType()), definition);
            }
            foreach (Parameter parameter in this.ParametersProperty)
            {
                if (parameter.Source.TypedValue == ParameterSource.Explicit)
                {
                    string name = parameter.NameProperty;
                    string value = parameter.DefaultValue.TypedValue;
                    // An override is used only when the name is present and its value is non-null.
                    // A value starting with a brace is taken only when a contextProvider is given:
                    // e.g. an override beginning with { and a null provider keeps the default,
                    // while a plain override such as 12 replaces it.
                    if (parameterValues != null && parameterValues.ContainsKey(name))
                    {
                        string newValue = parameterValues[name];
                        if (newValue != null)
                        {
                            if (contextProvider != null || !newValue.StartsWith("{"))
                            {
                                value = newValue;
                            }
                        }
                    }
                    // The parameter creates a property of its own type; the string value is
                    // converted by SetValue with the given context provider, and the converted
                    // Value, not the text, goes into the context. A parameter that yields no
                    // property is left out.
                    Property property = parameter.CreateProperty();
                    if (property != null)
                    {
                        property.TypeContextProvider = contextProvider;
                        property.SetValue(value);
                        result.Variables.Add(parameter.Name.TypedValue, property.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Display names for each target, also used in validation messages. Unlisted targets fall
        /// back to the enum name plus " Template", e.g. Section gives "Section Template";
        /// RowGroupColumnHeader has its own case and returns its text without that suffix.
        /// </summary>
        public static String GetHeader(TemplateTarget templateTarget)
        {
            switch (templateTarget)
            {
                case TemplateTarget.MasterPage: return "Master Page Template";
                case TemplateTarget.IntroPage : return "Intro Page Template";
                case TemplateTarget.ReceiptPage: return "Receipt Page Template";
                case TemplateTarget.ErrorPage: return "Error Page Template";
                case TemplateTarget.FieldPane: return "Field Pane Template";
                case TemplateTarget.DataValue: return "Data Value Template";
                case TemplateTarget.Category: return "Category Template";
                case TemplateTarget.SpecialAnswer: return "Special Answer Template";
                case TemplateTarget.ResponseValue: return "Response Value Template";
                case TemplateTarget.Table:return "Table Template";
                case TemplateTarget.Row: return "Row Template";
                case TemplateTarget.RowHeader: return "Row Header Template";
                case TemplateTarget.FieldRowHeader: return "Field Row Header Template";
                case TemplateTarget.OtherSpecifyRowHeader: return "Other Specify Row Header Template";
                case TemplateTarget.ColumnHeader: return "Column Header Template";
                case TemplateTarget.OtherSpecifyColumnHeader: return "Other Specify Column Header Template";
                case TemplateTarget.CategoryColumnHeader: return "Category Column Header Template";
                case TemplateTarget.SpecialAnswerColumnHeader: return "Special Answer Column Header Template";
                case TemplateTarget.OtherCategoryColumnHeader: return "Other Category Column Header Template";
                case TemplateTarget.OtherCategory: return "Other Category Template";
                case TemplateTarget.OtherSpecify: return "Other Specify Template";
                case TemplateTarget.RowGroupColumnHeader: return "Row Group Column Header";
                default: return System.Enum.GetName(typeof(TemplateTarget), templateTarget) + " Template";
            }
        }

        /// <summary>
        /// Targets without a filter, such as Section, Language, AbortPage and CustomPage, throw a
        /// plain Exception rather than returning a value.
        /// </summary>
        public static TemplateFilter GetTemplateFilter(TemplateTarget templateTarget)
        {
            switch (templateTarget)
            {
                case TemplateTarget.MasterPage: return TemplateFilter.MasterPage;
                case TemplateTarget.FieldPane: return TemplateFilter.FieldPane;
                case TemplateTarget.DataValue: return TemplateFilter.DataValue;
                case TemplateTarget.ResponseValue: return TemplateFilter.ResponseValue;
                case TemplateTarget.Category: return TemplateFilter.Category;
                case TemplateTarget.SpecialAnswer: return TemplateFilter.SpecialAnswer;
                case TemplateTarget.Table: return TemplateFilter.Table;
                case TemplateTarget.Row: return TemplateFilter.Row;
                case TemplateTarget.ColumnHeader: return TemplateFilter.ColumnHeader;
                case TemplateTarget.CategoryColumnHeader: return TemplateFilter.CategoryColumnHeader;
                case TemplateTarget.SpecialAnswerColumnHeader: return TemplateFilter.SpecialAnswerColumnHeader;
                case TemplateTarget.OtherSpecifyColumnHeader: return TemplateFilter.OtherSpecifyColumnHeader;
                case TemplateTarget.RowGroupColumnHeader: return TemplateFilter.RowGroupColumnHeader;
                case TemplateTarget.OtherCategoryColumnHeader: return TemplateFilter.OtherCategoryColumnHeader;
                case TemplateTarget.RowHeader: return TemplateFilter.RowHeader;
                case TemplateTarget.FieldRowHeader: return TemplateFilter.FieldRowHeader;
                case TemplateTarget.OtherSpecifyRowHeader: return TemplateFilter.OtherSpecifyRowHeader;
                case TemplateTarget.OtherSpecify: return TemplateFilter.OtherSpecify;
                case TemplateTarget.OtherCategory: return TemplateFilter.OtherCategory;
                case TemplateTarget.IntroPage: return TemplateFilter.IntroPage;
                case TemplateTarget.ReceiptPage: return TemplateFilter.ReceiptPage;
                case TemplateTarget.ErrorPage: return TemplateFilter.ErrorPage;
                default:
                    throw new Exception("This template type does not have a filter");
            }
        }
        /// <summary>
        /// Returns true at the first use found, searching the controls, then the shortcut handlers,
        /// then, for Control resources only, parameters whose ControlName matches
        /// case-insensitively, and finally the base implementation.
        /// </summary>
        public override Boolean HasResource(ResourceKind resourceKind, String resourceName, Object resourceInfo)
        {
            foreach (BaseControl control in _items)
            {
                if (control.HasResource(resourceKind, resourceName, resourceInfo))
                {
                    return true;
                }
            }
            foreach (ShortcutDefinition shortcut in this.Shortcuts)
            {
                if (shortcut.EventHandler.HasResource(resourceKind, resourceName, resourceInfo))
                {
                    return true;
                }
            }
            if (resourceKind == ResourceKind.Control)
            {
                foreach (Parameter parameter in this.Parameters.TypedValue)
                {
                    if (parameter.ControlName.TypedValue.Equals((resourceName), StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return base.HasResource(resourceKind, resourceName, resourceInfo);
        }

        public override int GetResourceReferenceCount(ResourceKind resourceKind, String resourceName, Object resourceInfo)
        {
            // Sums the uses found in the same places as HasResource, starting from the base count;
            // each matching parameter adds exactly one. Example: base 1, two controls reporting 2
            // and 0, and one parameter naming the control give 4.
            Int32 result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);

            foreach (BaseControl control in _items)
            {
                result += control.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            foreach (ShortcutDefinition shortcut in this.Shortcuts)
            {
                result += shortcut.EventHandler.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            if (resourceKind == ResourceKind.Control)
            {
                foreach (Parameter parameter in this.Parameters.TypedValue)
                {
                    if (parameter.ControlName.TypedValue.Equals((resourceName), StringComparison.OrdinalIgnoreCase))
                    {
                        result += 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends to the caller's list instead of returning a new one, so several templates can
        /// collect into one result. Properties, controls, template events and shortcut handlers
        /// each report their own references; the position arguments passed along record where each
        /// was found: property name, control name, or event or shortcut name.
        /// </summary>
        public void GetResourceReferences(String resourceSetName, ResourceElementType resourceElementType, String resourceElementSubType, String resourceElementName,
                                          ResourceKind resourceKind, String resourceName, Object resourceInfo,
                                          List<ResourceReference> result)
        {
            foreach (Property property in this.Properties)
            {
                property.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", property.Name, "",
                                                resourceKind, resourceName, resourceInfo, result);
            }
            foreach (BaseControl control in _items)
            {
                control.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, control.Name.TypedValue, "", "", resourceKind, resourceName, resourceInfo, result);
            }
            foreach (PritaNor.Blaise.Layout.Actions.EventHandler eventHandler in this.Events)
            {
                eventHandler.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", "", eventHandler.Name, 
                                                    resourceKind, resourceName, resourceInfo, result);
            }
            foreach (ShortcutDefinition shortcut in this.Shortcuts)
            {
                shortcut.EventHandler.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, "", "", shortcut.Name,
                                                    resourceKind, resourceName, resourceInfo, result);
            }
            if (resourceKind == ResourceKind.Control)
            {
                foreach (Parameter parameter in this.Parameters.TypedValue)
                {
                    // An empty resourceName selects every parameter that names a control;
                    // otherwise only a case-insensitive match counts. A parameter with an empty
                    // ControlName never yields an entry.
                    if (string.IsNullOrEmpty(resourceName) || parameter.ControlName.TypedValue.Equals((resourceName), StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(parameter.ControlName.TypedValue))
                        {
                            ResourceReference reference = new ResourceReference();
                            reference.ItemName = parameter.ControlName.TypedValue;
                            reference.ResourceSet = resourceSetName;
                            reference.ResourceElementType = resourceElementType;
                            reference.ResourceElementSubType = resourceElementSubType;
                            reference.ResourceElementName = resourceElementName;
                            reference.ControlName = "";
                            reference.PropertyName = "";
                            reference.EventName = "";
                            // Index is the 1-based position the new entry takes in result, e.g.
                            // with 3 entries already present the new one gets Index 4.
                            reference.Index = result.Count + 1;
                            result.Add(reference);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames in the base, the controls, the shortcut handlers and, for control resources, in
        /// every parameter ControlName that matches case-insensitively; the new name is stored
        /// exactly as given.
        /// </summary>
        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            foreach (BaseControl control in _items)
            {
                control.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
            foreach (ShortcutDefinition shortcut in this.Shortcuts)
            {
                shortcut.EventHandler.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
            if (resourceKind == ResourceKind.Control)
            {
                foreach (Parameter parameter in this.Parameters.TypedValue)
                {
                    if (parameter.ControlName.TypedValue.Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
                    {
                        parameter.ControlName.SetTypedExplicit(newResourceName);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes references in the base, the controls and the shortcut handlers; for control
        /// resources, parameters bound to the deleted control are removed entirely rather than
        /// cleared.
        /// </summary>
        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);
            foreach (BaseControl control in _items)
            {
                control.DeleteResource(resourceKind, resourceName, resourceInfo);
            }
            foreach (ShortcutDefinition shortcut in this.Shortcuts)
            {
                shortcut.EventHandler.DeleteResource(resourceKind, resourceName, resourceInfo);
            }
            if (resourceKind == ResourceKind.Control)
            {
                // Matches are collected first and removed afterwards, so the parameter collection
                // is not changed while it is being enumerated.
                List<Parameter> deleteList = new List<Parameter>();
                foreach (Parameter parameter in this.Parameters.TypedValue)
                {
                    if (parameter.ControlName.TypedValue.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
                    {
                        deleteList.Add(parameter);
                    }
                }
                foreach (Parameter parameter in deleteList)
                {
                    this.Parameters.TypedValue.Remove(parameter);
                }
            }
        }

        /// <summary>
        /// Passes the style to each top-level item in order.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            foreach (BaseControl control in _items)
            {
                control.ApplyStyle(style);
            }
        }

        /// <summary>
        /// clearControlStyle reaches every top-level item unchanged.
        /// </summary>
        public void ApplyControlStyle(Boolean clearControlStyle = false)
        {
            foreach (BaseControl control in _items)
            {
                control.ApplyControlStyle(clearControlStyle);
            }
        }

        /// <summary>
        /// Forwards to each top-level item.
        /// </summary>
        public void DeleteCombinedFonts()
        {
            foreach (BaseControl control in _items)
            {
                control.DeleteCombinedFonts();
            }
        }

        /// <summary>
        /// Factory keyed by target, used by GetDefaultTemplates and Clone. createDefault reaches
        /// every constructor except those for CategoryColumnHeader, SpecialAnswerColumnHeader and
        /// OtherCategoryColumnHeader, which are built with parameterless constructors, so the flag
        /// has no effect for them. Unknown targets throw ArgumentException.
        /// </summary>
        public static Template Create (TemplateTarget templateTarget, Boolean createDefault)
        {
            switch (templateTarget)
            {
                case TemplateTarget.MasterPage: return new MasterPageTemplate(createDefault);
                case TemplateTarget.IntroPage: return new IntroPageTemplate(createDefault);
                case TemplateTarget.ReceiptPage: return new ReceiptPageTemplate(createDefault);
                case TemplateTarget.ErrorPage: return new ErrorPageTemplate(createDefault);
                case TemplateTarget.FieldPane: return new FieldPaneTemplate(createDefault);
                case TemplateTarget.DataValue: return new DataValueTemplate(createDefault);
                case TemplateTarget.Category: return new CategoryTemplate(createDefault);
                case TemplateTarget.SpecialAnswer: return new SpecialAnswerTemplate(createDefault);
                case TemplateTarget.ResponseValue: return new ResponseValueTemplate(createDefault);
                case TemplateTarget.Table: return new TableTemplate(createDefault);
                case TemplateTarget.Row: return new RowTemplate(createDefault);
                case TemplateTarget.RowHeader: return new RowHeaderTemplate(createDefault);
                case TemplateTarget.FieldRowHeader: return new FieldRowHeaderTemplate(createDefault);
                case TemplateTarget.OtherSpecifyRowHeader: return new OtherSpecifyRowHeaderTemplate(createDefault);
                case TemplateTarget.ColumnHeader: return new ColumnHeaderTemplate(createDefault);
                case TemplateTarget.OtherSpecifyColumnHeader: return new OtherSpecifyColumnHeaderTemplate(createDefault);
                case TemplateTarget.CategoryColumnHeader: return new CategoryColumnHeaderTemplate();
                case TemplateTarget.SpecialAnswerColumnHeader: return new SpecialAnswerColumnHeaderTemplate();
                case TemplateTarget.OtherCategoryColumnHeader: return new OtherCategoryColumnHeaderTemplate();
                case TemplateTarget.OtherCategory: return new OtherCategoryTemplate(createDefault);
                case TemplateTarget.OtherSpecify: return new OtherSpecifyTemplate(createDefault);
                case TemplateTarget.Section: return new SectionTemplate(createDefault);
                case TemplateTarget.AbortPage: return new AbortPageTemplate(createDefault);
                case TemplateTarget.CustomPage: return new CustomPageTemplate(createDefault);
                case TemplateTarget.Language: return new LanguageTemplate(createDefault);
                case TemplateTarget.Parallel: return new ParallelTemplate(createDefault);
                case TemplateTarget.IndexItem: return new IndexItemTemplate(createDefault);
                case TemplateTarget.FieldProperty: return new FieldPropertyTemplate(createDefault);
                case TemplateTarget.RowGroupColumnHeader: return new RowGroupColumnHeaderTemplate(createDefault);
                case TemplateTarget.FieldPropertyCategory: return new FieldPropertyCategoryTemplate(createDefault);
                default:
                    throw new ArgumentException(string.Format("Template.Create: Unexpected template kind {0}", templateTarget));
            }
        }

        /// <summary>
        /// Chooses the concrete type from the name of the start element the reader is on and
        /// deserializes it. An element name not in this chain, including those for targets such as
        /// AbortPage, CustomPage, Language or OtherSpecifyRowHeader, yields null without
        /// deserializing anything.
        /// </summary>
        public static Template ReadXml(XmlReader reader)
        {
            XmlSerializer serializer = null;
            if (reader.IsStartElement("MasterPageTemplate"))
            {
                serializer = new XmlSerializer(typeof(MasterPageTemplate));
            }
            else if (reader.IsStartElement("IntroPageTemplate"))
            {
                serializer = new XmlSerializer(typeof(IntroPageTemplate));
            }
            else if (reader.IsStartElement("ReceiptPageTemplate"))
            {
                serializer = new XmlSerializer(typeof(ReceiptPageTemplate));
            }
            else if (reader.IsStartElement("ErrorPageTemplate"))
            {
                serializer = new XmlSerializer(typeof(ErrorPageTemplate));
            }
            else if (reader.IsStartElement("FieldPaneTemplate"))
            {
                serializer = new XmlSerializer(typeof(FieldPaneTemplate));
            }
            else if (reader.IsStartElement("DataValueTemplate"))
            {
                serializer = new XmlSerializer(typeof(DataValueTemplate));
            }
            else if (reader.IsStartElement("CategoryTemplate"))
            {
                serializer = new XmlSerializer(typeof(CategoryTemplate));
            }
            else if (reader.IsStartElement("SpecialAnswerTemplate"))
            {
                serializer = new XmlSerializer(typeof(SpecialAnswerTemplate));
            }
            else if (reader.IsStartElement("ResponseValueTemplate"))
            {
                serializer = new XmlSerializer(typeof(ResponseValueTemplate));
            }
            else if (reader.IsStartElement("TableTemplate"))
            {
                serializer = new XmlSerializer(typeof(TableTemplate));
            }
            else if (reader.IsStartElement("RowTemplate"))
            {
                serializer = new XmlSerializer(typeof(RowTemplate));
            }
            else if (reader.IsStartElement("RowHeaderTemplate"))
            {
                serializer = new XmlSerializer(typeof(RowHeaderTemplate));
            }
            else if (reader.IsStartElement("FieldRowHeaderTemplate"))
            {
                serializer = new XmlSerializer(typeof(FieldRowHeaderTemplate));
            }
            else if (reader.IsStartElement("ColumnHeaderTemplate"))
            {
                serializer = new XmlSerializer(typeof(ColumnHeaderTemplate));
            }
            else if(reader.IsStartElement("RowGroupColumnHeaderTemplate"))
            {
                serializer = new XmlSerializer(typeof(RowGroupColumnHeaderTemplate));
            }
            else if (reader.IsStartElement("OtherCategoryTemplate"))
            {
                serializer = new XmlSerializer(typeof(OtherCategoryTemplate));
            }
            else if (reader.IsStartElement("OtherSpecifyTemplate"))
            {
                serializer = new XmlSerializer(typeof(OtherSpecifyTemplate));
            }
            else if (reader.IsStartElement("SectionTemplate"))
            {
                serializer = new XmlSerializer(typeof(SectionTemplate));
            }
            else if (reader.IsStartElement("FieldPropertyTemplate"))
            {
                serializer = new XmlSerializer(typeof(FieldPropertyTemplate));
            }
            else if (reader.IsStartElement("FieldPropertyCategoryTemplate"))
            {
                serializer = new XmlSerializer(typeof(FieldPropertyCategoryTemplate));
            }
            if (serializer != null)
            {
                // Any attribute or element the chosen type does not map makes the read fail with
                // an exception instead of being skipped, so a template with unexpected content is
                // rejected as a whole.
                serializer.UnknownAttribute += (s, e) => { throw new XmlException(e.Attr.Name + " not expected"); };
                serializer.UnknownElement += (s, e) => { throw new XmlException(e.Element.Name + " not expected"); };
                // The chosen type always derives from Template, so the as-cast yields the
                // deserialized object.
                return serializer.Deserialize(reader) as Template;
            }
            return null;
        }

        /// <summary>
        /// Serializes with the runtime type, so the root element carries the subclass name ReadXml
        /// looks for, e.g. a TableTemplate is written as a TableTemplate element. Mapping the empty
        /// prefix to the empty namespace keeps XmlSerializer from adding its default xsi and xsd
        /// namespace declarations.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(writer, this, ns);
        }

        /// <summary>
        /// Builds a fresh template of the same target and copies properties, events, items and
        /// shortcuts into it. Name, Description and Image carry XmlIgnore and are copied only when
        /// setXmlIgnoredProperties is true; the image bytes are then cloned, so the copy does not
        /// share the array.
        /// </summary>
        public Template Clone(Boolean setXmlIgnoredProperties = false)
        {
            Template result = Template.Create(this.AppliesTo, false);
            this.CopyTo(result);
            if (setXmlIgnoredProperties)
            {
                result.Name = this.Name;
                result.Description = this.Description;
                result.Image = this.Image != null ? (byte[])this.Image.Clone() : null;
            }
            return result;
        }

        /// <summary>
        /// Copies into an existing template, which may be of another subclass: properties and
        /// events are copied only where the target has one of the same name, so the target keeps
        /// its own extras. Items are copied with the true flag and shortcuts through their
        /// collection's CopyTo; Name, Description and Image are left to Clone. A null target is
        /// ignored.
        /// </summary>
        public virtual void CopyTo(Template target)
        {
            if (target != null)
            {
                foreach (Property property in this.Properties)
                {
                    if (target.HasProperty(property.Name))
                    {
                        property.CopyTo(target.GetProperty(property.Name, true), false);
                    }
                }
                foreach (PritaNor.Blaise.Layout.Actions.EventHandler eventHandler in this.Events)
                {
                    if (target.HasEvent(eventHandler.Name))
                    {
                        eventHandler.CopyTo(target.GetEvent(eventHandler.Name));
                    }
                }
                this.Items.CopyTo(target.Items, true);
                this.Shortcuts.CopyTo(target.Shortcuts);
            }
        }
        /// <summary>
        /// Prepares a control placed in this template: its type context provider becomes the
        /// template, and if it has no expression references yet it receives clones of the
        /// template's. A data-bound control skips every reference whose DataKind equals its own
        /// DataKind. A control that already has references keeps them untouched, so calling this
        /// twice adds nothing.
        /// </summary>
        internal void InitItem (BaseControl item)
        {
            if (item != null)
            {
                item.TypeContextProvider = this;
                if (item.ExpressionReferences.Count == 0)
                {
                    if (item is IBindToDataObject)
                    {
                        IBindToDataObject bindToDataObject = item as IBindToDataObject;
                        foreach (ExpressionReference reference in ExpressionReferences)
                        {
                            if (reference.DataKind != bindToDataObject.DataKind)
                            {
                                item.ExpressionReferences.Add(reference.Clone(true));
                            }
                        }
                    }
                    else
                    {
                        ExpressionReferences.CopyTo(item.ExpressionReferences, true);
                    }
                }
            }
        }

        /// <summary>
        /// Static variant for callers without a template instance: a control that is not data-bound
        /// and has no references yet gets one definition reference for the kind; any other control
        /// is left alone.
        /// </summary>
        internal static void InitItem (BaseControl item, ObjectDefinitionKind definitionkind)
        {
            if (item != null)
            {
                if (!(item is IBindToDataObject))
                {
                    if (item.ExpressionReferences.Count == 0)
                    {
                        AddDefinitionReference(item, definitionkind);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the collection on first read by running AddReferences into a new collection; the
        /// check after AddReferences keeps any collection stored meanwhile, so the field is
        /// assigned at most once.
        /// </summary>
        internal ExpressionReferenceCollection ExpressionReferences
        {
            get 
            {
                if (_expressionReferences == null)
                {
                    ExpressionReferenceCollection result = new ExpressionReferenceCollection();
                    AddReferences(result);
                    if (_expressionReferences == null)
                    {
                        _expressionReferences = result;
                    }
                }
                return _expressionReferences;
            }
        }

        /// <summary>
        /// Empty in the base; subclasses add their references here. Called by the
        /// ExpressionReferences getter and again by InitRuntimeItem for each run-time item that
        /// gets a relevance expression.
        /// </summary>
        protected virtual void AddReferences(ExpressionReferenceCollection references)
        {
        }

        /// <summary>
        /// Creates the definition reference for the kind and marks it IsCreatedByTemplate before
        /// adding it; InitRuntimeItem later clears that mark on references it adds to run-time
        /// items.
        /// </summary>
        internal static void  AddDefinitionReference(ExpressionReferenceCollection references, ObjectDefinitionKind definitionkind)
        {
            DefinitionExpressionReference reference = DefinitionExpressionReference.Create(definitionkind);
            reference.IsCreatedByTemplate = true;
            references.Add(reference);
        }

        /// <summary>
        /// Adds to the control's own reference collection.
        /// </summary>
        private static void AddDefinitionReference(BaseControl item, ObjectDefinitionKind definitionkind)
        {
            AddDefinitionReference(item.ExpressionReferences, definitionkind);
        }

        /// <summary>
        /// Variant for several kinds: a null list or control is ignored, and an unbound control
        /// without references gets one definition reference per kind, in list order.
        /// </summary>
        internal static void InitItem (BaseControl item, IEnumerable<ObjectDefinitionKind> definitionkinds)
        {
            if (item != null && definitionkinds != null)
            {
                if (!(item is IBindToDataObject))
                {
                    if (item.ExpressionReferences.Count == 0)
                    {
                        foreach (ObjectDefinitionKind kind in definitionkinds)
                        {
                            AddDefinitionReference(item, kind);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Copies the grid layout and parameter values to the run-time item, then works out its
        /// relevance. The caller's condition and ApplyAtRuntime are combined, a constant result is
        /// stored as a fixed value, and anything else is stored as an expression together with the
        /// references it needs.
        /// </summary>
        public virtual void InitRuntimeItem (RuntimeItem rtItem, Expression condition = null, NamedTypedValueCollection parameters = null)
        {
            this.Columns.CopyTo(rtItem.Columns, false);
            this.Rows.CopyTo(rtItem.Rows, false);
            if (parameters != null)
            {
                parameters.CopyTo(rtItem.ParameterValues);                                          
            }
            Expression expression = this.ApplyAtRuntime.TypedValue;
            if (condition != null)
            {
                if (expression != null)
                {
                    // Both present gives condition AND ApplyAtRuntime; with only one, that one is
                    // used alone, and with neither the item's relevance is not touched.
                    expression = ExpressionHelper.GetAnd(condition, expression);
                }
                else
                {
                    expression = condition;
                }
            }
            if (expression != null)
            {
                // A constant such as true is stored as an explicit value, so no expression has to
                // be evaluated at run time.
                if (expression is BooleanConstantExpression)
                {
                    BooleanConstantExpression bce = expression as BooleanConstantExpression;
                    rtItem.IsRelevant.SetTypedExplicit(bce.Value);
                }
                else
                {
                    rtItem.IsRelevant.SetExpression(expression);
                }
                // References appended by AddReferences start at the old count; only those are
                // marked IsCreatedByTemplate false, e.g. 2 existing and 1 added means only index 2
                // is changed. References are added only when a relevance expression exists.
                int count = rtItem.ExpressionReferences.Count;
                this.AddReferences(rtItem.ExpressionReferences);
                for (int index = count; index < rtItem.ExpressionReferences.Count; index++)
                {
                    rtItem.ExpressionReferences[index].IsCreatedByTemplate = false;
                }
            }
        }

        internal IProvideStyleElementContext ContextProvider
        {
            // Returns the template itself as its own style element context provider.
            get { return this; }
        }
        public virtual void SetReferences(IEnumerable<String> fieldReferences, IEnumerable<IFunctionDeclaration> functionDeclarations)
        {
            // A null list of field references leaves the cached context as it is.
            if (fieldReferences != null)
            {
                // The cache is dropped and rebuilt first, so _templateContext is non-null when the
                // parent is assigned; the new parent supplies the field references and function
                // declarations to expressions.
                _templateContext = null;
                GetTypeContext();
                _templateContext.Parent = new TemplateStateContextProvider(fieldReferences, functionDeclarations);
            }
        }

        public void SetStyleElementContext(IStyleElementContext context)
        {
            // Stored as given; GetStyleElementContext returns it.
            _styleElementContext = context;
        }
        public void SetControlStyleContext(IControlStyleContext context)
        {
            // Stored as given; GetControlStyleContext returns it.
            _controlStyleContext = context;
        }

        public override Boolean IsValid
        { 
            get 
            { 
                // A template counts as valid only if its own properties and its whole control
                // collection are.
                return base.IsValid && this.Items.IsValid;
            } 
        }

        /// <summary>
        /// Validates a template
        /// </summary>
        /// <param name="resourceTemplateName">The name of the template, or "" or null when unkwown</param>
        /// <param name="errors">The errors of various severity.
        /// If an error has level 1, then it is likely an error, but might not be so.
        /// If an error has level 2, then there is certainly something wrong.
        /// If an error has level 3, style message. In case of doubt, err at level 2.
        /// <param name="fixErrors">Whether errors must be repaired or not.</param>
        /// </param>
        public Boolean Validate(string resourceTemplateName, List<Tuple<string, string, int>> errors, bool fixErrors, string resourceSetName, string languageName, TemplateTarget templateTarget, List<Tuple<string, string, string, int>> propertyErrors)
        {
            // Runs the checks in a fixed order: property and event validity (only when
            // propertyErrors is given), control names, parameter names, stretch-only columns and
            // rows, out-of-range indexes, then overlapping spans. The result is true only if
            // fixErrors repaired something; reported problems go into errors as control name,
            // message and level, and do not affect it. Overlaps are reported but never repaired.
            SortedSet<string> identifiers = new SortedSet<string>();
            String additionalTemplateInfo = string.Empty;
            Boolean result = false;

            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo += String.Format(" in Resource Set {0}", resourceSetName);
            } 
            // additionalTemplateInfo locates the template in messages, e.g. resource set Main and
            // target Table give " in Resource Set Main of type Table".
            additionalTemplateInfo += String.Format(" of type {0}", templateTarget);

            if (propertyErrors != null)
            {
                ValidatePropertiesAndEventsObject(string.Empty, this, propertyErrors, "Template " + this.Name + additionalTemplateInfo);
            }
            foreach (BaseControl control in this.GetControls())
            {
                List<Tuple<string, int>> localerrors = new List<Tuple<string, int>>();
                // Control names go into identifiers, so a repeated control name is reported as a
                // duplicate; each message is paired with the control's name.
                ValidateName(control.Name.TypedValue, "control", control.Kind.ToString(), identifiers, resourceTemplateName, additionalTemplateInfo, localerrors);
                foreach (Tuple<string, int> localerror in localerrors)
                {
                    errors.Add(new Tuple<string, string, int>(control.Name.TypedValue, localerror.Item1, localerror.Item2));
                }
                if (propertyErrors != null)
                {
                    string id = "Control " + control.Name.TypedValue;
                    ValidatePropertiesAndEventsObject(control.Name.TypedValue, control, propertyErrors, id);
                }
            }
            // Cleared so control names and parameter names are checked as separate sets; a
            // parameter may share a name with a control.
            identifiers.Clear();
            foreach (Parameter parameter in this.Parameters.TypedValue)
            {
                List<Tuple<string, int>> localerrors = new List<Tuple<string, int>>();
                // Parameter errors carry an empty control name, since they belong to the template
                // itself.
                ValidateName(parameter.Name.TypedValue, "parameter", parameter.TypeNameProperty, identifiers, resourceTemplateName, additionalTemplateInfo, localerrors);
                foreach (Tuple<string, int> localerror in localerrors)
                {
                    errors.Add(new Tuple<string, string, int>("", localerror.Item1, localerror.Item2));
                }
            }
            // Stretch checks run for the template grid first and then for each container; any
            // repair makes the overall result true.
            if (ValidateAutoStretch(errors, fixErrors, resourceSetName))
            {
                result = true;
            }
            foreach (BaseControl control in GetControls())
            {
                if (control is ControlContainer)
                {
                    if (ValidateAutoStretch(control as ControlContainer, errors, fixErrors, resourceSetName))
                    {
                        result = true;
                    }
                }
            }
            // Index checks likewise cover the template and then each container, clamping
            // out-of-range positions when fixErrors is true.
            if (ValidateIndexes(errors, fixErrors, resourceSetName))
            {
                result = true;
            }
            foreach (BaseControl control in GetControls())
            {
                if (control is ControlContainer)
                {
                    if (ValidateIndexes(control as ControlContainer, errors, fixErrors, resourceSetName))
                    {
                        result = true;
                    }
                }
            }
            ValidateSpans(errors, resourceSetName);
            return result;
        }
        private void ValidatePropertiesObject(string controlName, PropertiesObject propertyOwner, List<Tuple<string, string, string, int>> errors, string ownertext)
        {
            // Each property of the object is checked on its own; errors are tagged with
            // controlName and ownertext.
            foreach (Property property in propertyOwner.Properties)
            {
                ValidateProperty(controlName, property, errors, ownertext);
            }
        }
        private void ValidatePropertiesAndEventsObject(string controlName, PropertiesAndEventsObject propertyOwner, List<Tuple<string, string, string, int>> errors, string ownertext)
        {
            // After the properties, the actions of every event are checked, with the event name
            // woven into the owner text.
            ValidatePropertiesObject(controlName, propertyOwner, errors, ownertext);
            foreach (ActionsEventHandler eventHandler in propertyOwner.Events)
            {
                ValidateActions(controlName, String.Format("Event {0} of {1}", eventHandler.Name, ownertext), eventHandler.Actions, errors);
            }
        }
        /// <summary>
        /// Properties using a conditional or expression value are checked through their value tree;
        /// expression properties through their validator; lists of PropertiesObject items item by
        /// item; anything else through its IsValid flag. Every error is level 2.
        /// </summary>
        private void ValidateProperty(string controlName, Property property, List<Tuple<string, string, string, int>> errors, string ownertext)
        {
            if (property.UseConditionalValue || property.UseExpression)
            {
                ValidateProperty(controlName, property.Name, property.PropertyValue, errors, ownertext);
            }
            else if (property is ExpressionProperty)
            {
                ExpressionProperty expressionProperty = property as ExpressionProperty;
                if (expressionProperty.TypedValue != null)
                {
                    ValidationResult result = expressionProperty.Validator(expressionProperty.TypedValue);
                    if (!result.IsValid)
                    {
                        errors.Add(new Tuple<string, string, string, int>(controlName, property.Name, String.Format(" Property {0} of {1} has invalid expression:{2}", property.Name, ownertext, result.ErrorMessage), 2));
                    }
                }
            }
            else if (property.ValueType.IsGenericType)
            {
                Type[] genericArguments = property.ValueType.GetGenericArguments();
                // Only a generic type with one argument derived from PropertiesObject is treated
                // as a list of sub-objects; e.g. the Columns property, a list of Column, has each
                // Column validated with its position in the message.
                if (genericArguments.Length == 1 && genericArguments[genericArguments.GetLowerBound(0)].IsSubclassOf(typeof(PropertiesObject)))
                {
                    IEnumerable list = property.Value as IEnumerable;
                    if (list != null)
                    {
                        int index = 0;
                        foreach (PropertiesObject value in list)
                        {
                            ValidatePropertiesObject(controlName, value, errors, String.Format(" Item {0} of Property {1} of {2}", index, property.Name, ownertext));
                            index++;
                        }
                    }
                }
            }
            else if (!property.IsValid)
            {
                errors.Add(new Tuple<string, string, string, int>(controlName, property.Name, String.Format(" Property {0} of {1} has invalid value", property.Name, ownertext), 2));
            }
        }
        private void ValidateActions(string controlName, string eventName, ActionCollection actions, List<Tuple<string, string, string, int>> errors)
        {
            // Each action's own properties are checked; a Conditional action also has its Then and
            // Else branches checked recursively, so nested conditions at any depth are covered.
            // Messages start with the action kind, e.g. "Conditional Action of Event …".
            foreach (PritaNor.Blaise.Layout.Actions.Action action in (actions as CloneablePropertiesObjectList<PritaNor.Blaise.Layout.Actions.Action>))
            {
                ValidatePropertiesObject(controlName, action, errors, String.Format("{1} Action of {0}", eventName, action.Kind));
                if (action.Kind == ActionKind.Conditional)
                {
                    ConditionalAction conditionalAction = action as ConditionalAction;
                    ValidateActions(controlName, eventName, conditionalAction.ThenBranch.TypedValue, errors);
                    ValidateActions(controlName, eventName, conditionalAction.ElseBranch.TypedValue, errors);
                }
            }
        }
        private void ValidateProperty(string controlName, string propertyName, PropertyValue propertyValue, List<Tuple<string, string, string, int>> errors, string ownertext)
        {
            // A conditional value reports its own condition, then both branches are checked, which
            // may themselves be conditional; an expression value reports only its own validity;
            // plain values need no check here.
            ConditionalPropertyValue cpropertyValue = propertyValue as ConditionalPropertyValue;
            if (cpropertyValue != null)
            {
                if (!cpropertyValue.IsValid)
                {
                    errors.Add(new Tuple<string, string, string, int>(controlName, propertyName, String.Format(" Property {0} of {1} has invalid condition:{2}", propertyName, ownertext, cpropertyValue.ErrorMessage), 2));
                }
                ValidateProperty(controlName, propertyName, cpropertyValue.ThenValue, errors, ownertext);
                ValidateProperty(controlName, propertyName, cpropertyValue.ElseValue, errors, ownertext);
            }
            else
            {
                ExpressionPropertyValue epropertyValue = propertyValue as ExpressionPropertyValue;
                if (epropertyValue != null)
                {
                    if (!epropertyValue.IsValid)
                    {
                        errors.Add(new Tuple<string, string, string, int>(controlName, propertyName, String.Format(" Property {0} of {1} has invalid expression:{2}", propertyName, ownertext, epropertyValue.ErrorMessage), 2));
                    }
                }
            }
        }
        /// <summary>
        /// A control whose column or row index is at or beyond the template's count is either
        /// clamped to the last index or reported at level 2. Example: ColumnCount 3 and index 5
        /// becomes 2. Because the counts are at least 1, the clamped index is never negative.
        /// </summary>
        private Boolean ValidateIndexes(List<Tuple<string, string, int>> errors, Boolean fixErrors, String resourceSetName)
        {
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName); 
            }
            Boolean result = false;
            foreach (BaseControl control in _items)
            {
                if (control.GetColumnIndex().Value >= this.ColumnCount)
                {
                    if (fixErrors)
                    {
                        control.ColumnIndex.TypedValue.Value = this.ColumnCount - 1;
                        result=true;
                    }
                    else
                    {
                        errors.Add(new Tuple<string, string, int>(control.Name.TypedValue,
                                                                String.Format("Column Index of {0} in {1} {2}{3} is out of bounds", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo),
                                                                2));
                    }
                }
                
                if (control.GetRowIndex().Value >= this.RowCount)
                {
                    if (fixErrors)
                    {
                        control.RowIndex.TypedValue.Value = this.RowCount - 1;
                        result=true;
                    }
                    else
                    {
                        errors.Add(new Tuple<string, string, int>(control.Name.TypedValue,
                                                                String.Format("Row Index of {0} in {1} {2}{3} is out of bounds", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo),
                                                                2));
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same check against the container's own column and row counts; the message still names
        /// the template, not the container.
        /// </summary>
        private Boolean ValidateIndexes(ControlContainer controlContainer, List<Tuple<string, string, int>> errors, Boolean fixErrors, String resourceSetName)
        {
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName);
            }
            bool result = false;
            foreach (BaseControl control in controlContainer.GetChildren())
            {
                if (control.GetColumnIndex().Value >= controlContainer.GetColumnCount())
                {
                    if (fixErrors)
                    {
                        control.ColumnIndex.TypedValue.Value = controlContainer.GetColumnCount() - 1;
                        result = true;
                    }
                    else
                    {
                        errors.Add(new Tuple<string, string, int>(control.Name.TypedValue, String.Format("Column Index of {0} in {1} {2}{3} is out of bounds", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 2));
                    }
                }

                if (control.GetRowIndex().Value >= controlContainer.GetRowCount())
                {
                    if (fixErrors)
                    {
                        control.RowIndex.TypedValue.Value = controlContainer.GetRowCount() - 1;
                        result = true;
                    }
                    else
                    {
                        errors.Add(new Tuple<string, string, int>(control.Name.TypedValue, String.Format("Row Index of {0} in {1} {2}{3} is out of bounds", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 2));
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Groups top-level controls by column and by row index. A column is checked when its index
        /// lies beyond the defined columns or its explicit width is Stretch; a defined column
        /// without an explicit width is skipped. If every control there has an explicit Stretch
        /// width and none is a placeholder, the widths are set to Auto or a level 1 error is added.
        /// Example: column 0 with Stretch width holding two Stretch labels is reported. Rows follow
        /// the same rule with heights.
        /// </summary>
        private Boolean ValidateAutoStretch(List<Tuple<string, string, int>> errors, Boolean fixErrors, String resourceSetName)
        {
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName);
            }
            Dictionary<Int32, List<BaseControl>> sameColumn = new Dictionary<int, List<BaseControl>>();
            Dictionary<Int32, List<BaseControl>> sameRow = new Dictionary<int, List<BaseControl>>();
            Boolean result = false;
            foreach (BaseControl control in _items)
            {
                if(sameColumn.ContainsKey(control.GetColumnIndex().Value))
                {
                    sameColumn[control.GetColumnIndex().Value].Add(control);
                }
                else
                {
                    List<BaseControl> list = new List<BaseControl>();
                    list.Add(control);
                    sameColumn.Add(control.GetColumnIndex().Value, list);
                }
                if(sameRow.ContainsKey(control.GetRowIndex().Value))
                {
                    sameRow[control.GetRowIndex().Value].Add(control);
                }
                else
                {
                    List<BaseControl> list = new List<BaseControl>();
                    list.Add(control);
                    sameRow.Add(control.GetRowIndex().Value, list);
                }
            }
            foreach (KeyValuePair<Int32, List<BaseControl>> pair in sameColumn)
            {
                Int32 index = pair.Key;
                Boolean needsColumn = true;
                if (index < this.Columns.TypedValue.Count)
                {
                    Column column = this.Columns.TypedValue[index];
                    if (column.Width.UseExplicit)
                    {
                        needsColumn = column.Width.TypedValue.UnitType == GridUnitType.Stretch;
                    }
                    else
                    {
                        needsColumn = false;
                    }
                }
                if (needsColumn)
                {
                    Boolean allControlsStretch = true;
                    foreach (BaseControl control in pair.Value)
                    {
                        if (control is Placeholder)
                        {
                            allControlsStretch = false;
                        }
                        else if (control.Width.UseExplicit)
                        {
                            if (control.Width.TypedValue.UnitType != UnitType.Stretch)
                            {
                                allControlsStretch = false;
                            }
                        }
                        else
                        {
                            allControlsStretch = false;
                        }
                    }
                    if (allControlsStretch)
                    {
                        if (fixErrors)
                        {
                            foreach (BaseControl control in pair.Value)
                            {
                                // Every control in the column is changed, not only one, so the
                                // column no longer holds only stretch elements.
                                control.Width.SetTypedExplicit(Unit.Auto());
                                result = true;
                            }
                        }
                        else
                        {
                            errors.Add(new Tuple<string, string, int>("", String.Format("Column {0} of {1} {2}{3} contains only stretch elements", index, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                        }
                    }
                }
            }
            foreach (KeyValuePair<Int32, List<BaseControl>> pair in sameRow)
            {
                Int32 index = pair.Key;
                Boolean needsRow = true;
                if (index < this.Rows.TypedValue.Count)
                {
                    Row row = this.Rows.TypedValue[index];
                    if (row.Height.UseExplicit)
                    {
                        needsRow = row.Height.TypedValue.UnitType == GridUnitType.Stretch;
                    }
                    else
                    {
                        needsRow = false;
                    }
                }
                if (needsRow)
                {
                    Boolean allControlsStretch = true;
                    foreach (BaseControl control in pair.Value)
                    {
                        if (control is Placeholder)
                        {
                            allControlsStretch = false;
                        }
                        else if (control.Height.UseExplicit)
                        {
                            if (control.Height.TypedValue.UnitType != UnitType.Stretch)
                            {
                                allControlsStretch = false;
                            }
                        }
                        else
                        {
                            allControlsStretch = false;
                        }
                    }
                    if (allControlsStretch)
                    {
                        if (fixErrors)
                        {
                            foreach (BaseControl control in pair.Value)
                            {
                                control.Height.SetTypedExplicit(Unit.Auto());
                                result = true;
                            }
                        }
                        else
                        {
                            errors.Add(new Tuple<string, string, int>("", String.Format("Row {0} of {1} {2}{3} contains only stretch elements", index, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// For a Grid with a fixed explicit size, columns with Content or Proportional width and
        /// rows with such height are reset to Undefined or reported at level 1. The children are
        /// then checked like the template's own grid, with the per-container rule below deciding
        /// which columns and rows need the check.
        /// </summary>
        private Boolean ValidateAutoStretch(ControlContainer controlContainer, List<Tuple<string, string, int>> errors, Boolean fixErrors, String resourceSetName)
        {
            bool result = false;
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName);
            }
            if (controlContainer is Grid)
            {
                var grid = controlContainer as Grid;
                if (grid.Width.UseExplicit)
                {
                    Unit testUnit = grid.Width.TypedValue;
                    if (testUnit.UnitType == UnitType.Fixed)
                    {
                        Int32 index = -1;
                        foreach (var column in grid.Columns.TypedValue)
                        {
                            index++;
                            if (column.Width.UseExplicit)
                            {
                                // Example: a Grid with a fixed width and a column whose width is
                                // Content is reported for that column index; columns without an
                                // explicit width are skipped.
                                if (column.Width.TypedValue.UnitType == GridUnitType.Content || column.Width.TypedValue.UnitType == GridUnitType.Proportional)
                                {
                                    if (fixErrors)
                                    {
                                        column.Width.SetTypedExplicit(GridUnit.Undefined());
                                        result = true;
                                    }
                                    else
                                    {
                                        errors.Add(new Tuple<string, string, int>(grid.Name.TypedValue, String.Format("The width of column {0} of control {1} of {2} {3}{4} can not be determined", index, grid.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                                    }
                                }
                            }
                        }
                    }
                }
                if (grid.Height.UseExplicit)
                {
                    Unit testUnit = grid.Height.TypedValue;
                    if (testUnit.UnitType == UnitType.Fixed)
                    {
                        Int32 index = -1;
                        foreach (var row in grid.Rows.TypedValue)
                        {
                            index++;
                            if (row.Height.UseExplicit)
                            {
                                if (row.Height.TypedValue.UnitType == GridUnitType.Content || row.Height.TypedValue.UnitType == GridUnitType.Proportional)
                                {
                                    if (fixErrors)
                                    {
                                        row.Height.SetTypedExplicit(GridUnit.Undefined());
                                        result = true;
                                    }
                                    else
                                    {
                                        errors.Add(new Tuple<string, string, int>(grid.Name.TypedValue, String.Format("The height of row {0} of control {1} of {2} {3}{4} can not be determined", index, grid.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Dictionary<Int32, List<BaseControl>> sameColumn = new Dictionary<int, List<BaseControl>>();
            Dictionary<Int32, List<BaseControl>> sameRow = new Dictionary<int, List<BaseControl>>();
            foreach (BaseControl control in controlContainer.GetChildren())
            {
                if (sameColumn.ContainsKey(control.GetColumnIndex().Value))
                {
                    sameColumn[control.GetColumnIndex().Value].Add(control);
                }
                else
                {
                    List<BaseControl> list = new List<BaseControl>();
                    list.Add(control);
                    sameColumn.Add(control.GetColumnIndex().Value, list);
                }
                if (sameRow.ContainsKey(control.GetRowIndex().Value))
                {
                    sameRow[control.GetRowIndex().Value].Add(control);
                }
                else
                {
                    List<BaseControl> list = new List<BaseControl>();
                    list.Add(control);
                    sameRow.Add(control.GetRowIndex().Value, list);
                }
            }
            foreach (KeyValuePair<Int32, List<BaseControl>> pair in sameColumn)
            {
                Int32 index = pair.Key;
                Boolean needsColumn = true;
                // Which columns are checked depends on the container: a Panel only when its own
                // width is explicit and Fixed; a Grid by its column definition as for the
                // template; a TableRowControl by its parent TableControl's columns when it has
                // one, else by its own. Any other container type checks every column.
                if (controlContainer is Panel)
                {
                    needsColumn = (controlContainer.Width.UseExplicit && controlContainer.Width.TypedValue.UnitType == UnitType.Fixed);
                }
                else if (controlContainer is Grid)
                {
                    Grid grid = controlContainer as Grid;
                    if (index < grid.Columns.TypedValue.Count)
                    {
                        Column column = grid.Columns.TypedValue[index];
                        if (column.Width.UseExplicit)
                        {
                            needsColumn = column.Width.TypedValue.UnitType == GridUnitType.Stretch;
                        }
                        else
                        {
                            needsColumn = false;
                        }
                    }
                }
                else if (controlContainer is TableRowControl)
                {
                    // A row inside a table takes its column definitions from the table, so the
                    // check follows the table's widths rather than the row's own list.
                    TableRowControl tableRowControl = controlContainer as TableRowControl;
                    if (tableRowControl.Parent is TableControl)
                    {
                        TableControl tableControl = tableRowControl.Parent as TableControl;
                        if (index < tableControl.Columns.TypedValue.Count)
                        {
                            Column column = tableControl.Columns.TypedValue[index];
                            if (column.Width.UseExplicit)
                            {
                                needsColumn = column.Width.TypedValue.UnitType == GridUnitType.Stretch;
                            }
                            else
                            {
                                needsColumn = false;
                            }
                        }
                    }
                    else if (index < tableRowControl.Columns.TypedValue.Count)
                    {
                        Column column = tableRowControl.Columns.TypedValue[index];
                        if (column.Width.UseExplicit)
                        {
                            needsColumn = column.Width.TypedValue.UnitType == GridUnitType.Stretch;
                        }
                        else
                        {
                            needsColumn = false;
                        }
                    }
                }
                if (needsColumn)
                {
                    Boolean allControlsStretch = true;
                    foreach (BaseControl control in pair.Value)
                    {
                        if (control is Placeholder)
                        {
                            allControlsStretch = false;
                        }
                        else if (control.Width.UseExplicit)
                        {
                            Unit testUnit = control.Width.TypedValue;
                            if (testUnit.UnitType != UnitType.Stretch)
                            {
                                allControlsStretch = false;
                            }
                        }
                        else
                        {
                            allControlsStretch = false;
                        }
                    }
                    if (allControlsStretch)
                    {
                        if (fixErrors)
                        {
                            foreach (BaseControl control in pair.Value)
                            {
                                control.Width.SetTypedExplicit(Unit.Auto());
                                result = true;
                            }
                        }
                        else
                        {
                            errors.Add(new Tuple<string,string, int>(controlContainer.Name.TypedValue, String.Format("Column {0} of control {1} of {2} {3}{4} contains only stretch elements", index, controlContainer.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                        }
                    }
                }
            }
            foreach (KeyValuePair<Int32, List<BaseControl>> pair in sameRow)
            {
                Int32 index = pair.Key;
                Boolean needsRow = true;
                // Rows use the same rule for Panel and Grid; other containers, including
                // TableRowControl, check every row.
                if (controlContainer is Panel)
                {
                    needsRow = (controlContainer.Height.UseExplicit && controlContainer.Height.TypedValue.UnitType == UnitType.Fixed);
                }
                else if (controlContainer is Grid)
                {
                    Grid grid = controlContainer as Grid;
                    if (index < grid.Rows.TypedValue.Count)
                    {
                        Row row = grid.Rows.TypedValue[index];
                        if (row.Height.UseExplicit)
                        {
                            needsRow = row.Height.TypedValue.UnitType == GridUnitType.Stretch;
                        }
                        else
                        {
                            needsRow = false;
                        }
                    }
                }
                if (needsRow)
                {
                    Boolean allControlsStretch = true;
                    foreach (BaseControl control in pair.Value)
                    {
                        if (control is Placeholder)
                        {
                            allControlsStretch = false;
                        }
                        else if (control.Height.UseExplicit)
                        {
                            Unit testUnit = control.Height.TypedValue;
                            if (testUnit.UnitType != UnitType.Stretch)
                            {
                                allControlsStretch = false;
                            }
                        }
                        else
                        {
                            allControlsStretch = false;
                        }
                    }
                    if (allControlsStretch)
                    {
                        if (fixErrors)
                        {
                            foreach (BaseControl control in pair.Value)
                            {
                                control.Height.SetTypedExplicit(Unit.Auto());
                                result = true;
                            }
                        }
                        else
                        {
                            errors.Add(new Tuple<string, string, int>(controlContainer.Name.TypedValue, String.Format("Row {0} of control {1} of {2} {3}{4} contains only stretch elements", index, controlContainer.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo), 1));
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Marks every cell each top-level control covers in a row-to-column map; a cell already
        /// taken adds a level 2 overlap error for the later control, once per shared cell. Example:
        /// A at row 0, column 0 with ColSpan 2 takes columns 0 and 1, so B at row 0, column 1 is
        /// reported once. A span of 0 claims no cells.
        /// </summary>
        private void ValidateSpans(List<Tuple<string, string, int>> errors, String resourceSetName)
        {
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName);
            }
            Dictionary<int, Dictionary<int, bool>> grid = new Dictionary<int, Dictionary<int, bool>>();
            foreach (BaseControl control in _items)
            {
                for (int rowindex = control.RowIndex.TypedValue.Value; rowindex < control.RowIndex.TypedValue.Value + control.RowSpan.TypedValue.Value; rowindex++)
                {
                    Dictionary<int, bool> rowDictionary;
                    if (!grid.ContainsKey(rowindex))
                    {
                        rowDictionary = new Dictionary<int, bool>();
                        grid.Add(rowindex, rowDictionary);
                    }
                    else
                    {
                        rowDictionary = grid[rowindex];
                    }
                    for (int columnindex = control.ColumnIndex.TypedValue.Value; columnindex < control.ColumnIndex.TypedValue.Value + control.ColSpan.TypedValue.Value; columnindex++)
                    {
                        if (!rowDictionary.ContainsKey(columnindex))
                        {
                            rowDictionary.Add(columnindex, true);
                        }
                        else
                        {
                            errors.Add(new Tuple<string, string, int>("",
                                                                    String.Format("Control {0} of {1} {2}{3} overlaps with another control", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo),
                                                                    2));
                        }
                    }
                }
                // Containers get their own fresh map through the recursive overload, since child
                // positions refer to the container's grid.
                if (control is ControlContainer)
                {
                    ValidateSpans(control as ControlContainer, errors, resourceSetName);
                }
            }
        }
        /// <summary>
        /// Same cell map for a container's children, recursing into nested containers so every
        /// level is checked.
        /// </summary>
        private void ValidateSpans(ControlContainer controlContainer, List<Tuple<string, string, int>> errors, String resourceSetName)
        {
            string additionalTemplateInfo = String.Empty;
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                additionalTemplateInfo = String.Format(" in Resource Set {0}", resourceSetName);
            }
            Dictionary<int, Dictionary<int, bool>> grid = new Dictionary<int, Dictionary<int, bool>>();
            foreach (BaseControl control in controlContainer.GetChildren())
            {
                for (int rowindex = control.RowIndex.TypedValue.Value; rowindex < control.RowIndex.TypedValue.Value + control.RowSpan.TypedValue.Value; rowindex++)
                {
                    Dictionary<int, bool> rowDictionary;
                    if (!grid.ContainsKey(rowindex))
                    {
                        rowDictionary = new Dictionary<int, bool>();
                        grid.Add(rowindex, rowDictionary);
                    }
                    else
                    {
                        rowDictionary = grid[rowindex];
                    }
                    for (int columnindex = control.ColumnIndex.TypedValue.Value; columnindex < control.ColumnIndex.TypedValue.Value + control.ColSpan.TypedValue.Value; columnindex++)
                    {
                        if (!rowDictionary.ContainsKey(columnindex))
                        {
                            rowDictionary.Add(columnindex, true);
                        }
                        else
                        {
                            errors.Add(new Tuple<string, string, int>("",
                                                                    String.Format("Control {0} of {1} {2}{3} overlaps with another control", control.Name.TypedValue, GetHeader(AppliesTo), Name, additionalTemplateInfo),
                                                                    2));
                        }
                    }
                }
                if (control is ControlContainer)
                {
                    ValidateSpans(control as ControlContainer, errors, resourceSetName);
                }
            }
        }
        /// <summary>
        /// Empty names and repeated names are level 2 errors; the format puts the object type in
        /// {3} and the name or type name in {2}. The set compares names case-sensitively, so names
        /// differing only in case pass here.
        /// </summary>
        private static void ValidateName(string name, string objecttype, string typename, SortedSet<string> identifierNames, string resourceTemplateName, string additionalTemplateInfo, List<Tuple<string, int>> errors)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (identifierNames.Contains(name))
                {
                    errors.Add(new Tuple<string, int>(String.Format("Template {0}{1} has more than one {3} named {2}", resourceTemplateName, additionalTemplateInfo, name, objecttype), 2));
                }
                else
                {
                    identifierNames.Add(name);
                }
            }
            else
            {
                errors.Add(new Tuple<string, int>(String.Format("Template {0}{1} has a {3} of type {2} that has an empty name", resourceTemplateName, additionalTemplateInfo, typename, objecttype), 2));
            }
        }

        public List<BaseControl> GetControls()
        {
            // Delegates to the control collection; Validate uses this list for name and container
            // checks.
            return _items.GetControls();
        }

        /// <summary>
        /// A name must be a valid identifier and, for a control, must not equal another control's
        /// name ignoring case; the control being renamed is excluded, so keeping its own name is
        /// allowed. For objects that are not controls only the identifier rule applies.
        /// </summary>
        public Boolean IsValidControlName(PropertiesObject propertiesObject, String value)
        {
            if (!Utils.IsValidIdentifier(value))
            {
                return false;
            }
            if (propertiesObject is BaseControl)
            {
                BaseControl control = propertiesObject as BaseControl;
                foreach (BaseControl existingControl in this.GetControls())
                {
                    if (existingControl != control && existingControl.Name.TypedValue.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public IStyleElementContext GetStyleElementContext()
        {
            return _styleElementContext;
        }
        public IControlStyleContext GetControlStyleContext()
        {
            return _controlStyleContext;
        }

        /// <summary>A flag which determines whether the current object is valid (only used for serialization).</summary>
        [XmlIgnore()]
        public Boolean XmlIsValid
        {
            // Flag kept for callers handling serialized templates; nothing in this class reads it.
            get { return _xmlIsValid; }
            set { _xmlIsValid = value; }
        }

        /// <summary>An error message (only used for serialization).</summary>
        [XmlIgnore()]
        public String ErrorMessage { get; set; }
        /// <summary>Xml representation of the invalid object (only used for serialization).</summary>
        [XmlIgnore()]
        public String Xml { get; set; }
        public override void ExplicitInitProperties()
        {
            // Forwards to each top-level control.
            foreach (BaseControl control in _items)
            {
                control.ExplicitInitProperties();
            }
        }

        /// <summary>
        /// A template with more than one row cannot go inside a TableRowControl, and every
        /// top-level control must also accept the parent kind. Example: a two-row template is
        /// refused for TableRowControl, while a one-row template passes if its controls allow it.
        /// </summary>
        public Boolean IsAllowedInside (ControlKind parentControlKind)
        {
            if (parentControlKind == ControlKind.TableRowControl)
            {
                if (this.RowCount > 1)
                {
                    return false;
                }
            }
            foreach (BaseControl control in Items)
            {
                if (!control.IsAllowedInside(parentControlKind))
                {
                    return false;
                }
            }
            return true;
        }

        public Boolean CanAddControl (ControlKind kind)
        {
            // Placeholder kinds are checked against SupportedPlaceholders first; a supported
            // placeholder kind not named in the switch below then falls to the default and is
            // allowed.
            if (Placeholder.IsPlaceholder(kind) && !this.SupportedPlaceholders().Contains(kind))
            {
                return false;
            }
            switch (kind)
            {
                // Group controls are allowed only in templates for table, row, other-specify and
                // section groups.
                case ControlKind.GroupText:
                case ControlKind.GroupErrorText:
                case ControlKind.GroupSuppressButton:
                    switch (this.GetObjectKind())
                    {
                        case ObjectDefinitionKind.TableGroup:
                        case ObjectDefinitionKind.RowGroup:
                        case ObjectDefinitionKind.OtherSpecifyGroup:
                        case ObjectDefinitionKind.SectionGroup:
                            return true;
                        default:
                            return false;
                    }
                case ControlKind.IndexItemButton:
                    return this.GetObjectKind() == ObjectDefinitionKind.SectionGroup;
                case ControlKind.ParallelButton:
                    return this.GetObjectKind() == ObjectDefinitionKind.Parallel;
                case ControlKind.LanguageButton:
                    return this.GetObjectKind() == ObjectDefinitionKind.Language;

                // These page-level controls belong only on the master page.
                case ControlKind.ParallelTabs:
                case ControlKind.IndexControl:
                case ControlKind.PageErrorText:
                case ControlKind.PageSuppressButton:
                    return this.AppliesTo == TemplateTarget.MasterPage;
                case ControlKind.LanguageSelector:
                    switch (this.AppliesTo)
                    {
                        case TemplateTarget.MasterPage:
                        case TemplateTarget.IntroPage:
                        case TemplateTarget.CustomPage:
                            return true;
                    }
                    return false;
                case ControlKind.CategoryButton:
                case ControlKind.CategoryCheckBox:
                case ControlKind.CategoryRadioButton:
                case ControlKind.CategoryText:
                    switch (this.GetObjectKind())
                    {
                        case ObjectDefinitionKind.Category:
                        case ObjectDefinitionKind.OtherCategory:
                        case ObjectDefinitionKind.FieldPropertyCategory: return true;
                    }
                    return false;
                case ControlKind.SpecialAnswerCheckBox:
                case ControlKind.SpecialAnswerRadioButton:
                case ControlKind.SpecialAnswerText:
                case ControlKind.SpecialAnswerButton:
                    return this.GetObjectKind() == ObjectDefinitionKind.SpecialAnswer;
                case ControlKind.ClassificationControl:
                case ControlKind.LookupControl:
                case ControlKind.ResponseRadioButton:
                case ControlKind.SuppressButton:
                case ControlKind.LookupTextBox:
                case ControlKind.InvolvedFieldsControl:
                    return this.GetObjectKind() == ObjectDefinitionKind.Field;
                // Input controls are allowed for field and field property templates only. Kinds
                // not named in this switch, such as Label or Panel, are allowed in every template.
                case ControlKind.DateControl:
                case ControlKind.DropDownList:
                case ControlKind.ErrorText:
                case ControlKind.NumberTextBox:
                case ControlKind.StringTextBox:
                case ControlKind.TimeControl:
                case ControlKind.SetTextBox:
                case ControlKind.EnumerationTextBox:
                case ControlKind.NumberSlider:
                    {
                        ObjectDefinitionKind objectKind = this.GetObjectKind();
                        return objectKind == ObjectDefinitionKind.Field || objectKind == ObjectDefinitionKind.FieldProperty;
                    }

                default:
                    return true;
            }
        }
    }
}
