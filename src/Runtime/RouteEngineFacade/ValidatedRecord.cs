/*
 * Exposes one route data record as a validated record. Its fields, checks, block fields and groups
 * are wrappers created lazily by name and cached in collections that call back into this record.
 * Callers fill the filter collections and then call GuaranteeFields. That call walks the filters
 * or, when the field filter is empty, the whole record, touching each item so its wrapper exists
 * before the collections are read. ArgumentException from a lookup is swallowed during the walk,
 * so unknown names are skipped. In compressed mode, the record data is serialized to a byte array
 * instead of every field being wrapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class ValidatedRecord : IValidatedRecord
  {
    #region Private Fields

    private IRouteDataRecord _record;
    private List<string> _fieldFilter;
    private RouteItemFilterCollection _blockFieldFilter;
    private RouteItemFilterCollection _groupFilter;
    private ValidatedFieldCollection _fields;
    private ValidatedCheckCollection _checks;
    private ValidatedParallelCollection _parallels;
    /// <summary>
    /// Set only by GuaranteeFields in compressed mode; null otherwise.
    /// </summary>
    private byte[] _compressedData;
    private ValidatedBlockFieldCollection _blockFields;
    private ValidatedGroupCollection _groups;
    private VariableTextCollection _variableTexts;

    #endregion

    #region Construction

    /// <summary>
    /// Collections that resolve names lazily receive this record. Parallels and variable texts are
    /// built eagerly from the route record.
    /// </summary>
    internal ValidatedRecord(IRouteDataRecord record)
    {
      this._record = record;
      this._fieldFilter = new List<string>();
      this._fields = new ValidatedFieldCollection(this);
      this._checks = new ValidatedCheckCollection(this);
      this._parallels = new ValidatedParallelCollection(record.Parallels);
      this._variableTexts = new VariableTextCollection(record.FillsDictionary);
      this._blockFields = new ValidatedBlockFieldCollection(this);
      this._groups = new ValidatedGroupCollection(this);
      this._groupFilter = new RouteItemFilterCollection();
      this._blockFieldFilter = new RouteItemFilterCollection();
    }

    #endregion

    #region Internal Members

    internal IRouteDataRecord Record
    {
      get
      {
        return this._record;
      }
    }

    /// <summary>
    /// Group and block field filters are applied whenever they are non-empty. A non-empty field
    /// filter replaces the full walk. Otherwise the full walk runs only when the record has
    /// children.
    /// </summary>
    internal void GuaranteeFields(bool includeChecks, DataFormat dataFormat)
    {
      if (this.GroupFilter.Count > 0)
      {
        foreach (IRouteItemFilter filter in this.GroupFilter)
        {
          // filter.GetIsAllowed decides whether the allowed state is computed and stored on the
          // wrapper.
          this.GuaranteeGroup(filter.Name, filter.GetIsAllowed);
        }
      }
      if (this.BlockFieldFilter.Count > 0)
      {
        foreach (IRouteItemFilter filter in this.BlockFieldFilter)
        {
          this.GuaranteeBlockField(filter.Name, filter.GetIsAllowed);
        }
      }
      if (this.FieldFilter.Count > 0)
      {
        foreach (string name in this.FieldFilter)
        {
          this.GuaranteeField(name);
        }
      }
      else if (this._record.HasChildren)
      {
        if (dataFormat == DataFormat.Compressed)
        {
          using (MemoryStream stream = new MemoryStream())
          {
            this._record.WriteCompressedData(stream);
            this._compressedData = stream.ToArray();
          }
          // Besides the compressed blob, only the fields of each key are wrapped individually.
          foreach (IKey key in this._record.Keys)
          {
            foreach (IDataField keyField in key.Fields)
            {
              this.GuaranteeField(keyField.FullName);
            }
          }
        }
        else
        {
          // FieldKind is used as a flag mask. Data fields always pass, and auxiliary fields pass
          // only when checks are excluded; with includeChecks false the mask is
          // DataField|AuxField.
          FieldKind fieldKindFilter = FieldKind.DataField;
          if (!includeChecks)
          {
            fieldKindFilter |= FieldKind.AuxField;
          }
          // Off-route and empty fields are pruned only when checks are included and the
          // reachability source is the runtime route status.
          this.GuaranteeFields(this._record.Fields, includeChecks, fieldKindFilter,
            includeChecks && this.Record.CheckSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus);
          if (includeChecks)
          {
            this.GuaranteeChecks(this._record.Checks);
          }
        }
      }
    }

    #endregion

    #region IValidatedRecord Members

    /// <summary>
    /// Names listed here are wrapped directly, and a non-empty list disables the full walk.
    /// </summary>
    public ICollection<string> FieldFilter
    {
      get { return this._fieldFilter; }
    }

    public IRouteItemFilterCollection BlockFieldFilter
    {
      get { return this._blockFieldFilter; }
    }

    public IRouteItemFilterCollection GroupFilter
    {
      get { return this._groupFilter; }
    }

    public IValidatedFieldCollection Fields
    {
      get { return this._fields; }
    }

    public IEnumerable<IValidatedCheck> Checks
    {
      get { return this._checks; }
    }

    /// <summary>
    /// Returns the first variable text whose role equals Title, ignoring case. Without one, it
    /// returns a new VariableText built over a null fill collection rather than null.
    /// </summary>
    public IVariableText VariableText
    {
      get
      {
        foreach ( IVariableText title in VariableTexts )
        {
          if ( StringComparer.OrdinalIgnoreCase.Equals( title.Role, "Title" ) )
          {
            return title;
          }
        }
        return new VariableText( null );
      }
    }

    public IValidatedCheck GetCheck(string errorIdent)
    {
      return this._checks.GetCheck(errorIdent);
    }

    public IValidatedFieldData GetField(string name)
    {
      return this._fields.GetField(name);
    }

    public IEnumerable<IValidatedParallel> Parallels
    {
      get { return this._parallels; }
    }

    public ValidationStatus ValidationStatus
    {
      get { return this._record.ValidationStatus; }
    }

    public byte[] CompressedData
    {
      get { return this._compressedData; }
    }

    public IEnumerable<IValidatedRouteItem> BlockFields
    {
      get { return this._blockFields; }
    }

    public IEnumerable<IValidatedRouteItem> Groups
    {
      get { return this._groups; }
    }

    public IValidatedRouteItem GetBlockField(string name)
    {
      return this._blockFields.GetItem(name);
    }

    public IValidatedRouteItem GetGroup(string name)
    {
      return this._groups.GetItem(name);
    }

    public IVariableTextCollection VariableTexts
    {
      get { return this._variableTexts; }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Touches the field so its wrapper gets created; ArgumentException for an unknown name is
    /// ignored.
    /// </summary>
    private void GuaranteeField(string name)
    {
      try
      {
        this.GetField(name);
      }
      catch (ArgumentException) { }
    }

    private void GuaranteeCheck(IBaseCheck check)
    {
      try
      {
        this.GetCheck(check.ErrorIdent);
      }
      catch (ArgumentException) { }
    }

    private void GuaranteeChecks(IFailedCheckCollection checks)
    {
      foreach (IFailedCheck fchk in checks)
      {
        this.GuaranteeCheck(fchk.Check);
      }
    }

    /// <summary>
    /// A field passes only when all its kind bits are in the mask, so an AuxField is skipped under
    /// a DataField-only mask. Data fields are wrapped along with their failed checks. Block fields
    /// recurse into their children and, with includeChecks, into their checks. Array fields recurse
    /// through their items.
    /// </summary>
    private void GuaranteeField(IField field, bool includeChecks, FieldKind fieldKindFilter, bool onlyRelevantData)
    {
      if ((field.Definition.FieldKind & fieldKindFilter) != field.Definition.FieldKind)
      {
        return;
      }
      if (field is IDataField)
      {
        // With pruning on, off-route fields and fields whose answer status is Empty are skipped,
        // together with their failed checks.
        if (onlyRelevantData)
        {
          if (field.RouteStatus == PritaNor.Blaise.Data.DataStructure.RouteStatus.OffRoute)
          {
            return;
          }
          if ((field as IDataField).Value.AnswerStatus == AnswerStatus.Empty)
          {
            return;
          }
        }
        this.GuaranteeField(field.FullName);
        // Failed checks are wrapped even when includeChecks is false.
        this.GuaranteeChecks((field as IDataField).FailedChecks);
      }
      else if (field is IBlockField)
      {
        // With pruning on, an off-route block field is skipped along with its whole subtree.
        if (onlyRelevantData && field.RouteStatus.Equals(PritaNor.Blaise.Data.DataStructure.RouteStatus.OffRoute))
        {
          return;
        }
        IBlockField blockField = (IBlockField)field;
        if (blockField.HasChildren)
        {
          GuaranteeFields(blockField.Fields, includeChecks, fieldKindFilter, onlyRelevantData);
          if (includeChecks)
          {
            this.GuaranteeChecks(blockField.Checks);
          }
        }
      }
      else if (field is IArrayField)
      {
        // The array field is walked as a field collection, so each element goes through the same
        // filtering.
        this.GuaranteeFields((IArrayField)field, includeChecks, fieldKindFilter, onlyRelevantData);
      }
    }

    private void GuaranteeFields(IFieldCollection fields, bool includeChecks, FieldKind fieldKindFilter, bool onlyRelevantData)
    {
      foreach (IField field in fields)
      {
        this.GuaranteeField(field, includeChecks, fieldKindFilter, onlyRelevantData);
      }
    }

    /// <summary>
    /// Base checks are wrapped directly. Array checks expand into the items they have created, each
    /// handled recursively, and a null enumerator means there are none.
    /// </summary>
    private void GuaranteeCheck(ICheck item)
    {
      if (item is IBaseCheck)
      {
        this.GuaranteeCheck((IBaseCheck)item);
        return;
      }
      else if (item is IArrayCheck)
      {
        IArrayCheck arrayCheck = (IArrayCheck)item;
        IEnumerator<ICheck> enumerator = arrayCheck.GetCreatedItems();
        if (enumerator != null)
        {
          enumerator.Reset();
          while (enumerator.MoveNext())
          {
            this.GuaranteeCheck(enumerator.Current);
          }
        }
      }
    }

    private void GuaranteeChecks(ICheckCollection checks)
    {
      foreach (ICheck check in checks)
      {
        this.GuaranteeCheck(check);
      }
    }

    /// <summary>
    /// Wraps the group and, when asked, computes its allowed state once; a value already set is
    /// kept.
    /// </summary>
    private void GuaranteeGroup(string name, bool getIsAllowed = false)
    {
      try
      {
        ValidatedRouteItem item = this.GetGroup(name) as ValidatedRouteItem;
        if (getIsAllowed && item != null)
        {
          if (!item.IsAllowed.HasValue)
          {
            item.IsAllowed = this._record.IsAllowed(item.DataEntryItem as IRouteGroup);
          }
        }
      }
      catch (ArgumentException) { }
    }

    private void GuaranteeBlockField(string name, bool getIsAllowed = false)
    {
      try
      {
        // The wrapper is cast to ValidatedBlockField, so the allowed state is computed only for
        // wrappers of that type.
        ValidatedRouteItem item = this.GetBlockField(name) as ValidatedBlockField;
        if (getIsAllowed && item != null)
        {
          if (!item.IsAllowed.HasValue)
          {
            item.IsAllowed = this._record.IsAllowed(item.DataEntryItem as IRouteBlockField);
          }
        }
      }
      catch (ArgumentException) { }
    }

    #endregion
  }
}
