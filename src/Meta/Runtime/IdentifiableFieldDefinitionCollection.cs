/*
 * Keeps a scope's field definitions, reports whether any of them matter for a checksum kind, and
 * gathers the keys of data-relevant fields. The view wraps each definition in a
 * FieldDefinitionView at construction and hands key gathering back to the definition collection.
 */
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class IdentifiableFieldDefinitionCollection : IdentifiableTypedObjectDefinitionCollection<FieldDefinition>
    {
        internal IdentifiableFieldDefinitionCollection()
            : base(ObjectStructure.Field)
        {
        }

        /// <summary>
        /// True as soon as one field is relevant for the kind; an empty collection gives false.
        /// </summary>
        internal override bool IsRelevant(ChecksumKind kind)
        {
            return this.Any(d => (d as FieldDefinition).IsRelevant(kind));
        }

        /// <summary>
        /// Only fields relevant for ChecksumKind.Data add a key, whatever kind the caller is
        /// computing. Each key is placed in sorted position.
        /// </summary>
        protected internal void AddRelevantKeys(List<string> keys)
        {
          foreach (FieldDefinition ob in Items)
              if (ob.IsRelevant(ChecksumKind.Data))
                AddSortedKey(keys, ob);
        }
    }

    internal class IdentifiableFieldDefinitionCollectionView : Shared.Collections.IdentifiableInterfaceCollection<FieldDefinitionView, IObjectDefinition>, IIdentifiableObjectCollection
    {
      private IdentifiableFieldDefinitionCollection _definition;
      private PreparedDatamodelView _datamodelView;
      private IObjectScope _scope;

      /// <summary>
      /// Views are created once from the current definitions; later additions are not mirrored.
      /// </summary>
      internal IdentifiableFieldDefinitionCollectionView(IdentifiableFieldDefinitionCollection definition, PreparedDatamodelView datamodelView, IObjectScope scope)
        : base(new List<FieldDefinitionView>())
      {
        _definition = definition;
        _datamodelView = datamodelView;
        _scope = scope;

        foreach (FieldDefinition d in definition)
        {
          Add(new FieldDefinitionView(d, _datamodelView, _scope) as IObjectDefinition);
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

      protected internal void AddRelevantKeys(List<string> keys)
      {
        _definition.AddRelevantKeys(keys);
      }
    }

}
