/*
 * Newer-namespace category with the same shape as CategoryDefinition, but holding
 * ArrayOfLanguageTextDefinition2 texts.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;
  using TextDefinitions;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  public class CategoryDefinition2 : ICategoryDefinition
  {
    [DataMember]
    public int Code { get; set; }

    [DataMember]
    public ArrayOfLanguageTextDefinition2 Texts { get; set; }

    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Both text list types implement IArrayOfLanguageTextDefinition, so callers need no version
    /// check.
    /// </summary>
    public IArrayOfLanguageTextDefinition GetTexts()
    {
      return Texts;
    }
  }
}
