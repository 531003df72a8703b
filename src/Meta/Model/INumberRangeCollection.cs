/*
 * List of number ranges; Add creates a new range and returns it.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INumberRangeCollection : IList<INumberRange>, IMetaObject
  {
    INumberRange Add();
  }
}
