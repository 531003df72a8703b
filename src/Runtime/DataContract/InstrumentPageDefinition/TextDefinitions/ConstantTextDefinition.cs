/*
 * Text element holding fixed text, one of the two known subtypes of TextElementDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ConstantTextDefinition : TextElementDefinition, IConstantTextDefinition
   {
      [DataMember]
      public string Text { get; set; }
   }
}
