/*
 * A page template for custom pages. It can start with a one-cell grid, and IsApplicable returns
 * false whatever definition, parameters or context it is given, so matching against a definition
 * never selects it.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls.Common;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CustomPageTemplate : PageTemplate
    {
        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.CustomPage; }
        }
        public CustomPageTemplate()
            : this(false)
        {
        }

        /// <summary>
        /// The parameterless constructor passes false and leaves the grid empty. With true, one
        /// column and one row, each sized GridUnit.Star(1), are added, giving a single cell.
        /// </summary>
        public CustomPageTemplate(bool createDefault)
        {
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }
        }

        protected override int DefaultCount
        {
            get { return 0; }
        }

        public override bool IsApplicable(RenderInformation.ObjectDefinitions.ObjectDefinition definition, RenderInformation.ObjectDefinitions.IParameterValueCollection parameterValues, Types.IProvideContext contextProvider)
        {
            return false;
        }
    }
}
