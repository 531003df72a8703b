/*
 * Collects role-bearing variable texts from a fills dictionary at construction. Only fill
 * collections that are role fill collections are kept, each wrapped as a RoleVariableText. Others
 * are skipped, so the result may be empty.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class VariableTextCollection : InterfaceCollection<RoleVariableText, IVariableText>, IVariableTextCollection
  {
    #region Construction

    internal VariableTextCollection(IComputedFillCollectionDictionary fillsDictionary)
      : base(new List<RoleVariableText>())
    {
      foreach ( IComputedFillCollection collection in fillsDictionary )
      {
        IRoleFillCollection roleFill = collection as IRoleFillCollection;
        if ( roleFill != null )
        {
          Add( new RoleVariableText( roleFill ) );
        }
      }
    }

    #endregion
  }
}
