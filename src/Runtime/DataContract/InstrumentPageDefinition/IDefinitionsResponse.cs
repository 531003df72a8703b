/*
 * Lets callers read checks and categories from any response version without knowing which one
 * arrived.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   public interface IDefinitionsResponse
   {
      IArrayOfCheckDefinition GetCheckDefinitions();

      IArrayOfCategoryTypeDefinition GetCategoryDefinitions();
   }
}
