/*
 * Expression reference for section-group definitions with section data. Clone builds a fresh
 * instance, keeps the template-origin flag only when insideTemplate is true, and copies the rest
 * through CopyTo. A definition becomes a SectionReference carrying its name.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// expression reference of <see cref="ObjectDefinitionKind.SectionGroup"/> <see cref="DataKind.Generic"/>
	/// </summary>
	public class SectionExpressionReference : DefinitionExpressionReference
	{
		public SectionExpressionReference()
			: base(ObjectDefinitionKind.SectionGroup, DataKind.Section)
		{
		}

		public override ExpressionReference Clone(bool insideTemplate = false)
		{
			SectionExpressionReference clone = new SectionExpressionReference();
			if (insideTemplate)
				clone.IsCreatedByTemplate = IsCreatedByTemplate;
			CopyTo(clone);
			return clone;
		}

		protected override ObjectReference GetObjectReference(ObjectDefinition definition)
		{
			// Expects a SectionGroupDefinition; any other type makes the cast null and this line
			// throws.
			return new SectionReference { SectionName = (definition as SectionGroupDefinition).Name };
		}
	}
}
