/*
 * Shared lazy cache for validated route item wrappers. GetItem returns the entry with a matching
 * key, or asks the subclass to build one from the record's route data and stores it. Each name is
 * therefore wrapped only once per collection.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal abstract class ValidatedRouteItemCollection<T, IT> : IdentifiableInterfaceCollection<T, IValidatedRouteItem> where T : ValidatedRouteItem where IT : IDataEntryRouteItem
  {
    #region Fields

    private ValidatedRecord _record;

    #endregion

    #region Construction

    internal ValidatedRouteItemCollection(ValidatedRecord record)
      : base(new List<T>())
    {
      this._record = record;
    }

    #endregion

    #region IValidatedRouteItemCollection Members

    public IValidatedRouteItem GetItem(string name)
    {
      int index = this.IndexOf(name);
      if (index < 0)
      {
        T item = this.CreateItem(this._record.Record, name);
        this.Add(item);
        return item;
      }
      return this[index];
    }

    /// <summary>
    /// ValidatedGroupCollection throws ArgumentException for unknown names, and then nothing is
    /// added.
    /// </summary>
    protected abstract T CreateItem(IRouteDataRecord record, string name);

    #endregion
  }
}
