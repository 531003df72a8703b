/*
 * Response entry that pairs a category type name and file name with its CategoryDefinition, and
 * can be read through ICategoryTypeDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class CategoryTypeDefinition : ICategoryTypeDefinition
  {
    [DataMember]
    public string TypeName { get; set; }

    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public CategoryDefinition Definition { get; set; }

    /// <summary>
    /// Returns Definition widened to ICategoryDefinition, or null if the serialized entry carried
    /// none.
    /// </summary>
    public ICategoryDefinition GetDefinition()
    {
      return Definition;
    }
  }
}
