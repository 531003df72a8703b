/*
 * Serializable list of CategoryName entries, used as the CategoryNames member of all three
 * definitions request versions.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfCategoryName : List<CategoryName> { }
}
