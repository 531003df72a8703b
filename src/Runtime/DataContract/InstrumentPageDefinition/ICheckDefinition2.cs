/*
 * Adds block type, local name and role texts; CheckDefinition2 and CheckDefinition3 implement it,
 * but CheckDefinition does not.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using TextDefinitions;

   public interface ICheckDefinition2 : ICheckDefinition
   {
      string BlockTypeName { get; set; }
      string LocalName { get; set; }
      IArrayOfRoleTextDefinition GetRoleTexts();
   }
}
