/*
 * Models an array of checks whose items are made only when needed. The HierarchicalCheckCollection
 * holding them is built on the first read of Checks and is bounded by the index type's MinIndex
 * and optional MaxIndex. ICreateCheck.CreateCheck makes one item for a definition index. The item
 * is a BaseCheck, or a nested ArrayCheck when the item type is itself an array. It carries this
 * check's index variables plus one new index, and its Changed event is forwarded to this check's
 * own change notification. Lifecycle calls run on the base first and reach the items only if the
 * collection already exists, while reading XML and indexing create it.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Xml;
  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Meta.Runtime;
  using PritaNor.Blaise.Meta.Runtime.Types;

  /// <summary>
  /// Class, derived from Check, that represents an array of bulk, base,
  /// array or optional checks.
  /// The Checks property gives access to an enumerable collection of
  /// checks.
  /// </summary>
  public class ArrayCheck : Check, IArrayCheck, ICreateCheck
  {
    /// <summary>
    /// Cached result of the IndexType lookup; null until IndexType is first read.
    /// </summary>
    private IIndexType _indexType;
    /// <summary>
    /// Item collection; it stays null until Checks is first read, and the lifecycle overrides below
    /// use that null to skip the items.
    /// </summary>
    private HierarchicalCheckCollection _checks;

    protected internal ArrayCheck(string parentName, ICheckInformation definition, int? preceedingBaseCheckCount,
      string atomicName) :
      base (parentName, definition, preceedingBaseCheckCount, atomicName)
    {
    }

    protected internal ArrayCheck(string parentName, ICheckDefinition definition,
      int? preceedingBaseCheckCount) :
      base(parentName, definition, preceedingBaseCheckCount)
    {
    }

    /// <summary>
    /// Resolves in two steps through the meta entity: Definition.TypeName must name an IArrayType,
    /// and that array's IndexType must name an IIntegerType with IsIndexType set. Either failure
    /// throws ArgumentException. A successful result is cached, so later reads skip the lookup.
    /// </summary>
    protected internal IIndexType IndexType
    {
      [SuppressMessage("StyleCop.CSharp.AcademicRules",
        "SA1305:FieldNamesMustNotUseHungarianNotation",
        Justification =
          "Hungarian names are allowed for local variables according to our guidelines")]
      get
      {
        if(_indexType == null)
        {
          IArrayType arrayDataType =
            ((IMetaEntityItem) Definition).MetaEntity.GetType(Definition.TypeName) as
              IArrayType;
          if(arrayDataType == null)
            throw new ArgumentException("ArrayCheck has invalid type");

          IIntegerType indexType =
            ((IMetaEntityItem) arrayDataType).MetaEntity.GetType(arrayDataType.IndexType) as
              IIntegerType;
          if(indexType == null || (indexType.IsIndexType == false))
            throw new ArgumentException("ArrayCheck has invalid indexType");
          _indexType = indexType as IIndexType;
        }

        return _indexType;
      }
    }

    /// <summary>
    /// Creates the collection on first access and gives it the index bounds; for an unbounded index
    /// type only the minimum is set.
    /// </summary>
    protected internal HierarchicalCheckCollection Checks
    {
      get
      {
        if(_checks == null)
        {
          _checks = new HierarchicalCheckCollection(this);
          _checks.SetMinIndex(MinIndex);
          if(MaxIndex.HasValue)
            _checks.SetMaxIndex(MaxIndex.Value);
        }

        return _checks;
      }
    }

    #region IArrayCheck Members

    public int MinIndex
    {
      get
      {
        return IndexType.MinIndex;
      }
    }

    public int? MaxIndex
    {
      get
      {
        return IndexType.MaxIndex;
      }
    }

    /// <summary>
    /// Steps a zero-based definition index forward while the next position stays within bounds.
    /// Example with MinIndex 1 and MaxIndex 3: 0 becomes 1 (1+0&lt;3), 1 becomes 2 (1+1&lt;3), and
    /// 2 returns false (1+2 is not below 3), so positions 0..2 cover indices 1..3. With no MaxIndex
    /// it always advances.
    /// </summary>
    public bool FindNextDefinitionIndex(ref int currentDefinitionIndex)
    {
      if((MaxIndex.HasValue == false) || ((MinIndex + currentDefinitionIndex) < MaxIndex.Value))
      {
        currentDefinitionIndex++;
        return true;
      }

      return false;
    }

    #endregion

    /// <summary>
    /// Items count base checks after those preceding the whole array, plus the collection's
    /// BaseCheckCount; for example 5 preceding and 3 in the collection give 8. The result is null
    /// when the preceding count is unknown or BaseCheckCount is negative.
    /// </summary>
    protected int? GetItemPreceedingBaseCheckCount()
    {
      if(PreceedingBaseCheckCount.HasValue && (Checks.BaseCheckCount >= 0))
        return PreceedingBaseCheckCount.Value + Checks.BaseCheckCount;
      return null;
    }

    /// <summary>
    /// Item type comes from _definition's item information. A non-array item gives a BaseCheck, and
    /// an array item gives a nested ArrayCheck; both share ParentName and AtomicName. Subscribing
    /// to Changed lets item changes reach this check's listeners.
    /// </summary>
    protected internal virtual Check CreateCheck()
    {
      ICheckInformation childDefinition =
        _definition.GetItemInformation() as ICheckInformation;
      Check check;
      if(childDefinition.TypeName.TypeStructure != TypeStructure.Array)
        check = new BaseCheck(ParentName, childDefinition, GetItemPreceedingBaseCheckCount(),
          AtomicName);
      else
        check = new ArrayCheck(ParentName, childDefinition, GetItemPreceedingBaseCheckCount(),
          AtomicName);
      check.Changed += this.check_Changed;
      return check;
    }

    private void check_Changed(object sender, PropertyChangedEventArgs e)
    {
      NotifyChange(e);
    }

    /// <summary>
    /// Gives the item its own copy of every index variable of this check, then appends one more
    /// index named after the first definition parameter. Its value is MinIndex + definitionIndex,
    /// so MinIndex 1 with definitionIndex 0 gives 1. When this check's route status is Irrelevant,
    /// the new item is initialized at once.
    /// </summary>
    protected internal virtual void InitializeCreatedCheck(Check check, int definitionIndex)
    {
      check.Parent = Parent;
      foreach(IndexVariable indexVariable in Indexes)
      {
        check.Indexes.Add(new IndexVariable(indexVariable));
      }

      IndexVariable newIndex = new IndexVariable();
      newIndex.Value = MinIndex + definitionIndex;
      newIndex.Name = Definition.Parameters[0].Name;
      check.Indexes.Add(newIndex);

      if(this.RouteStatus == CheckStatus.Irrelevant)
        check.InitCheck();
    }

    /// <summary>
    /// Creation comes before initialization, so the returned item already has its parent and
    /// indexes.
    /// </summary>
    Check ICreateCheck.CreateCheck(int definitionIndex)
    {
      Check check = CreateCheck();
      InitializeCreatedCheck(check, definitionIndex);
      return check;
    }

    #region ICheckCollection Members

    /// <summary>
    /// Reading through the indexer creates the collection if it does not exist yet.
    /// </summary>
    public ICheck this[int index]
    {
      get
      {
        return Checks[index];
      }
    }

    public IEnumerator<ICheck> GetCreatedItems()
    {
      return Checks.GetCreatedItems();
    }

    #endregion

    #region IEnumerable<ICheck> Members

    public IEnumerator<ICheck> GetEnumerator()
    {
      return Checks.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return Checks.GetEnumerator();
    }

    #endregion // IEnumerable Members

    protected internal override void ForgetCheckInformation()
    {
      base.ForgetCheckInformation();
      if(_checks != null)
        _checks.ForgetCheckInformation();
    }

    protected internal override void InitCheck()
    {
      base.InitCheck();

      if(_checks != null)
        _checks.InitCheck();
    }

    protected internal override void FinalizeCheck()
    {
      base.FinalizeCheck();

      if(_checks != null)
        _checks.FinalizeCheck();
    }

    protected internal override void SetIrrelevant()
    {
      base.SetIrrelevant();

      if(_checks != null)
        _checks.SetIrrelevant();
    }

    /// <summary>
    /// HierarchicalRecord mode goes through the base writer; every other mode writes only the items
    /// through WriteXmlElements.
    /// </summary>
    public override void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
    {
      if(mode == XmlRecordWriteMode.HierarchicalRecord)
        base.WriteXml(writer, mode);
      else
        WriteXmlElements(writer, mode);
    }

    protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode)
    {
      Checks.WriteXml(writer, mode);
    }

    /// <summary>
    /// Base elements are read before the items; reading the items creates the collection.
    /// </summary>
    protected internal override void ReadXmlElements(XmlReader reader, bool isValidated,
      bool rulesChecksumChanged)
    {
      base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);
      Checks.ReadXml(reader, rulesChecksumChanged);
    }

    protected internal override void FinalizeReadXml()
    {
      base.FinalizeReadXml();

      Checks.FinalizeReadXml();
    }

    #region INamedDataArray Members

    /// <summary>
    /// Gives null when the item is not an INamedDataObject.
    /// </summary>
    public IDataObject GetItem(int index)
    {
      return this[index] as INamedDataObject;
    }

    #endregion

    public IEnumerable<IBaseCheck> GetBaseChecks()
    {
      return Checks.GetBaseChecks();
    }

    /// <summary>
    /// Base.ClearData is not called; only items that were already created are cleared.
    /// </summary>
    public override void ClearData()
    {
      if(_checks != null)
        _checks.ClearData();
    }

  }

}
