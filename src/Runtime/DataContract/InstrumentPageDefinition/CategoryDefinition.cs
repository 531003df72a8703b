/*
 * Category with a numeric code, a name and per-language texts, exposed through ICategoryDefinition
 * so readers can treat it the same way as CategoryDefinition2.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;
   using TextDefinitions;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
   public class CategoryDefinition : ICategoryDefinition
   {
      [DataMember] public int Code { get; set; }

      [DataMember] public ArrayOfLanguageTextDefinition Texts { get; set; }

      [DataMember] public string Name { get; set; }

      /// <summary>
      /// Returns Texts as its interface, or null when no texts were deserialized.
      /// </summary>
      public IArrayOfLanguageTextDefinition GetTexts()
      {
         return Texts;
      }
   }
}
