/*
 * Serializable list of ConstantTextDefinition; ArrayOfTextElementDefinition registers this type as
 * a known type.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfConstantTextDefinition : List<ConstantTextDefinition> { }
}
