/*
 * Newer-namespace form of CategoryTypeDefinition, holding a CategoryDefinition2 and returned
 * inside ArrayOfCategoryTypeDefinition2 by DefinitionsResponse3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class CategoryTypeDefinition2 : ICategoryTypeDefinition
  {
    [DataMember]
    public string TypeName { get; set; }

    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public CategoryDefinition2 Definition { get; set; }

    /// <summary>
    /// Widening to ICategoryDefinition hides which version of category definition is inside.
    /// </summary>
    public ICategoryDefinition GetDefinition()
    {
      return Definition;
    }
  }
}
