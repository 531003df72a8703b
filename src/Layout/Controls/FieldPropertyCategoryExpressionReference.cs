/*
 * Converts a field property category definition into a reference object that carries the field
 * name, the category code and the name of the field property. Later code works with that reference
 * object instead of the definition.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
    public class FieldPropertyCategoryExpressionReference : DefinitionExpressionReference

    {
        /// <summary>
        /// Registers this reference with the base class under the FieldPropertyCategory definition
        /// kind.
        /// </summary>
        public FieldPropertyCategoryExpressionReference() : base(ObjectDefinitionKind.FieldPropertyCategory)
        {
        }

        #region DefinitionExpressionReference Overrides

        protected override ObjectReference GetObjectReference(ObjectDefinition definition)
        {
            // The definition must be a FieldPropertyCategoryDefinition: for any other type the as
            // cast gives null, and the next property read throws NullReferenceException.
            var fieldPropertyCategoryDefiniiton = definition as FieldPropertyCategoryDefinition;
            var fieldPropertyCategoryReference = new FieldPropertyCategoryReference();
            fieldPropertyCategoryReference.FieldName = fieldPropertyCategoryDefiniiton.FieldName;
            fieldPropertyCategoryReference.Code = fieldPropertyCategoryDefiniiton.Code;
            // Only the name of the field property is copied, not the property object itself.
            fieldPropertyCategoryReference.FieldPropertyName = fieldPropertyCategoryDefiniiton.FieldProperty.Name;
            return fieldPropertyCategoryReference;
        }

        #endregion
    }
}
