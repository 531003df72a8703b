/*
 * Gives the base category collection a factory that wraps each meta category in a
 * CategoryDefinition for the owning field.
 */
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class CategoryDefinitionCollection : BaseCategoryDefinitionCollection
	{
		internal CategoryDefinitionCollection(FieldDefinition parent)
			: base(parent)
		{
		}

		protected override BaseCategoryDefinition CreateItem(Meta.ValueTypes.Category category)
		{
			return new CategoryDefinition(category);
		}
	}
}
