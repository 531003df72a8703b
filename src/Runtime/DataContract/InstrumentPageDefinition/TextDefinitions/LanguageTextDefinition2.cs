/*
 * Newer-namespace language text whose elements are TextElementDefinition2, whose variable elements
 * add a decimals count and a rich-text flag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2014/06")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class LanguageTextDefinition2 : ILanguageTextDefinition
  {
    [DataMember]
    public string Language { get; set; }

    [DataMember]
    public ArrayOfTextElementDefinition2 TextElements { get; set; }

    /// <summary>
    /// Returned as IArrayOfTextElementDefinition, the interface both element lists implement.
    /// </summary>
    public IArrayOfTextElementDefinition GetTextElements()
    {
      return TextElements;
    }
  }
}
