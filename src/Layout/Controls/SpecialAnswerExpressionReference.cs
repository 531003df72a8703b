namespace PritaNor.Blaise.Layout.Controls
{
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;


/// <summary>Class for Special answer expression references.</summary>
public class SpecialAnswerExpressionReference : DefinitionExpressionReference
{

  #region Construction


  /// <summary>Constructor for the new <c>SpecialAnswerExpressionReference</c> instance.</summary>
  public SpecialAnswerExpressionReference()
    : base(ObjectDefinitionKind.SpecialAnswer)
  {}


  #endregion Construction

  /// <summary>Returns a new <c>SpecialAnswerReference</c> or link to a special answer in the data model.</summary>
  /// <param name="definition">The object definition to link to.</param>
  /// <returns>The new <see cref="ObjectReference"/>.</returns>
  protected override ObjectReference GetObjectReference(ObjectDefinition definition)
  {
    // Callers must pass a SpecialAnswerDefinition; any other type makes the cast null and the
    // property reads below throw.
    SpecialAnswerDefinition specialAnswerDefinition = definition as SpecialAnswerDefinition;

    return new SpecialAnswerReference
    { 
      FieldName = specialAnswerDefinition.FieldName,
      SpecialAnswer = specialAnswerDefinition.Name
    };
  }
}
}
