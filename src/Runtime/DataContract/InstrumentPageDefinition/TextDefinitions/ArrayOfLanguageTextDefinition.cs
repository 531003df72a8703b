/*
 * List of LanguageTextDefinition, each a language with its text elements, used by
 * CategoryDefinition, CheckDefinition, ClassificationItemDefinition and RoleTextDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfLanguageTextDefinition : List<LanguageTextDefinition>, IArrayOfLanguageTextDefinition
   {
      IEnumerator<ILanguageTextDefinition> IEnumerable<ILanguageTextDefinition>.GetEnumerator()
      {
         // Casting to the concrete IEnumerable selects List's enumerator instead of recursing into
         // this method.
         return ((IEnumerable<LanguageTextDefinition>)this).GetEnumerator();
      }
   }
}
