/*
 * Models an array of locals. The constructor resolves the index type, which must be an
 * IIntegerType with IsIndexType set, and the member type, then builds a LocalCollection bounded by
 * MinIndex and the optional MaxIndex. CreateLocal makes one member through DataFactory with its
 * index set. Assign and Equals accept only a bounded source with the same bounds and walk every
 * index; XML reading and writing and InitCheck pass on to the collection.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
  using System;
  using System.Xml;
  using PritaNor.Blaise.Meta.Runtime;
  using PritaNor.Blaise.Meta.Runtime.Types;

  internal class ArrayLocal : Local, IArrayLocal, ISupportAssign, ISupportEquals
  {
    /// <summary>
    /// Bounds come from this type's MinIndex and MaxIndex; a null MaxIndex means unbounded.
    /// </summary>
    private IIndexType _indexType;
    private IBaseType _memberType;
    private LocalCollection _locals;

    /// <summary>
    /// Throws ArgumentException when the array type is null or its index type fails the integer and
    /// IsIndexType test.
    /// </summary>
    internal ArrayLocal(ILocalDefinition definition, IArrayType type) : base(definition)
    {
      if(type == null)
        throw new ArgumentException("ArrayLocal has invalid type");

      IIntegerType indexType =
        ((IMetaEntityItem) definition).MetaEntity.GetType(type.IndexType) as
          IIntegerType;
      if((indexType != null) && (indexType.IsIndexType))
        _indexType = indexType as IIndexType;
      else
        throw new ArgumentException("ArrayLocal has invalid indexType");

      _memberType =
        ((IMetaEntityItem) definition).MetaEntity.GetType(type.MemberType);
      // The collection gets the minimum always and the maximum only when the index type is
      // bounded.
      _locals = new LocalCollection(this);
      _locals.SetMinIndex(_indexType.MinIndex);
      if(_indexType.MaxIndex.HasValue)
        _locals.SetMaxIndex(_indexType.MaxIndex.Value);
    }

    /// <summary>
    /// Stores the index exactly as passed, with no MinIndex added.
    /// </summary>
    internal Local CreateLocal(int index)
    {
      Local local = DataFactory.CreateLocal(Definition, _memberType);
      local.Index = index;
      return local;
    }

    #region ISupportAssign Members

    bool ISupportAssign.Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
    {
      bool result = false;
      // Items are copied only when both arrays are bounded with equal MinIndex and MaxIndex; the
      // method returns whether every item was copied.
      if(MaxIndex.HasValue)
      {
        INamedDataArray namedArraySource = source as INamedDataArray;
        if((namedArraySource != null) && namedArraySource.MaxIndex.HasValue &&
          (namedArraySource.MinIndex == MinIndex) &&
          (namedArraySource.MaxIndex.Value == MaxIndex.Value))
        {
          // The &= keeps assigning the remaining items after one fails, so every index is visited.
          result = true;
          for(int i = namedArraySource.MinIndex; i <= namedArraySource.MaxIndex.Value; i++)
            result &= (GetItem(i) as ISupportAssign).Assign(namedArraySource.GetItem(i), settings, applyKeep);
        }
      }

      return result;
    }
    #endregion

    #region INamedDataArray Members

    /// <summary>
    /// Gives null when the local is not an IDataObject.
    /// </summary>
    public IDataObject GetItem(int index)
    {
      return this[index] as IDataObject;
    }

    #endregion INamedDataArray Members

    #region IArrayLocal Members

    public int MinIndex
    {
      get
      {
        return _indexType.MinIndex;
      }
    }

    public int? MaxIndex
    {
      get
      {
        return _indexType.MaxIndex;
      }
    }

    public Local this[int index]
    {
      get
      {
        return _locals[index];
      }
    }

    #endregion IArrayLocal Members

    public IBaseType MemberType
    {
      get
      {
        return _memberType;
      }
    }

    #region ICheckCollection Members

    public System.Collections.Generic.IEnumerator<Local> GetCreatedItems()
    {
      return _locals.GetCreatedItems();
    }

    #endregion

    #region IEnumerable<Local> Members

    public System.Collections.Generic.IEnumerator<Local> GetEnumerator()
    {
      return _locals.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _locals.GetEnumerator();
    }

    #endregion // IEnumerable Members

    #region ISupportEquals members

    /// <summary>
    /// Returns false when this array is unbounded, or when the source is not a bounded
    /// INamedDataArray with the same MinIndex and MaxIndex. Otherwise it compares item by item from
    /// MinIndex and stops at the first item that is not equal.
    /// </summary>
    bool ISupportEquals.Equals(IDataObject source, ICheckSettings settings)
    {
      if(MaxIndex.HasValue)
      {
        INamedDataArray namedArraySource = source as INamedDataArray;
        if((namedArraySource != null) && namedArraySource.MaxIndex.HasValue &&
          (namedArraySource.MinIndex == MinIndex) &&
          (namedArraySource.MaxIndex.Value == MaxIndex.Value))
        {
          bool result = true;
          for(int i = namedArraySource.MinIndex; ((i <= namedArraySource.MaxIndex) && result); i++)
            result = (this[i] as ISupportEquals).Equals(namedArraySource.GetItem(i), settings);

          return result;
        }
      }

      return false;
    }

    #endregion

    /// <summary>
    /// Base elements are written before the items.
    /// </summary>
    protected internal override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      _locals.WriteXml(writer);
    }

    /// <summary>
    /// Base elements are read before the items, matching the write order.
    /// </summary>
    protected internal override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      _locals.ReadXml(reader);
    }

    /// <summary>
    /// Calls InitCheck on every local the collection enumerates; base.InitCheck is not called.
    /// </summary>
    protected internal override void InitCheck()
    {
      foreach (Local local in _locals)
        local.InitCheck();
    }

  }
}
