using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    #region AbortPageTemplate

    /// <summary>
    /// Represents a Abort Page Template.
    /// </summary>
    public class AbortPageTemplate : PageTemplate
    {
        #region ElementName

        /// <summary>
        /// Defines the element name that is generated during persisting
        /// </summary>
        public const string ElementName = "AbortPageTemplate";

        #endregion //ElementName

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortPageTemplate"/> class.
        /// </summary>
        public AbortPageTemplate() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortPageTemplate"/> class.
        /// </summary>
        /// <param name="createDefault">if set to <c>true</c> [create default].</param>
        public AbortPageTemplate(bool createDefault)
        {
            // The parameterless constructor passes false, so an instance made by deserialization
            // starts with no columns or rows and takes them from persisted data instead.
            if (createDefault)
            {
                this.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                this.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Applies to.
        /// </summary>
        /// <value>The applies to.</value>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Shared.Template" />
        public override TemplateTarget AppliesTo { get { return TemplateTarget.AbortPage; } }

        /// <summary>
        /// Default count.
        /// </summary>
        /// <value>The default count.</value>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Shared.Template" />
        protected override int DefaultCount { get { return 1; } }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Determines whether the specified definition is applicable.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="contextProvider">The context provider.</param>
        /// <returns>
        ///   Always <c>false</c>.
        /// </returns>
        public override bool IsApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
        {
            // The abort page template is never picked by rule matching; it is only produced as a
            // default.
            return false;
        }


        /// <summary>
        /// Generates the default abort page template.
        /// </summary>
        /// <returns></returns>
        public static AbortPageTemplate GenerateDefaultAbortPageTemplate()
        {
            return new AbortPageTemplate(true);
        }

        /// <summary>
        /// Defaults the name.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        protected override string DefaultName(int index) { return "Default"; }

        /// <summary>
        /// Defaults the description.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        protected override string DefaultDescription(int index) { return "Default Abort Page Template"; }
        /// <summary>
        /// Creates the blaise default.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Types.Persistable" />
        public override void CreateBlaiseDefault(int index) 
        {
            // The base defaults are created first; the grid layout below is then appended on top
            // of them.
            base.CreateBlaiseDefault(index);

            // The page gets a single star-sized cell, so the one grid added below fills the whole
            // page.
            this.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            this.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));

            Grid grid = new Grid();
            grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

            // The first row is star-sized and takes the remaining height; the second row has an
            // undefined size. With row 0 stretching, the title label sits in the expanding area.
            grid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Width.SetTypedExplicit(Unit.Stretch());
            grid.Height.SetTypedExplicit(Unit.Stretch());

            // The grid is added to Items before it gets children. The label is attached to the
            // grid, not to the page, so it lands in the grid's first cell.
            this.Items.Add(grid);

            Label label = new Label();
            label.Width.SetTypedExplicit(Unit.Stretch());
            label.Height.SetTypedExplicit(Unit.Stretch());
            label.Margin.SetTypedExplicit(new Thickness(20));
            // The text is a key reference resolved elsewhere, not literal display text.
            label.Text.TypedValue.Text = "<text key=txtAbortPageTitle>";

            grid.Children.Add(label);
        }

        #endregion //Methods
    }

    #endregion //AbortPageTemplate

    #region AnswerListArea

    /// <summary>
    /// Represents a Answer list area.
    /// </summary>
    public class AnswerListArea : MultiPlaceholder
    {
        #region Properties

        /// <summary>
        /// Kind.
        /// </summary>
        /// <value>The kind.</value>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Controls.BaseControl" />
        public override ControlKind Kind { get { return ControlKind.AnswerListArea; } }

        #endregion //Properties
    }

    #endregion //AnswerListArea

    #region AnswerListColumnHeaderArea

    /// <summary>
    /// Represents a Answer list column header area.
    /// </summary>
    public class AnswerListColumnHeaderArea : MultiPlaceholder
    {
        #region Properties

        /// <summary>
        /// Kind.
        /// </summary>
        /// <value>The kind.</value>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Controls.BaseControl" />
        public override ControlKind Kind { get { return ControlKind.AnswerListColumnHeaderArea; } }

        #endregion //Properties
    }

    #endregion //AnswerListColumnHeaderArea

    #region AudioControl

    /// <summary>
    /// Represents a Audio Control.
    /// </summary>
    public class AudioControl : BaseControl
    {
        #region Constants

        internal const string SourceName = "Source";
        internal const string AutoPlayName = "AutoPlay";
        internal const string URIName = "URI";

        #endregion //Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioControl"/> class.
        /// </summary>
        public AudioControl()
        {
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Initialises all properties.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            // None of these three properties is styleable, so styles cannot supply them; each one
            // defaults to an empty or false value.
            AddProperty(SourceName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.ControlImage });
            AddProperty(AutoPlayName, new Property<bool>(false) { IsStyleable = false, IsEmptyAllowed = true });
            AddProperty(URIName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true });
        }
        #endregion //Methods

        #region Properties

        /// <summary>
        /// Kind.
        /// </summary>
        /// <value>The kind.</value>
        /// <seealso cref="T:PritaNor.Blaise.Layout.Controls.BaseControl" />
        public override ControlKind Kind { get { return ControlKind.AudioControl; } }

        /// <summary>
        /// Source.
        /// </summary>
        /// <value>The source.</value>
        [Description("Points to a media item of type audio")]
        public Property<string> Source { get { return GetProperty(SourceName, true) as Property<string>; } }

        /// <summary>
        /// Gets or sets the source as an xml property.
        /// </summary>
        /// <value>The source property.</value>
        [XmlAttribute(AttributeName = SourceName)]
        public string SourceProperty
        {
            // The XML attribute round-trips through the property's string form; the setter parses
            // text back through SetValue.
            get { return Source.ToString(); }
            set { Source.SetValue(value); }
        }

        /// <summary>
        /// Returns true if the object's value has been modified so that
        /// it no longer has it's default value.  In addition, returns true 
        /// if the default value has been explicitly set instead of implicitly assumed.
        /// </summary>
        /// <returns>
        /// Bool: true if the value has been explicitly set, else false
        /// </returns>
        public bool ShouldSerializeSourceProperty()
        {
            // The attribute is omitted while the source still holds its implicit default, the
            // empty string.
            return !Source.HasDefaultValue;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <returns></returns>
        public string GetSource()
        {
            return Source.TypedValue;
        }

        /// <summary>
        /// AutoPlay.
        /// </summary>
        /// <value>The auto play.</value>
        [Description("AutoPlay")]
        public Property<bool> AutoPlay { get { return GetProperty(AutoPlayName, true) as Property<bool>; } }

        /// <summary>
        /// Gets or sets the auto play property.
        /// </summary>
        /// <value>The auto play property.</value>
        [XmlAttribute(AttributeName = AutoPlayName)]
        public string AutoPlayProperty
        {
            // AutoPlay is stored as text in XML. The setter relies on SetValue to convert a string
            // such as "true" back to bool.
            get { return AutoPlay.ToString(); }
            set { AutoPlay.SetValue(value); }
        }

        /// <summary>
        /// Returns true if the object's value has been modified so that
        /// it no longer has it's default value.  In addition, returns true 
        /// if the default value has been explicitly set instead of implicitly assumed.
        /// </summary>
        /// <returns>
        /// Bool: true if the value has been explicitly set, else false
        /// </returns>
        public bool ShouldSerializeAutoPlayProperty()
        {
            // The attribute is written only after AutoPlay is changed from, or explicitly set to,
            // false.
            return !AutoPlay.HasDefaultValue;
        }

        /// <summary>
        /// Gets the auto play.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoPlay()
        {
            return AutoPlay.TypedValue;
        }

        /// <summary>
        /// URI.
        /// </summary>
        /// <value>The URI.</value>
        [Description("The URI (Uniform Resource Identifier) is a string of characters used to identify a name or a web resource")]
        public Property<string> URI { get { return GetProperty(URIName, true) as Property<string>; } }

        /// <summary>
        /// Gets or sets the URI property.
        /// </summary>
        /// <value>The URI property.</value>
        [XmlAttribute(AttributeName = URIName)]
        public string URIProperty
        {
            get { return URI.ToString(); }
            set { URI.SetValue(value); }
        }

        /// <summary>
        /// Returns true if the object's value has been modified so that
        /// it no longer has it's default value.  In addition, returns true 
        /// if the default value has been explicitly set instead of implicitly assumed.
        /// </summary>
        /// <returns>
        /// Bool: true if the value has been explicitly set, else false
        /// </returns>
        public bool ShouldSerializeURIProperty()
        {
            return !URI.HasDefaultValue;
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <returns></returns>
        public string GetURI()
        {
            return URI.TypedValue;
        }
        #endregion //Properties

        #region Static Methods

        /// <summary>
        /// Gets the default control styleable font definition.
        /// </summary>
        /// <returns></returns>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            // The audio control's font definition is created with false;
            // GetDefaultControlStyleableFontDefinition always returns a new instance, so callers
            // never share one.
            return new StyleableFontDefinition(false);
        }

        #endregion Static Methods
    }

    #endregion //AudioControl

    #region AutomaticPagePartTemplate

    /// <summary>
    /// Page part template that can attach itself automatically when an optional boolean rule holds
    /// for an object definition of the kind it targets.
    /// </summary>
    public abstract class AutomaticPagePartTemplate : PagePartTemplate, IAutomaticTemplate
    {
        #region ElementName

        internal const string ApplyAutomaticallyName = "ApplyAutomatically";

        #endregion //ElementName

        #region Constructor

        protected AutomaticPagePartTemplate(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
            : base(allowMultiple, restrictionMode)
        {

        }

        #endregion //Constructor

        #region Methods

        protected override void InitProperties()
        {
            base.InitProperties();

            // The rule is a boolean expression whose context provider is built from this template,
            // so identifiers in it resolve against the template's target definition type.
            AddProperty(ApplyAutomaticallyName, new ExpressionProperty(new TemplateDefinitionTypeContextProvider(this), typeof(bool)));
        }

        #endregion //Methods

        #region Properties

        /// <summary>
        /// Apply Automatically.
        /// </summary>
        /// <value>The apply automatically.</value>
        [Description("Rules to constrain the applicability")]
        public Property<Expression> ApplyAutomatically { get { return GetProperty(ApplyAutomaticallyName, true) as Property<Expression>; } }

        /// <summary>
        /// Gets the apply automatically.
        /// </summary>
        /// <returns></returns>
        public Expression GetApplyAutomatically()
        {
            return ApplyAutomatically.TypedValue;
        }

        /// <summary>
        /// Determines whether the specified definition is automatically applicable.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <returns>
        ///   <c>true</c> if the specified definition is automatically applicable; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAutomaticallyApplicable(ObjectDefinition definition)
        {
            // Convenience overload with no parameter values or context provider; the rule is
            // evaluated with only the definition available.
            return IsAutomaticallyApplicable(definition, null, null);
        }

        /// <summary>
        /// Determines whether the specified definition is automatically applicable.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="contextProvider">The context provider.</param>
        /// <returns>
        ///   <c>true</c> if the specified definition is automatically applicable; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsAutomaticallyApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
        {
            // The kind comparison below dereferences definition, so null is rejected up front.
            if (definition == null)
                throw(new ArgumentNullException("definition"));

            // Applies only when the definition's object kind matches the kind mapped from
            // AppliesTo; any other kind yields false without evaluating the rule.
            if (Template.GetObjectKind(AppliesTo) == definition.Kind)
            {
                // A missing rule means the template applies to every definition of the matching
                // kind, so null here returns true.
                if (GetApplyAutomatically() != null)
                {
                    // The condition context is built from the definition plus the optional
                    // parameter values and context provider, so the rule can refer to them; both
                    // may be null.
                    Context conditionContext = GetConditionContext(definition, parameterValues, contextProvider);
                    try
                    {
                        object result;
                        string debugError;

                        // The rule result is cast straight to bool, so the expression must be
                        // boolean. If TryEval fails, or the evaluation or cast throws, the
                        // exception is swallowed and control falls through to return false. A
                        // broken rule therefore makes the template inapplicable instead of
                        // stopping layout.
                        if (GetApplyAutomatically().TryEval(conditionContext, new PropertyEvaluator(), out result, out debugError))
                            return (bool)result;
                    }
                    catch { }
                }
                else
                    return true;
            }

            return false;
        }

        #endregion //Properties

        #region XML-Bound Properties

        /// <summary>
        /// Gets or sets the apply automatically element.
        /// </summary>
        /// <value>The apply automatically element.</value>
        [XmlElement(ElementName = ApplyAutomaticallyName)]
        public string ApplyAutomaticallyElement
        {
            get 
            {
                Expression apply = GetApplyAutomatically();

                // A null rule is written as an empty string, never as null.
                if (apply != null)
                    return apply.ToString();
                else
                    return String.Empty;
            }
            set 
            {
                // The parsed expression is set explicitly, so after any assignment from XML the
                // property no longer counts as implicitly defaulted.
                ApplyAutomatically.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value));
            }
        }

        /// <summary>
        /// Returns true if the object's value has been modified so that
        /// it no longer has it's default value.  In addition, returns true 
        /// if the default value has been explicitly set instead of implicitly assumed.
        /// </summary>
        /// <returns>
        /// Bool: true if the value has been explicitly set, else false
        /// </returns>
        public bool ShouldSerializeApplyAutomaticallyElement()
        {
            // The element is written only when a rule exists. Templates without a rule round-trip
            // with no element, which keeps them unconditionally applicable for their kind.
            return GetApplyAutomatically() != null;
        }
        #endregion //XML-Bound Properties
    }

    #endregion //AutomaticPagePartTemplate
}
