/*
 * Same as ArrayOfCategoryTypeDefinition but holding CategoryTypeDefinition2 under a newer contract
 * namespace, so DefinitionsResponse3 can expose it through the shared interface.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ArrayOfCategoryTypeDefinition2 : List<CategoryTypeDefinition2>, IArrayOfCategoryTypeDefinition
  {
    IEnumerator<ICategoryTypeDefinition> IEnumerable<ICategoryTypeDefinition>.GetEnumerator()
    {
      // Covariance lets the concrete enumerator pass as the interface one.
      return ((IEnumerable<CategoryTypeDefinition2>)this).GetEnumerator();
    }
  }
}
