/*
 * List of CheckDefinition that enumerates as ICheckDefinition, so DefinitionsResponse can hand it
 * out as IArrayOfCheckDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   public class ArrayOfCheckDefinition : List<CheckDefinition>, IArrayOfCheckDefinition
   {
      IEnumerator<ICheckDefinition> IEnumerable<ICheckDefinition>.GetEnumerator()
      {
         // Casting to the concrete IEnumerable picks List's enumerator rather than calling this
         // method again.
         return ((IEnumerable<CheckDefinition>)this).GetEnumerator();
      }
   }
}
