/*
 * Newer-namespace copy of CheckDefinition2 whose role texts use ArrayOfRoleTextDefinition2, and
 * therefore LanguageTextDefinition2 underneath.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using TextDefinitions;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class CheckDefinition3 : ICheckDefinition2
  {
    [DataMember]
    public string BlockTypeName { get; set; }

    [DataMember]
    public int MaxIndex { get; set; }

    [DataMember]
    public int MinIndex { get; set; }

    /// <summary>
    /// This is the only member whose type differs from CheckDefinition2.
    /// </summary>
    [DataMember]
    public ArrayOfRoleTextDefinition2 RoleTexts { get; set; }

    [DataMember]
    public string LocalName { get; set; }

    /// <summary>
    /// Widened to the interface so callers can handle both check versions alike.
    /// </summary>
    public IArrayOfRoleTextDefinition GetRoleTexts()
    {
      return RoleTexts;
    }
  }
}
