/*
 * Texts for one role, each role holding its own per-language text list; CheckDefinition2 keeps a
 * list of these.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class RoleTextDefinition : IRoleTextDefinition
  {
    [DataMember]
    public string Role { get; set; }

    [DataMember]
    public ArrayOfLanguageTextDefinition LanguageTexts { get; set; }

    /// <summary>
    /// Returns LanguageTexts as IArrayOfLanguageTextDefinition, or null when unset.
    /// </summary>
    public IArrayOfLanguageTextDefinition GetLanguageTexts()
    {
      return LanguageTexts;
    }
  }
}
