/*
 * Name-indexed collection of user-defined functions that all share one main data owner. AddItem
 * builds each function through the overridable CreateItem, and GetItem returns the function with
 * the given name or null when no function has that name.
 */
using System;

using PritaNor.Blaise.Meta.Runtime.Procedures;
using PritaNor.Blaise.Shared.Collections;


namespace PritaNor.Blaise.Data.DataStructure
{
  public class UserDefinedFunctionCollection : IdentifiableCollection<UserDefinedFunction>
  {
    private IMainDataOwner _record;

    public UserDefinedFunctionCollection(IMainDataOwner record)
    {
      _record = record;
    }

    protected virtual UserDefinedFunction CreateItem(IProcedureDefinition definition, CheckMode mode)
    {
      return new UserDefinedFunction(definition, _record);
    }

    public virtual INamedDataObject GetItem(string name, CheckMode mode)
    {
      int pos = this.IndexOf(name);
      if (pos >= 0)
      {
        return this[pos];}
      return null;
    }

    public void AddItem(IProcedureDefinition definition)
    {
      Add(CreateItem(definition, CheckMode.None));
    }

    protected IMainDataOwner DataOwner
    {
      get { return _record; }
    }
  }

}
