/*
 * Base for a MetaObject's child collections: it stores the owner and the data model context shared
 * by its items and pushes that context onto each item. Derived classes supply storage through
 * Count, GetItem and SetItem, and the sibling navigation used by MetaObject.Successor and
 * Predecessor.
 */
namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for MetaObjectCollection.
	/// </summary>
	public abstract class	MetaObjectCollection: IChildren
	{
		#region Data

		private IMetaObject _owner;
		private IMainContext _dataModelContext;
		private bool _isMetaMemberOfEntity;
		public abstract int Count
		{
			get;
		}

		internal abstract MetaObject GetItem(int index);
		internal abstract void SetItem(int index, MetaObject value);


		public abstract IMetaObject GetChild(int index);
		#endregion Data

		public abstract int IndexOf(MetaObject item);

		#region Traversing

		public abstract IMetaObject FirstChild
		{
			get;
		}

		public abstract IMetaObject NextChild(IMetaObject current);

		public abstract IMetaObject PreviousChild(IMetaObject current);

		#endregion Traversing

		#region Constructor
		protected MetaObjectCollection()
		{
			// Items count as entity members when they get a context, until SetDataModelContext
			// passes false.
			_isMetaMemberOfEntity = true;
		}
		#endregion

		#region DataModelContext

		#region Context

		public	IMetaObject	Owner
		{
			get{ return _owner; }
		}

		// SetOwner is used by MetaObject only
		internal void SetOwner(IMetaObject value)
		{
			_owner = value;
		}

		public IDataModelContext DataModelContext
		{
			get
			{
				// Null when the stored context does not implement IDataModelContext.
				return _dataModelContext as IDataModelContext;
			}
		}

		internal void SetDataModelContext(IMainContext value)
		{
			SetDataModelContext(value, true);
		}

		internal void SetDataModelContext(IMainContext value, bool isMetaMemberOfEntity)
		{
			_dataModelContext = value;
			_isMetaMemberOfEntity = isMetaMemberOfEntity;
			// Only the data model context is pushed here; items keep their container.
			SetContext(ContextKind.Datamodel);
		}

		protected void SetContext(ContextKind kind)
		{
			for (int index=0;index<Count;index++)
			{
				this.SetContext(GetItem(index), kind);
			}
		}

		#endregion Context

		protected void SetContext(MetaObject item, ContextKind kind)
		{
			if (item != null)
			{
				if (kind == ContextKind.All)
				{
					item.SetContainer(this);
				}

				// An item that already holds this context is skipped, which avoids rerunning its
				// node id registration and the recursion into its own children.
				if ( _dataModelContext != item.MainContext)
				{
					item.SetDataModelContext(_dataModelContext, this._isMetaMemberOfEntity);
				}
			}
		}

		#endregion DataModelContext
	}
}
