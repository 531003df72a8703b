/*
 * Base wrapper for a data-entry route item. It reports the item's full name, route status and fill
 * texts, and it is an identifiable entry whose key is that name. Collections find wrappers by this
 * key, so the key cannot be reassigned. IsAllowed stays null until ValidatedRecord computes it on
 * request.
 */
using System;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal abstract class ValidatedRouteItem : IValidatedRouteItem, IIdentifiableObject
  {
    #region Private fields

    private IDataEntryRouteItem _item;
    private VariableTextCollection _variableTexts;
    /// <summary>
    /// Null means not yet computed, which is distinct from true and false.
    /// </summary>
    private bool? _isAllowed = null;

    #endregion

    #region Constructor

    protected ValidatedRouteItem(IDataEntryRouteItem item)
    {
      this._item = item;
    }

    #endregion

    #region IValidatedRouteItem Members
    
    public string Name
    {
      get
      {
        return this._item.FullName;
      }
    }

    internal IDataEntryRouteItem DataEntryItem
    {
      get
      {
        return this._item;
      }
    }

    public RouteStatus RouteStatus
    {
      get
      {
        return this._item.DataEntryRouteStatus;
      }
    }

    public IVariableTextCollection VariableTexts
    {
      get
      {
        if (this._variableTexts == null)
        {
          // Built on first access and reused afterwards.
          this._variableTexts = new VariableTextCollection(this._item.FillsDictionary);
        }
        return this._variableTexts;
      }
    }

    #endregion

		#region IIdentifiable Members

		public string Key
		{
			get { return this.Name; }
		}

		public void SetKey(string value)
		{
			// The key always derives from the item's full name.
			throw new NotSupportedException();
		}

		#endregion

    #region IValidatedRouteItem Members


    public bool? IsAllowed
    {
      get
      {
        return _isAllowed;
      }
      internal set
      {
        _isAllowed = value;
      }
    }

    #endregion
  }
}
