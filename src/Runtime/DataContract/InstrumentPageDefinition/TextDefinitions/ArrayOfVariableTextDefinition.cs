/*
 * Serializable list of VariableTextDefinition, registered as a known type on
 * ArrayOfTextElementDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfVariableTextDefinition : List<VariableTextDefinition> { }
}
