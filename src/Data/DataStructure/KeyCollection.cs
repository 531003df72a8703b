/*
 * Builds one Key per key definition in the model, in model order, all bound to the same record,
 * and keeps them in an identifiable collection whose items identify themselves by key name.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Data.Shared;

using PritaNor.Blaise.Meta.Runtime;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class KeyCollection : IdentifiableInterfaceCollection<Key, IKey>, IKeyCollection
  {
    internal KeyCollection(IDataRecord record, IPreparedDatamodel model)
      : base(new List<Key>())
    {
      foreach (IKeyDefinition key in model.Keys)
      {
        Add(new Key(record, key));
      }
    }
  }
}
