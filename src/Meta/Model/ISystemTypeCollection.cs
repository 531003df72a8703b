/*
 * Read-only, enumerable map from names to system Blaise types, with a name indexer, a count and a
 * test for whether a name is present.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using System.Collections;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISystemTypeCollection : IEnumerable<KeyValuePair<string,IBlaiseType>>
  {
    IBlaiseType this[
      string name
    ]
    {
      get;
    }
    int Count
    {
      get;
    }
    bool ContainsType(
      string name
    );
  }
}
