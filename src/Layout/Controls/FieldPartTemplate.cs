/*
 * An abstract base for page part templates about one field. It adds a Field definition reference
 * after the base's references.
 */
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
  public abstract class FieldPartTemplate : AutomaticPagePartTemplate
  {
    protected FieldPartTemplate(bool createDefault) : base(createDefault, ControlRestrictionMode.None){}

    protected override void AddReferences(ExpressionReferenceCollection references)
    {
      base.AddReferences(references);
      AddDefinitionReference(references, ObjectDefinitionKind.Field);
    }
  }
}
