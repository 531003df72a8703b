/*
 * List of CheckName2 entries, the CheckNames type of DefinitionsRequest2 and DefinitionsRequest3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [CollectionDataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  public class ArrayOfCheckName2 : List<CheckName2> { }
}
