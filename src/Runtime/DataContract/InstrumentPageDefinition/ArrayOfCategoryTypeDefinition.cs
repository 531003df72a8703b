/*
 * List of CategoryTypeDefinition that also enumerates as ICategoryTypeDefinition, with List
 * supplying the Count the interface asks for.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
  public class ArrayOfCategoryTypeDefinition : List<CategoryTypeDefinition>, IArrayOfCategoryTypeDefinition
  {
    IEnumerator<ICategoryTypeDefinition> IEnumerable<ICategoryTypeDefinition>.GetEnumerator()
    {
      // The cast selects List's own enumerator, so this method does not call itself again.
      return ((IEnumerable<CategoryTypeDefinition>)this).GetEnumerator();
    }
  }
}
