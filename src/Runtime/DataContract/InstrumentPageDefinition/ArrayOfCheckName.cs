/*
 * Serializable list of CheckName entries, carried as CheckNames by DefinitionsRequest.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfCheckName : List<CheckName> { }
}
