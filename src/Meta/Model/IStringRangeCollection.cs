/*
 * List of string ranges; Add creates a new range and returns it.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IStringRangeCollection : IList<IStringRange>, IMetaObject
  {
    IStringRange Add();
  }
}
