/*
 * Text in one language, held as a list of text elements that can mix fixed text with variable
 * elements.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
   public class LanguageTextDefinition : ILanguageTextDefinition
   {
      [DataMember]
      public string Language { get; set; }

      [DataMember]
      public ArrayOfTextElementDefinition TextElements { get; set; }

      /// <summary>
      /// Returns TextElements as its interface, so callers can walk either element version alike.
      /// </summary>
      public IArrayOfTextElementDefinition GetTextElements()
      {
         return TextElements;
      }
   }
}
