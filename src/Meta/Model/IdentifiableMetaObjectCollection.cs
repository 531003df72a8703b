/*
 * Wraps an IdentifiableCollection of keyed meta objects as the child container and adds typed list
 * access on top of it, so that items can be looked up, checked and renamed by key. CreateChildren
 * builds the keyed list and the container around it. Key lookups and ReplaceKey then go straight
 * to that list, while Add, Insert and the indexer setter first run the additional key check.
 * Subclasses widen that check by overriding VerifyKeyAdditionally.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
internal abstract class IdentifiableMetaObjectCollection<T, IT> : TypedIMetaObjectCollection<T, IT>, IReplaceKey
		where T : MetaObject, IIdentifiableObject, IT
		where IT : IMetaObject
{
	private IdentifiableCollection<T> _identifiableList;

	protected IdentifiableMetaObjectCollection() : this(true, true)
	{
	}

	protected IdentifiableMetaObjectCollection(bool copyDefinitionsContext, bool CopySettingsContext) : base(copyDefinitionsContext, CopySettingsContext)
	{
	}


	protected virtual IdentifiableCollection<T> CreateIdentifiableList()
	{
		return new IdentifiableCollection<T>();
	}

	protected override MetaObjectCollection CreateChildren()
	{
		// Kept in a field so key-based calls can reach the list directly; IndexOf(string),
		// VerifyKey and ReplaceKey all depend on this having run first.
		_identifiableList = CreateIdentifiableList();

		return new MetaObjectContainer<T>(_identifiableList);
	}

	#region Public methods

	public virtual int IndexOf(string key)
	{
		return _identifiableList.IndexOf(key);
	}

	#endregion


	#region IList<T> Members

	public override int IndexOf(IT item)
	{
		int index = -1;
		
		// An item that is not a T becomes null here, so the method returns -1 for it.
		T tItem = item as T;

		if( tItem != null )
		{
			// find first item with equal key
			index = IndexOf(tItem.Key);
			// it may not have found a T and even if it had the index may point to another item with the same key (illegal)
			if( index > -1 && GetItem(index) != tItem )
			{
				index = -1;
			}
		}

		return index;
	}

	protected virtual void VerifyKeyAdditionally(string key)
	{
	}

	protected void VerifyKey(string key)
	{
		_identifiableList.VerifyKey(key);
		VerifyKeyAdditionally(key);
	}

	private void VerifyItemAdditionally(T item)
	{
		// A null argument and an item that is not a T both arrive here as null, because the
		// callers convert with as, so both throw.
		if (item == null)
		{
			throw new System.ArgumentNullException("item");
		}
		VerifyKeyAdditionally(item.Key);
	}

	public override void Add(IT item)
	{
		T tItem = item as T;
		VerifyItemAdditionally(tItem);

		base.Add(tItem);
	}

	public override void Insert(int index, IT item)
	{
		T tItem = item as T;
		VerifyItemAdditionally(tItem);

		base.Insert(index, tItem);
	}

	public override IT this[int index]
	{
		get
		{
			return base[index];
		}
		set
		{
			T tItem = value as T;
			this.VerifyItemAdditionally(tItem);

			base[index] = value;
		}
	}

	#endregion

	#region IReplaceKey Members

	/// <summary>
	/// Only the additional check is run on newKey here; whether the rename succeeds, and so the
	/// return value, is decided by the keyed list.
	/// </summary>
	public bool ReplaceKey(string oldKey, string newKey)
	{
		VerifyKeyAdditionally(newKey);
		return _identifiableList.ReplaceKey(oldKey, newKey);
	}

	#endregion
}
}
