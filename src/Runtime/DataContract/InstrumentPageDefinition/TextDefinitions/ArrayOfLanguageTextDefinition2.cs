/*
 * Newer-namespace list of LanguageTextDefinition2, used by CategoryDefinition2 and
 * RoleTextDefinition2.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class ArrayOfLanguageTextDefinition2 : List<LanguageTextDefinition2>, IArrayOfLanguageTextDefinition
  {
    IEnumerator<ILanguageTextDefinition> IEnumerable<ILanguageTextDefinition>.GetEnumerator()
    {
      // Covariant IEnumerator lets LanguageTextDefinition2 items be handed out as
      // ILanguageTextDefinition.
      return ((IEnumerable<LanguageTextDefinition2>)this).GetEnumerator();
    }
  }
}
