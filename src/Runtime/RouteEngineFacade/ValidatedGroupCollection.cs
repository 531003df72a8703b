/*
 * Supplies group wrappers for the shared lazy lookup in ValidatedRouteItemCollection, resolving
 * names against the record.
 */
using System;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class ValidatedGroupCollection : ValidatedRouteItemCollection<ValidatedGroup, IRouteGroup>
  {
    internal ValidatedGroupCollection(ValidatedRecord record) : base(record)
    {
    }

    protected override ValidatedGroup CreateItem(IRouteDataRecord record, string name)
    {
      // Unknown names, or results that are not IRouteGroup, raise ArgumentException.
      IRouteGroup group = record.GetGroup(name) as IRouteGroup;
      if (group != null)
      {
        return new ValidatedGroup(group);
      }
      else
      {
        throw new ArgumentException(string.Format("Invalid group name {0}", name));
      }
    }
  }
}
