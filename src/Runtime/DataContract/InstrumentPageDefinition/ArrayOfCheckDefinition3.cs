/*
 * List of CheckDefinition3 used by DefinitionsResponse3; it shares IArrayOfCheckDefinition with
 * the older check lists.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ArrayOfCheckDefinition3 : List<CheckDefinition3>, IArrayOfCheckDefinition
  {
    IEnumerator<ICheckDefinition> IEnumerable<ICheckDefinition>.GetEnumerator()
    {
      // Enumerates the List's items typed as ICheckDefinition through covariance.
      return ((IEnumerable<CheckDefinition3>)this).GetEnumerator();
    }
  }
}
