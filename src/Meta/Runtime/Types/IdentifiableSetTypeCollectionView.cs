/*
 * Wraps each type definition of a collection in a SetTypeDefinitionView bound to the datamodel
 * view, once at construction. It offers lookup by name.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class IdentifiableSetTypeCollectionView : IdentifiableInterfaceCollection<SetTypeDefinitionView, ITypeDefinition>, IIdentifiableTypeCollection
	{
		private PreparedDatamodelView _datamodelView;

		internal IdentifiableSetTypeCollectionView(IdentifiableTypeCollection typeDefinitions, PreparedDatamodelView datamodelView)
            : base(new List<SetTypeDefinitionView>())
		{
			this._datamodelView = datamodelView;
			// Views are created only here. Definitions added to the source collection later are
			// not picked up.
			foreach (TypeDefinition typeDefinition in typeDefinitions)
			{
                this.Add(new SetTypeDefinitionView(typeDefinition, this._datamodelView));
			}
		}
        /// <summary>
        /// Hides the base indexer and returns null for an unknown name instead of failing.
        /// </summary>
        new public ITypeDefinition this[String name]
		{
			get
			{
				Int32 index = this.IndexOf(name);
				if (index >= 0)
				{
					return base[index];
				}
				return null;
			}
		}
	}
}
