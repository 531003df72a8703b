/*
 * View over either category type list, offering only enumeration plus the List's Count.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Collections.Generic;

  public interface IArrayOfCategoryTypeDefinition : IEnumerable<ICategoryTypeDefinition>
  {
    int Count { get; }
  }
}
