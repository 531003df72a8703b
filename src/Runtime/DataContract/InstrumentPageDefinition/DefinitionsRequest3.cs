/*
 * Third request version, adding ActiveMode through IHasActiveMode on top of the
 * DefinitionsRequest2 shape.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2015/11")]
  public class DefinitionsRequest3 : IDefinitionsRequest, IHasActiveMode
  {
    [DataMember]
    public string InstrumentId { get; set; }

    /// <summary>
    /// Declared between the other members, but with no Order set the serializer writes data members
    /// alphabetically.
    /// </summary>
    [DataMember]
    public string ActiveMode { get; set; }
    [DataMember]
    public ArrayOfCheckName2 CheckNames { get; set; }

    [DataMember]
    public ArrayOfCategoryName CategoryNames { get; set; }
  }
}
