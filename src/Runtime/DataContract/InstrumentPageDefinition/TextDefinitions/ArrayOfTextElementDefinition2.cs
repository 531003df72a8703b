/*
 * Newer list of TextElementDefinition2 items; unlike the first version it declares no extra known
 * types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ArrayOfTextElementDefinition2 : List<TextElementDefinition2>, IArrayOfTextElementDefinition
  {
    IEnumerator<ITextElementDefinition> IEnumerable<ITextElementDefinition>.GetEnumerator()
    {
      // Items enumerate as ITextElementDefinition through covariance.
      return ((IEnumerable<TextElementDefinition2>)this).GetEnumerator();
    }
  }
}
