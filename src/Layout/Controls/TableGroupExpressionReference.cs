/*
 * A group expression reference fixed to the table group kind: its parameterless constructor passes
 * ObjectDefinitionKind.TableGroup to the GroupExpressionReference base.
 */
using PritaNor.Blaise.Layout.TextMarkup;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;


namespace PritaNor.Blaise.Layout.Controls
{
    public class TableGroupExpressionReference : GroupExpressionReference
    {
                public TableGroupExpressionReference() : base(ObjectDefinitionKind.TableGroup)
        {
        }
    }
}
