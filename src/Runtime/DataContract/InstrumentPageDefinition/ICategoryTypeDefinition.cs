/*
 * Version-neutral category type entry; GetDefinition hides whether the definition is first or
 * second version.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   public interface ICategoryTypeDefinition
   {
      string TypeName { get; set; }

      string FileName { get; set; }

      ICategoryDefinition GetDefinition();
   }
}
