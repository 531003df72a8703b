/*
 * List of named elements that adds a lookup of an element's position by its name.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INamedList<T> : IList<T> where T : IName
  {
    int IndexOf(string name);
  }
}
