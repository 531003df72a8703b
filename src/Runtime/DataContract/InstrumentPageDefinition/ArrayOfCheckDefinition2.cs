/*
 * List of CheckDefinition2, the element type returned by DefinitionsResponse2, exposed as
 * IArrayOfCheckDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  public class ArrayOfCheckDefinition2 : List<CheckDefinition2>, IArrayOfCheckDefinition
  {
    IEnumerator<ICheckDefinition> IEnumerable<ICheckDefinition>.GetEnumerator()
    {
      // Each item is an ICheckDefinition2, so callers can cast items to it to reach names and role
      // texts.
      return ((IEnumerable<CheckDefinition2>)this).GetEnumerator();
    }
  }
}
