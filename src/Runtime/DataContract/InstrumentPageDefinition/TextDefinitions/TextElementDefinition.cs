/*
 * Abstract base for text elements; KnownType lets the serializer restore each element as a
 * VariableTextDefinition or a ConstantTextDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [KnownType(typeof(VariableTextDefinition))]
   [KnownType(typeof(ConstantTextDefinition))]
   public abstract class TextElementDefinition : ITextElementDefinition { }
}
