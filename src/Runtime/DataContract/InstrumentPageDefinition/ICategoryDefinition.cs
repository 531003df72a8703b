/*
 * Common view of both category definition versions, giving code, name and texts as an interface.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using TextDefinitions;

   public interface ICategoryDefinition
   {
      int Code { get; set; }

      string Name { get; set; }

      IArrayOfLanguageTextDefinition GetTexts();
   }
}
