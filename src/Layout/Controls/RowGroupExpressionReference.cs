/*
 * A group expression reference whose object definition kind is always RowGroup.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

    public class RowGroupExpressionReference : GroupExpressionReference
    {
        public RowGroupExpressionReference() : base(ObjectDefinitionKind.RowGroup)
        {
        }
    }
}
