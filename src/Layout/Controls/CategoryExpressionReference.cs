/*
 * Expression reference for the Category definition kind. GetObjectReference casts the definition
 * to CategoryDefinition and returns a new CategoryReference carrying its field name and code.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CategoryExpressionReference : DefinitionExpressionReference
    {
        public CategoryExpressionReference() : base(ObjectDefinitionKind.Category)
        {
        }

        protected override ObjectReference GetObjectReference(ObjectDefinition definition)
        {
            var category = definition as CategoryDefinition;

            var categoryRef = new CategoryReference();
            categoryRef.FieldName = category.FieldName;
            categoryRef.Code = category.Code;
            return categoryRef;
        }
    }
}
