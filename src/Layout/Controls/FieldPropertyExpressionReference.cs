/*
 * Turns a field property definition into a FieldPropertyReference that holds the property's name
 * and the name of the field that owns it, for the FieldProperty definition kind.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    public class FieldPropertyExpressionReference : DefinitionExpressionReference
    {
        public FieldPropertyExpressionReference()
            : base(ObjectDefinitionKind.FieldProperty)
        {
        }

        protected override ObjectReference GetObjectReference(
            RenderInformation.ObjectDefinitions.ObjectDefinition definition)
        {
            // A definition of any other type becomes null here, and the initializer below then
            // throws when it reads Name.
            var fieldPropertyDefinition = definition as FieldPropertyDefinition;
            var fieldPropertyReference = new FieldPropertyReference
                                           {
                                             FieldPropertyName = fieldPropertyDefinition.Name,
                                             FieldName = fieldPropertyDefinition.Parent.Name
                                           };
            return fieldPropertyReference;
        }
    }
}
