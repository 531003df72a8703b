/*
 * Defines the template for the receipt page. Created with createDefault set, it holds a single
 * star-sized column and row. CreateBlaiseDefault builds the standard content: a one-by-one star
 * grid on the page containing a stretched grid whose single label shows a title text key. The
 * template never claims applicability to a definition itself, and its defaults report one instance
 * named "Default".
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ReceiptPageTemplate : PageTemplate
    {
        public const string ElementName = "ReceiptPageTemplate";

        public ReceiptPageTemplate() : this(false) {}

        public ReceiptPageTemplate(bool createDefault)
        {
            if (createDefault)
            {
                { 
                    // A single star column and a single star row make the template's one cell fill
                    // the whole page.
                    Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                }
                {
                    Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
                }
            }
        }

        public override TemplateTarget AppliesTo { get { return TemplateTarget.ReceiptPage; } }
        /// <summary>
        /// One default instance; DefaultName and DefaultDescription therefore ignore the index.
        /// </summary>
        protected override int DefaultCount { get { return 1; } }
        public override bool IsApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, PritaNor.Blaise.Layout.Types.IProvideContext contextProvider)
        {
            // Always false, whatever definition, parameters or context are passed.
            return false;
        }

        public static ReceiptPageTemplate GenerateDefaultReceiptPageTemplate()
        {
            return new ReceiptPageTemplate(true);
        }

        protected override string DefaultName(int index)
        {
            return "Default";
        }
        protected override string DefaultDescription(int index)
        {
            return "Default Receipt Page Template";
        }
        public override void CreateBlaiseDefault(int index)
        {
            // The page columns and rows are added after the base default, so they follow whatever
            // that call leaves in the collections.
            base.CreateBlaiseDefault(index);

            {
                Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            }
            {
                Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }

            // Contents grid
            {
                Grid grid = new Grid();

                {
                    grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                }
                {
                    grid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
                }
                {
                    // The second row is given GridUnit.Undefined() instead of a star unit, unlike
                    // the first row.
                    grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
                }

                grid.Width.SetTypedExplicit(Unit.Stretch());
                grid.Height.SetTypedExplicit(Unit.Stretch());
                Items.Add(grid);

                // Title
                {
                    var label = new Label();
                    label.Width.SetTypedExplicit(Unit.Stretch());
                    label.Height.SetTypedExplicit(Unit.Stretch());
                    label.Margin.SetTypedExplicit(new Thickness(20));
                    // The text holds a text-key tag rather than literal words, so the displayed
                    // title comes from the text resource named in the tag.
                    label.Text.TypedValue.Text = "<text key=txtReceiptPageTitle>";
                    grid.Children.Add(label);
                }
            }
        }
    }
}
