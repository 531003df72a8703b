/*
 * Keeps a scope's check definitions and offers a mode-specific view of them. The view wraps each
 * definition in a CheckDefinitionView once, at construction, and hands key gathering back to the
 * definition collection.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class IdentifiableCheckDefinitionCollection : IdentifiableTypedObjectDefinitionCollection<CheckDefinition>
    {
        internal IdentifiableCheckDefinitionCollection()
            : base(ObjectStructure.Check)
        {
        }

        /// <summary>
        /// Every check contributes its key in sorted order, with no relevance filter.
        /// </summary>
        protected internal void AddRelevantKeys(List<string> keys)
        {
          AddSortedKeys(keys);
        }
    }

    internal class IdentifiableCheckDefinitionCollectionView : Shared.Collections.IdentifiableInterfaceCollection<CheckDefinitionView, IObjectDefinition>, IIdentifiableObjectCollection
    {
      private IdentifiableCheckDefinitionCollection _definition;
      private PreparedDatamodelView _datamodelView;
      private IObjectScope _scope;

      /// <summary>
      /// The views are made once, here, so checks added to the definition collection later do not
      /// appear in this view.
      /// </summary>
      internal IdentifiableCheckDefinitionCollectionView(IdentifiableCheckDefinitionCollection definition, PreparedDatamodelView datamodelView, IObjectScope scope)
        : base(new List<CheckDefinitionView>())
      {
        _definition = definition;
        _datamodelView = datamodelView;
        _scope = scope;

        foreach (CheckDefinition d in definition)
        {
          Add(new CheckDefinitionView(d, _datamodelView, _scope) as IObjectDefinition);
        }
      }

      /// <summary>
      /// Looks the name up by key; an unknown name gives null instead of throwing.
      /// </summary>
      public IObjectDefinition this[string name]
      {
        get
        {
          int index = IndexOf(name);
          return index >= 0 ? this[index] : null;
        }
      }

      protected internal void AddRelevantKeys(List<string> keys)
      {
        _definition.AddRelevantKeys(keys);
      }
    }

}
