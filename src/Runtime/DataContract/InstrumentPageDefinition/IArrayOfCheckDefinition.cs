/*
 * Version-neutral view of a check list: enumerate the items and read Count.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
   using System.Collections.Generic;

   public interface IArrayOfCheckDefinition : IEnumerable<ICheckDefinition>
   {
      int Count { get; }
   }
}
