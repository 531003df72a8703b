/*
 * Text element standing for a variable, named by VariableName and typed by a FieldDefinitionType,
 * and a known subtype of TextElementDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Runtime.Serialization;
   using Common.BasicFieldDefinition;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class VariableTextDefinition : TextElementDefinition, IVariableTextDefinition
   {
      [DataMember]
      public string VariableName { get; set; }

      [DataMember]
      public FieldDefinitionType DataType { get; set; }
   }
}
