/*
 * Describes one element of an indexed object, built from its definition and the list of indexes
 * applied to it.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal abstract class IndexedObjectInformation
  {
    private IList<int> _indexes;

    abstract protected IObjectDefinition MetaDefinition { get; }
    abstract protected IBaseType DefinedType { get; }

    protected IndexedObjectInformation()
    {
      _indexes = new List<int>();
    }

    internal IList<int> Indexes
    {
      get
      {
        return _indexes;
      }
    }

    /// <summary>
    /// Removes one array level per index and stops early once the type is no longer an array. For
    /// an array of arrays of integers with one index, the result is the inner array type.
    /// </summary>
    private IBaseType StripIndexTypes(IBaseType t, int count)
    {
      var type = t as IArrayType;
      if ((type == null) || (count < 1))
      {
        return t;
      }
      return StripIndexTypes(type.MetaEntity.GetType(type.MemberType), count - 1);
    }

    public IBaseType BlaiseType
    {
      get
      {
        return StripIndexTypes(this.DefinedType, Indexes.Count);
      }
    }


    /// <summary>
    /// Appends each index in brackets, so a definition named A with indexes 2 and 5 gives A[2][5].
    /// </summary>
    public string Name
    {
      get
      {
        var localObjectName = MetaDefinition.Name;
        foreach (int index in Indexes)
        {
          localObjectName += "[" + index.ToString() + "]";
        }
        return localObjectName;
      }
    }
  }
}
