/*
 * Members shared by all three request versions; CheckNames is left out because its type differs.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   public interface IDefinitionsRequest
   {
      string InstrumentId { get; set; }
      ArrayOfCategoryName CategoryNames { get; set; }
   }
}
