/*
 * Keeps a scope's group definitions and makes sure every member shares the collection's scope and
 * meta entity, both for groups already held and for groups added later. The view wraps each group
 * in a GroupDefinitionView at construction so lookups return mode-specific groups.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class IdentifiableGroupDefinitionCollection : IdentifiableObjectCollection, IIdentifiableGroupDefinitionCollection
  {
    internal IdentifiableGroupDefinitionCollection() : base(ObjectStructure.Group)
    {
    }

    private IObjectScope _objectScope;
    /// <summary>
    /// Setting the scope also rewrites the scope of every group already in the collection.
    /// </summary>
    internal virtual IObjectScope ObjectScope
    {
      get { return _objectScope; }
      set
      {
        _objectScope = value;
        foreach (GroupDefinition gd in Items)
        {
          gd.ObjectScope = value;
        }
      }
    }

    /// <summary>
    /// Anything that is not a GroupDefinition, including null, is rejected with
    /// ArgumentNullException. Accepted groups get the collection's meta entity and scope before
    /// they are stored.
    /// </summary>
    public override void Add(IObjectDefinition item)
    {
      GroupDefinition icItem = item as GroupDefinition;
      if (!(item is GroupDefinition)) throw new ArgumentNullException("item");

      icItem.MetaEntity = MetaEntity;
      icItem.ObjectScope = ObjectScope;
      base.Add(item);
    }

    /// <summary>
    /// This explicit interface member returns base.Count.
    /// </summary>
    int IIdentifiableObjectCollection.Count
    {
      get { return base.Count; }
    }
  }

  internal class IdentifiableGroupDefinitionCollectionView : Shared.Collections.IdentifiableInterfaceCollection<GroupDefinitionView, IObjectDefinition>, IIdentifiableObjectCollection
  {
    private IdentifiableGroupDefinitionCollection _definition;
    private PreparedDatamodelView _datamodelView;
    private IObjectScope _scope;

    /// <summary>
    /// Builds one view per group as it is now; the views share this constructor's datamodel view
    /// and scope.
    /// </summary>
    internal IdentifiableGroupDefinitionCollectionView(IdentifiableGroupDefinitionCollection definition, PreparedDatamodelView datamodelView, IObjectScope scope)
      : base(new List<GroupDefinitionView>())
    {
      _definition = definition;
      _datamodelView = datamodelView;
      _scope = scope;

      foreach (GroupDefinition d in definition)
      {
        Add(new GroupDefinitionView(d, _datamodelView, _scope) as IObjectDefinition);
      }
    }

    /// <summary>
    /// An unknown name gives null instead of throwing.
    /// </summary>
    public IObjectDefinition this[string name]
    {
      get
      {
        int index = IndexOf(name);
        return index >= 0 ? this[index] : null;
      }
    }
  }

}
