/*
 * Newer-namespace role text whose language texts are LanguageTextDefinition2; CheckDefinition3
 * holds a list of these.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class RoleTextDefinition2 : IRoleTextDefinition
  {
    [DataMember]
    public string Role { get; set; }

    [DataMember]
    public ArrayOfLanguageTextDefinition2 LanguageTexts { get; set; }

    /// <summary>
    /// Widening to the interface lets callers treat both role text versions the same.
    /// </summary>
    public IArrayOfLanguageTextDefinition GetLanguageTexts()
    {
      return LanguageTexts;
    }
  }
}
