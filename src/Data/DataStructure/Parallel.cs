/*
 * Holds a hierarchical record's defined parallels and a check parallel for its primary key.
 * ParallelCollection is filled once from the datamodel's parallel definitions, creating a block or
 * array parallel according to the kind of the named field, and resolves names, including indexed
 * array names, to block parallels. PrimaryKeyParallel subscribes to changes of each primary-key
 * field; any change resets its status to NotChecked, which makes IsExecuteRulesNeeded true, and
 * ExecuteRules then marks it Clean only when every key field has a response.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PritaNor.Blaise.Data.Shared;

using PritaNor.Blaise.Meta.Runtime;

using Types = PritaNor.Blaise.Meta.Runtime.Types;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class ParallelCollection : IDefinedParallelCollection
  {

    private IdentifiableCollection<IDefinedParallel> _items;

    protected internal ParallelCollection(HierarchicalDataRecord record)
    {
      _items = new IdentifiableCollection<IDefinedParallel>();

      // A definition whose field is neither a block field nor an array field is skipped, so Count
      // can be smaller than the number of definitions.
      foreach (IParallelDefinition parallel in record.DatamodelInstance.Parallels)
      { 
        IField field = record.GetField(parallel.FieldName);

        if (field is BlockField)
        {
          _items.Add(CreateBlockParallel(parallel, field as BlockField));
        }
        else if (field is ArrayField)
        {
          _items.Add(CreateArrayParallel(parallel, field as ArrayField));
        }
      }
    }

    public int Count { get { return _items.Count; } }

    public IDefinedParallel this[int index]
    {
      get
      {
        return _items[index];
      }
    }

    /// <summary>
    /// Tries the exact name first; failing that, the name is split into a base name and an element
    /// number, and the element of the array parallel with that base name is returned. Returns null
    /// for an unknown name, for a base name that is not an array parallel, or for an exact match
    /// that is not a block parallel.
    /// </summary>
    public IBlockParallel GetBlockParallel(string name)
    {
      IDefinedParallel parallel = null;

      int pos = IndexOf(name);
      int elementNo = -1;

      if (pos < 0 && !string.IsNullOrEmpty(name))
      {
        string basename = DataRecord.SplitLocalName(name, out elementNo);
        if (elementNo >= 0)
        {
          pos = IndexOf(basename);
        }
      }

      if (pos >= 0)
      {
        parallel = this[pos];
        if (elementNo >= 0)
        {
          ArrayParallel arrayParallel = parallel as ArrayParallel;

          if (arrayParallel != null)
            return arrayParallel[elementNo];
          else
            return null;
        }
      }

      return parallel as IBlockParallel;
    }

    public int IndexOf(string fieldName)
    {
      return _items.IndexOf(fieldName);
    }

    /// <summary>
    /// Overriding this changes the type created for each array-field definition during
    /// construction.
    /// </summary>
    protected internal virtual ArrayParallel CreateArrayParallel(IParallelDefinition definition, ArrayField field)
    {
      return new ArrayParallel(definition, field);
    }

    protected internal virtual DefinedBlockParallel CreateBlockParallel(IParallelDefinition definition, DataStructure.BlockField field)
    {
      return new DefinedBlockParallel(definition, field);
    }

    #region IEnumerable
    public IEnumerator<IDefinedParallel> GetEnumerator()
    {
      return _items.GetEnumerator();
    }


    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
    #endregion

    /// <summary>
    /// Write-only; passes the flag to each block and array parallel and ignores any other kind.
    /// </summary>
    internal bool DeterminesRouteStatus
    {
      set
      {
        foreach (IDefinedParallel parallel in this)
        {
          if (parallel is DefinedBlockParallel)
          {
            (parallel as DefinedBlockParallel).DeterminesRouteStatus = value;
          }
          else if (parallel is ArrayParallel)
          {
            (parallel as ArrayParallel).DeterminesRouteStatus = value;
          }
        }
      }
    }
  }

  public class PrimaryKeyParallel : CheckParallel
  {

    List<DataField> _fields;

    protected internal IList<DataField> Fields { get { return _fields; } }

    /// <summary>
    /// True only when the record has a key collection containing a key named PRIMARY; the
    /// constructor throws without one, so this can be checked first.
    /// </summary>
    public static bool HasPrimaryKeyParallel(HierarchicalDataRecord record)
    {
      return (record != null && record.Keys != null && !(record.Keys.IndexOf("PRIMARY") < 0));
    }

    protected internal PrimaryKeyParallel(HierarchicalDataRecord record)
    {
      int i = record.Keys.IndexOf("PRIMARY");
      _status = Shared.ValidationStatus.NotChecked;
      _fields = new List<DataField>();

      if (i >= 0)
      {
        foreach (DataField fld in record.Keys[i].Fields)
        {
          // Each key field is linked back to this parallel and hooked so that any edit resets the
          // check status.
          fld.RelatedParallel = this;
          _fields.Add(fld);
          fld.Changed += new EventHandler<FieldChangedEventArgs>(field_Changed);
        }
      }
      else
      {
        throw new ArgumentException("No primary key defined");
      }
    }

    void field_Changed(object sender, FieldChangedEventArgs e)
    {
      ForgetCheckInformation();
    }

    #region ICheckable
    private ValidationStatus _status;

    protected internal override void ExecuteRules(ICheckSettings settings)
    {
      // Starts Clean and becomes Dirty if any key field lacks a response.
      _status = ValidationStatus.Clean;

      foreach (IDataField field in Fields)
      {
        if (field.Value.AnswerStatus != Data.DataValues.AnswerStatus.Response)
        {
          _status = ValidationStatus.Dirty;
        }
      }
    }

    public override ValidationStatus Status
    {
      get
      {
        return _status;
      }
    }
    #endregion


    protected internal virtual void ForgetCheckInformation()
    {
      _status = ValidationStatus.NotChecked;
    }

    public override bool IsExecuteRulesNeeded(ICheckSettings settings)
    {
      return (this.Status == ValidationStatus.NotChecked);
    }

    public override ParallelKind Kind
    {
      get { return ParallelKind.PrimaryKey; }
    }

    /// <summary>
    /// Depends only on whether this parallel is already active.
    /// </summary>
    public override bool CanBeActive
    {
      get
      {
        return IsActive;
      }
    }
  }
}
