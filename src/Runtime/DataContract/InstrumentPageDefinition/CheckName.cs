/*
 * Request entry naming a check by block type name and an index; compared with CheckDefinition, it
 * has a single Index instead of a range, and no texts.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
   public class CheckName
   {
      [DataMember] public int Index { get; set; }

      [DataMember] public string BlockTypeName { get; set; }
   }
}
