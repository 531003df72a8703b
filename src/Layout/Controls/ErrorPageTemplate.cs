/*
 * Defines the page template used for error pages, along with the list of error codes it is meant
 * for. It targets ErrorPage, creates one default instance and fails the applicability check for
 * every object definition. The createDefault constructor gives it a single star-sized row and
 * column. CreateBlaiseDefault builds the standard content: a stretched grid with a title label
 * above a system error text. The error codes are held in an ErrorCodeList property and written as
 * a comma-separated attribute only when the list is non-empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using System.Resources;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ErrorPageTemplate
        : PageTemplate
    {
        #region Constructors
        public const string ElementName = "ErrorPageTemplate";

        public ErrorPageTemplate()
            : this(false)
        {
        }

        public ErrorPageTemplate(bool createDefault)
        {
            // With createDefault, adds one star-sized column and row so the template has a single
            // cell; otherwise this constructor adds none.
            if (createDefault)
            {
                this.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                this.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }
        }
        #endregion Constructors
        #region Properties

        #region Init Properties

        internal const string ErrorCodesName = "ErrorCodes";

        protected override void InitProperties()
        {
            base.InitProperties();
            // The error code list starts empty and can be neither styled nor made conditional.
            AddProperty(ErrorCodesName, new Property<ErrorCodeList>(new ErrorCodeList()) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false });
        }

        #endregion

        #endregion Properties
        #region ErrorCodes

        [System.ComponentModel.Description("The ErrorCodes for which this ErrorPage should be displayed.")]
        public Property<ErrorCodeList> ErrorCodes
        {
            get { return this.GetProperty(ErrorCodesName) as Property<ErrorCodeList>; }
        }

        public bool ShouldSerializeErrorCodesProperty()
        {
            // Writes the attribute only when at least one error code is set.
            return this.GetErrorCodes().Count > 0;
        }

        [XmlAttribute(AttributeName = "ErrorCodes")]
        public string ErrorCodesProperty
        {
            get
            {
                return this.ErrorCodes.ToString();
            }
            set
            {
                // Passes the attribute string to the property's SetValue.
                this.ErrorCodes.SetValue(value);
            }
        }

        public ErrorCodeList GetErrorCodes()
        {
            return this.ErrorCodes.TypedValue;
        }

        #endregion

        #region PageTemplate

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.ErrorPage; }
        }

        protected override int DefaultCount
        {
            // One default template is created, which is why DefaultName and DefaultDescription
            // ignore their index.
            get { return 1; }
        }

        public override bool IsApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
        {
            // Returns false for every definition, parameter set and context.
            return false;
        }

        #endregion

        #region Create PageTemplate

        #region Behaviour

        public static ErrorPageTemplate GenerateDefaultErrorPageTemplate()
        {
            return new ErrorPageTemplate(true);
        }

        #endregion Behaviour

        #endregion Create PageTemplate

        protected override string DefaultName(int index)
        {
            return "Default";
        }

        protected override string DefaultDescription(int index)
        {
            return "Default Error Page Template";
        }

        #region CreateBlaiseDefault

        public override void CreateBlaiseDefault(int index)
        {
            // After the base defaults, adds one star cell holding a stretched grid with two equal
            // star rows: a title label in row 0 and a system error text in row 1, each with a
            // Thickness(20) margin.
            base.CreateBlaiseDefault(index);
            this.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            this.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));

            Grid contentGrid = new Grid();

            contentGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

            contentGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            contentGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));

            contentGrid.Width.SetTypedExplicit(Unit.Stretch());
            contentGrid.Height.SetTypedExplicit(Unit.Stretch());


            this.Items.Add(contentGrid);

            Label header = new Label();
            header.Width.SetTypedExplicit(Unit.Stretch());
            header.Height.SetTypedExplicit(Unit.Stretch());
            header.Margin.SetTypedExplicit(new Thickness(20));
            // Text markup that refers to the system text key txtErrorPageTitle instead of fixed
            // text.
            header.Text.TypedValue.Text = "<text key=txtErrorPageTitle>";
            contentGrid.Children.Add(header);

            SystemErrorText description = new SystemErrorText();
            // Row index 1 puts the error text in the second row; the header sets no row index.
            description.RowIndex.SetTypedExplicit(new Cardinal(1));
            description.Width.SetTypedExplicit(Unit.Stretch());
            description.Height.SetTypedExplicit(Unit.Stretch());
            description.Margin.SetTypedExplicit(new Thickness(20));

            contentGrid.Children.Add(description);
        }
        #endregion


        #region SetReferences()

        /// <summary>
        /// Empty override: the template records no field or function references.
        /// </summary>
        public override void SetReferences(System.Collections.Generic.IEnumerable<string> fieldReferences, System.Collections.Generic.IEnumerable<Functions.IFunctionDeclaration> functionDeclarations)
        {
        }

        #endregion

    }
}
