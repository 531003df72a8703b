/*
 * Third response version, in which both checks and categories use their newest list types.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class DefinitionsResponse3 : IDefinitionsResponse
  {
    [DataMember]
    public ArrayOfCheckDefinition3 CheckDefinitions { get; set; }

    [DataMember]
    public ArrayOfCategoryTypeDefinition2 CategoryDefinitions { get; set; }

    public IArrayOfCheckDefinition GetCheckDefinitions()
    {
      return CheckDefinitions;
    }

    /// <summary>
    /// Items from this list hold CategoryDefinition2, whose texts are
    /// ArrayOfLanguageTextDefinition2.
    /// </summary>
    public IArrayOfCategoryTypeDefinition GetCategoryDefinitions()
    {
      return CategoryDefinitions;
    }
  }
}
