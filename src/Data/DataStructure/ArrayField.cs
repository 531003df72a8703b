/*
 * Models an array of fields whose items are made on demand by a HierarchicalFieldCollection. The
 * constructor creates that collection, bounded by the integer index type. ICreateField.CreateField
 * builds an item through DataFactory, and InitField gives it its absolute index, owners and parent
 * and subscribes to its Changed event. The _mode field tracks rule execution: it holds None until
 * InitExecuteRules sets Checking, then Checked after FinalizeExecuteRules or SetOffRoute.
 * CheckIfNeeded brings an item that has not been initialized into that state when it is created or
 * fetched through GetItem. Route, XML, status and clear operations loop only over created items,
 * while Assign, Keep and Equals visit every index of a bounded array.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
  using System;
  using System.Collections.Generic;
  using System.Xml;

  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Meta.Runtime;
  using PritaNor.Blaise.Meta.Runtime.Types;

  /// <summary>
  /// Class that represents an array of fields (groupfields or basefields).
  /// The individual fields can be obtained through the Fields property
  /// (an enumerable collection) or the this[int index] property
  /// (individual fields).
  /// Indices for the individual fields run from MinIndex up.
  /// </summary>
  public class ArrayField : Field, IArrayField, ICreateField, ISupportAssign, ISupportKeep, ISupportEquals
  {
    /// <summary>
    /// Integer index type whose MinValue and MaxValue give the bounds; UpdateDefinition can replace
    /// it.
    /// </summary>
    private IIntegerType _indexType;
    private IBaseType _memberType;
    private HierarchicalFieldCollection _fields;
    /// <summary>
    /// Rule-execution state of this array, read by CheckIfNeeded for items that have not been
    /// initialized.
    /// </summary>
    private CheckMode _mode;

    /// <summary>
    /// Resolves the index and member types through the unfolded array type's meta entity; an index
    /// type that is not an IIntegerType throws ArgumentException.
    /// </summary>
    protected internal ArrayField(string parentName, IFieldInformation definition,
      IArrayType unfoldedType, string atomicName)
      :
      base (parentName, definition, atomicName)
    {
      _indexType = ((IMetaEntityItem) unfoldedType).MetaEntity.GetType(unfoldedType.IndexType) as IIntegerType;
      if(_indexType == null)
        throw new ArgumentException("Array has invalid indexType");

      _memberType =
        ((IMetaEntityItem) unfoldedType).MetaEntity.GetType(((IComposedType) unfoldedType).MemberType);
      _fields = new HierarchicalFieldCollection(this);
      _fields.SetMinIndex(MinIndex);
      if(MaxIndex.HasValue)
        _fields.SetMaxIndex(MaxIndex.Value);
      _mode = CheckMode.None;
    }

    /// <summary>
    /// Uses the definition's name as the atomic name.
    /// </summary>
    protected internal ArrayField(string parentName, IFieldDefinition definition,
      IArrayType unfoldedType)
      :
      this(parentName, definition, unfoldedType, definition.Name)
    {
    }

    #region IArrayField Members

    /// <summary>
    /// Indexer for the fields in the array
    /// </summary>
    /// <param name="index">
    /// index of the element
    /// </param>
    /// <returns>
    /// the field at the given index
    /// </returns>
    public IField this[int index]
    {
      get
      {
        return _fields[index];
      }
    }

    /// <summary>
    /// returns the minIndex of this arraydatatype.
    /// </summary>
    public int MinIndex
    {
      get
      {
        // Requires the index type to have a MinValue; it is cast to int.
        return (int) _indexType.MinValue.Value;
      }
    }

    /// <summary>
    /// returns the maxIndex of this arraydatatype. Returns null if type is unbound.
    /// </summary>
    public int? MaxIndex
    {
      get
      {
        if(_indexType.MaxValue.HasValue)
          return (int) _indexType.MaxValue.Value;
        return null;
      }
    }

    #endregion IArrayField Members

    /// <summary>
    /// returns the membertype of this arraydatatype
    /// </summary>
    public IBaseType MemberType
    {
      get
      {
        return _memberType;
      }
    }

    /// <summary>
    /// Returns an object that can be used to enumerate the fields in the array
    /// </summary>
    /// <returns>a new FieldArrayEnumerator object</returns>
    public IEnumerator<IField> GetEnumerator()
    {
      return _fields.GetEnumerator();
    }

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _fields.GetEnumerator();
    }

    #endregion IEnumerable Members

    /// <summary>
    /// Creation comes before initialization, so the item has its index and owners when returned.
    /// </summary>
    Field ICreateField.CreateField(int index)
    {
      Field field = CreateField();
      InitField(field, index);
      return field;
    }

    // Note: useful for inheriting classes
    protected internal virtual Field CreateField()
    {
      return DataFactory.CreateField(ParentName, Definition.GetItemInformation() as IFieldInformation, _memberType, LocalName);
    }

    /// <summary>
    /// Example: with MinIndex 1, position 0 gets Index 1. CheckIfNeeded runs before the Changed
    /// subscription, which is added last.
    /// </summary>
    protected internal virtual void InitField(Field field, int index)
    {
      // Note: this is an index position (from 0) while the Index property is a definition index
      field.Index = MinIndex + index;
      field.MainDataOwner = MainDataOwner;
      field.Parent = Parent;
      field.ParentGroup = ParentGroup;
      CheckIfNeeded(field);
      field.Changed += field_Changed;
    }

    /// <summary>
    /// Acts only on fields that exist and are not yet initialized: Checking starts rule execution
    /// on them, Checked puts them off route, and None leaves them as they are.
    /// </summary>
    protected virtual void CheckIfNeeded(Field field)
    {
      if(field != null && field.IsInitialized == false)
      {
        switch(_mode)
        {
          case CheckMode.Checking:
            field.InitExecuteRules();
            break;
          case CheckMode.Checked:
            field.SetOffRoute();
            break;
        }
      }
    }

    /// <summary>
    /// Every item change is reported upward as a Child change; the event arguments are not passed
    /// on.
    /// </summary>
    private void field_Changed(object sender,
      FieldChangedEventArgs e)
    {
      NotifyChange(FieldChangedProperty.Child);
    }

    /// <summary>
    /// Runs the base update first. When the new base type is an array, the member and index types
    /// are resolved again from the definition's meta entity. Every created item is then updated
    /// with the item information and the current member type.
    /// </summary>
    protected internal override void UpdateDefinition(IFieldInformation definition,
      IBaseType baseType)
    {
      base.UpdateDefinition(definition, baseType);

      IFieldInformation itemDefinition =
        definition.GetItemInformation() as IFieldInformation;
      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      IArrayType arrayType = baseType as IArrayType;
      if(arrayType != null)
      {
        _memberType =
          ((IMetaEntityItem) definition).MetaEntity.GetType(arrayType.MemberType);
        _indexType = ((IMetaEntityItem) definition).MetaEntity.GetType(arrayType.IndexType) as IIntegerType;
      }

      while(createdItemsEnumerator.MoveNext())
        (createdItemsEnumerator.Current as Field).UpdateDefinition(itemDefinition,
          _memberType);
    }

    /// <summary>
    /// Same stepping as in the other array types: with MinIndex 1 and MaxIndex 3, positions 0..2
    /// are reachable and 2 returns false; with no MaxIndex it always advances.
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

    #region ICheckCollection Members

    public IEnumerator<IField> GetCreatedItems()
    {
      return _fields.GetCreatedItems();
    }

    #endregion

    protected internal override void ForgetCheckInformation()
    {
      base.ForgetCheckInformation();

      _fields.ForgetCheckInformation();
    }

    #region ISupportXml implementation

    public override void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind,
      FieldKind fieldKindFilter)
    {
      if(mode == XmlRecordWriteMode.HierarchicalRecord)
        base.WriteXml(writer, mode, kind, fieldKindFilter);
      else
      {
        // Elements are written only when every bit of the definition's FieldKind is present in the
        // filter; a filter lacking any of those bits skips the whole array.
        if((fieldKindFilter & Definition.FieldKind) == Definition.FieldKind)
          WriteXmlElements(writer, mode, kind, fieldKindFilter);
      }
    }

    protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode,
      DataObjectKind kind, FieldKind fieldKindFilter)
    {
      base.WriteXmlElements(writer, mode, kind, fieldKindFilter);

      // Base elements are written before the items.
      _fields.WriteXml(writer, mode, kind, fieldKindFilter);
    }

    protected internal override void ReadXmlElements(XmlReader reader, bool isValidated,
      bool rulesChecksumChanged)
    {
      base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);
      // Base elements are read before the items, matching the write order.
      _fields.ReadXml(reader, rulesChecksumChanged);
    }

    protected internal override void FinalizeReadXml()
    {
      base.FinalizeReadXml();

      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      // The enumerator is reset before use; the loops below do the same and skip items that are
      // not Field instances.
      createdItemsEnumerator.Reset();
      while(createdItemsEnumerator.MoveNext())
      {
        Field field = createdItemsEnumerator.Current as Field;
        if(field != null)
          field.FinalizeReadXml();
      }
    }

    #endregion

    #region IRouteItem Members

    protected internal override void InitExecuteRules()
    {
      base.InitExecuteRules();

      // Mode changes to Checking after the base call and before the created items run, so items
      // created later are started by CheckIfNeeded.
      _mode = CheckMode.Checking;
      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      createdItemsEnumerator.Reset();
      while(createdItemsEnumerator.MoveNext())
      {
        Field field = createdItemsEnumerator.Current as Field;
        if(field != null)
          field.InitExecuteRules();
      }
    }

    protected internal override void UpdatePreviousRouteStatus()
    {
      base.UpdatePreviousRouteStatus();

      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      createdItemsEnumerator.Reset();
      while(createdItemsEnumerator.MoveNext())
      {
        Field field = createdItemsEnumerator.Current as Field;
        if(field != null)
          field.UpdatePreviousRouteStatus();
      }
    }

    protected internal override void EndCheck()
    {
      base.EndCheck();

      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      createdItemsEnumerator.Reset();
      while(createdItemsEnumerator.MoveNext())
      {
        Field field = createdItemsEnumerator.Current as Field;
        if(field != null)
          field.EndCheck();
      }
    }

    /// <summary>
    /// The finally block sets the mode to Checked even if an item throws, so items created
    /// afterwards are put off route.
    /// </summary>
    protected internal override void FinalizeExecuteRules()
    {
      base.FinalizeExecuteRules();

      try
      {
        IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
        createdItemsEnumerator.Reset();
        while(createdItemsEnumerator.MoveNext())
        {
          Field field = createdItemsEnumerator.Current as Field;
          if(field != null)
            field.FinalizeExecuteRules();
        }
      }
      finally
      {
        _mode = CheckMode.Checked;
      }
    }

    /// <summary>
    /// As in FinalizeExecuteRules, the mode ends as Checked whether or not an item throws.
    /// </summary>
    protected internal override void SetOffRoute()
    {
      base.SetOffRoute();

      try
      {
        IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
        createdItemsEnumerator.Reset();
        while(createdItemsEnumerator.MoveNext())
        {
          Field field = createdItemsEnumerator.Current as Field;
          if(field != null)
            field.SetOffRoute();
        }
      }
      finally
      {
        _mode = CheckMode.Checked;
      }
    }

    #endregion

    #region INamedDataArray Members

    /// <summary>
    /// Unlike the indexer, this brings the item into the array's current rule state before
    /// returning it.
    /// </summary>
    public IDataObject GetItem(int index)
    {
      Field field = this[index] as Field;
      CheckIfNeeded(field);
      return field;
    }

    #endregion

    #region ISupportAssign Members

    /// <summary>
    /// Returns false when this array is unbounded, or when the source is not a bounded
    /// INamedDataArray with the same MinIndex and MaxIndex. For bounds 1..3 it assigns items 1, 2
    /// and 3. Because of the &amp;=, assignment goes on after a failed item, and the result is true
    /// only if all succeed.
    /// </summary>
    protected internal virtual bool DoAssign(IDataObject source, CheckSettings settings,
      KeepUsage applyKeep)
    {
      bool result = false;
      if(MaxIndex.HasValue)
      {
        INamedDataArray namedArraySource = source as INamedDataArray;
        if((namedArraySource != null) && namedArraySource.MaxIndex.HasValue &&
           (namedArraySource.MinIndex == MinIndex) &&
           (namedArraySource.MaxIndex.Value == MaxIndex.Value))
        {
          result = true;
          for(int i = namedArraySource.MinIndex;
             (i <= namedArraySource.MaxIndex.Value);
             ++i)
            result &=
              (this[i] as ISupportAssign).Assign(namedArraySource.GetItem(i), settings, applyKeep);
        }
      }

      return result;
    }

    bool ISupportAssign.Assign(IDataObject source, CheckSettings settings,
      KeepUsage applyKeep)
    {
      return DoAssign(source, settings, applyKeep);
    }

    #endregion

    #region ISupportEquals members

    /// <summary>
    /// Scans created items, keeping the last status that is not Empty, and stops once that status
    /// is Invalid. Example: Empty, X, Empty gives X; an array with no created items gives Empty.
    /// </summary>
    public override AnswerStatus GetAnswerStatus(ICheckSettings settings)
    {
      AnswerStatus result = AnswerStatus.Empty;
      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      createdItemsEnumerator.Reset();
      while((createdItemsEnumerator.MoveNext()) && (result != AnswerStatus.Invalid))
      {
        AnswerStatus tmp = (createdItemsEnumerator.Current as Field).GetAnswerStatus(settings);
        if(tmp != AnswerStatus.Empty)
        {
          result = tmp;
        }
      }

      return result;
    }

    #endregion ISupportEquals members

    /// <summary>
    /// Clears only created items; base.ClearData is not called.
    /// </summary>
    public override void ClearData()
    {
      IEnumerator<IField> createdItemsEnumerator = _fields.GetCreatedItems();
      createdItemsEnumerator.Reset();
      while(createdItemsEnumerator.MoveNext())
        (createdItemsEnumerator.Current as Field).ClearData();
    }

    #region ISupportKeep Members

    /// <summary>
    /// Only bounded arrays are kept, visiting every index from MinIndex to MaxIndex through the
    /// indexer.
    /// </summary>
    void ISupportKeep.Keep(CheckSettings settings)
    {
      if(MaxIndex.HasValue)
      {
        for(int i = MinIndex; (i <= MaxIndex.Value); ++i)
          (this[i] as ISupportKeep).Keep(settings);
      }
    }

    #endregion

    #region ISupportEquals members

    /// <summary>
    /// Requires the same bounds as DoAssign, but stops at the first item that is not equal; an
    /// unbounded array always gives false.
    /// </summary>
    protected internal virtual bool DoEquals(IDataObject source, ICheckSettings settings)
    {
      if(MaxIndex.HasValue)
      {
        INamedDataArray namedArraySource = source as INamedDataArray;
        if((namedArraySource != null) && namedArraySource.MaxIndex.HasValue &&
           (namedArraySource.MinIndex == MinIndex) &&
           (namedArraySource.MaxIndex.Value == MaxIndex.Value))
        {
          bool result = true;
          for(int i = namedArraySource.MinIndex;
             ((i <= namedArraySource.MaxIndex) && result);
             ++i)
            result = (this[i] as ISupportEquals).Equals(namedArraySource.GetItem(i), settings);

          return result;
        }
      }

      return false;
    }

    bool ISupportEquals.Equals(IDataObject source, ICheckSettings settings)
    {
      return DoEquals(source, settings);
    }

    #endregion

    #region IArrayDataField Members

    public IEnumerable<IDataField> GetDataFields()
    {
      return _fields.GetDataFields();
    }

    public IEnumerable<IDataField> GetAllDataFields()
    {
      return _fields.GetAllDataFields();
    }

    #endregion

    #region IFieldCollection Members

    public IEnumerable<IField> Items
    {
      get
      {
        return _fields;
      }
    }

    /// <summary>
    /// Delete, Insert and Exchange pass straight to the collection.
    /// </summary>
    public void Delete(int index)
    {
      _fields.Delete(index);
    }

    public void Insert(int index)
    {
      _fields.Insert(index);
    }

    public void Exchange(int index1, int index2)
    {
      _fields.Exchange(index1, index2);
    }

    #endregion
  }

}
