using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Group reference whose object kind is fixed to Other.
	/// </summary>
	public class OtherSpecifyGroupExpressionReference : GroupExpressionReference
	{
	    public OtherSpecifyGroupExpressionReference() : base(ObjectDefinitionKind.OtherSpecifyGroup)
	    {
	    }
	}
}
