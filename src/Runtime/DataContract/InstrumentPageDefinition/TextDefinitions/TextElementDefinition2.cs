/*
 * Abstract base for newer text elements; its KnownType entries name the second-version variable
 * and constant subtypes.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  [KnownType(typeof(VariableTextDefinition2))]
  [KnownType(typeof(ConstantTextDefinition2))]
  public abstract class TextElementDefinition2 : ITextElementDefinition { }
}
