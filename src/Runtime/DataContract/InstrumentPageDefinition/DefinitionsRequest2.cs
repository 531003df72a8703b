/*
 * Second request version, identical to DefinitionsRequest except that CheckNames holds CheckName2
 * entries, which carry a local name.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  public class DefinitionsRequest2 : IDefinitionsRequest
  {
    [DataMember]
    public string InstrumentId { get; set; }

    [DataMember]
    public ArrayOfCheckName2 CheckNames { get; set; }

    [DataMember]
    public ArrayOfCategoryName CategoryNames { get; set; }
  }
}
