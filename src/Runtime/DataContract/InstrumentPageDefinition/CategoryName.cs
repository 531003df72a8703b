/*
 * Request entry naming a category by code, type name and file name; unlike CategoryDefinition it
 * carries no texts and does not implement ICategoryDefinition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/03")]
   [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
   public class CategoryName
   {
      [DataMember] public int Code { get; set; }

      [DataMember] public string TypeName { get; set; }

      [DataMember] public string FileName { get; set; }
   }
}
