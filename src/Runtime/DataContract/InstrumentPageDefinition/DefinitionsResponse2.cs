/*
 * Second response version, in which checks are CheckDefinition2 items while categories keep the
 * first-version list type.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  public class DefinitionsResponse2 : IDefinitionsResponse
  {
    [DataMember]
    public ArrayOfCheckDefinition2 CheckDefinitions { get; set; }

    [DataMember]
    public ArrayOfCategoryTypeDefinition CategoryDefinitions { get; set; }

    /// <summary>
    /// Items enumerate as ICheckDefinition; cast them to ICheckDefinition2 to reach names and role
    /// texts.
    /// </summary>
    public IArrayOfCheckDefinition GetCheckDefinitions()
    {
      return CheckDefinitions;
    }

    public IArrayOfCategoryTypeDefinition GetCategoryDefinitions()
    {
      return CategoryDefinitions;
    }
  }
}
