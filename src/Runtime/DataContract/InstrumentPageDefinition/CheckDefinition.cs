/*
 * First check definition form, made of a name, an index range and per-language texts.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;
   using TextDefinitions;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
    [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
    public class CheckDefinition : ICheckDefinition
   {
      [DataMember] public string Name { get; set; }

      [DataMember] public int MaxIndex { get; set; }

      [DataMember] public int MinIndex { get; set; }

      [DataMember] public ArrayOfLanguageTextDefinition Texts { get; set; }
   }
}
