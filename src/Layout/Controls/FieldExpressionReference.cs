/*
 * A reference for field definitions that turns a field definition into a FieldReference carrying
 * the field's name.
 */
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldExpressionReference : DefinitionExpressionReference
  {
    public FieldExpressionReference() : base(ObjectDefinitionKind.Field)
    {

    }

    protected override ObjectReference GetObjectReference(ObjectDefinition definition)
    {
      // Casts with "as", so the definition passed in must be a FieldDefinition.
      return new FieldReference { FieldName = (definition as FieldDefinition).Name };
    }
  }
}
