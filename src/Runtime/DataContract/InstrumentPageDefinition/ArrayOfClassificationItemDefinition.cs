/*
 * List of ClassificationItemDefinition, used as the Items of each classification item so that
 * items nest into a tree.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfClassificationItemDefinition : List<ClassificationItemDefinition> { }
}
