/*
 * Group expression reference fixed to the SectionGroup definition kind; all other behavior comes
 * from GroupExpressionReference.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// group expression reference of <see cref="ObjectDefinitionKind.SectionGroup"/>
	/// </summary>
	public class SectionGroupExpressionReference : GroupExpressionReference
	{
		public SectionGroupExpressionReference()
			: base(ObjectDefinitionKind.SectionGroup)
		{
		}
	}
}
