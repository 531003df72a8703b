/*
 * Holds the child meta objects of one owner in a list of T and keeps each item's context in step
 * with its membership. Adding, inserting or setting an item runs the inherited SetContext, which
 * points the item at this container and hands it the container's data model context. Removing,
 * replacing or clearing calls ClearContext on the item that leaves. The list may hold null slots,
 * which the indexer setter creates when it grows the list and which the traversal helpers skip, so
 * sibling order for MetaObject.Successor and Predecessor is list order without the gaps.
 */
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for MetaObjectCollection_T.
	/// </summary>
	internal class	MetaObjectContainer<T>: MetaObjectCollection, IList<T>
		where T: MetaObject
	{
		/// <summary>
		/// When a list is passed to the constructor, the items already in it get no context until
		/// they are set again.
		/// </summary>
		private	IList <T>	_list;

		#region Constructors

		internal MetaObjectContainer()
			: this(new List<T>())
		{
		}

		internal MetaObjectContainer(IList <T> list)
		{
			_list = list;
		}
		#endregion Constructors

		#region ICollection<T> implementation

		public override int Count
		{
			get { return _list.Count; }
		}

		public void Add(T item)
		{
			// Context is set before the item is stored; a null item becomes an empty slot and
			// needs no context work.
			SetContext(item, ContextKind.All);
			_list.Add(item);
		}

		public override	IMetaObject GetChild(int index)
		{
			return this[index] as IMetaObject;
		}

		#endregion

		#region IList <T> implementation

		public T this[int index]
		{
			get
			{
				// An out-of-range index yields null instead of throwing, so GetChild and GetItem
				// also return null there.
				if (0 <= index && index < Count)
				{
					return _list[index];
				}
				return null;
			}
			set
			{
				// A negative index is ignored. An index at or past Count first pads with null
				// slots; e.g. with Count 2 and index 4, slots 2, 3 and 4 are added before storing.
				if (index >= 0)
				{
					for (int i = Count; i <= index; i++)
					{
						Add(null);
					}
					// This is a reference comparison, so setting the same object again leaves its
					// context untouched; otherwise the old occupant is detached before the new one
					// is attached.
					if (_list[index] != value)
					{
						if (_list[index] != null)
						{
							_list[index].ClearContext();
						}

						SetContext(value, ContextKind.All);
						_list[index] = value;
					}
				}
			}
		}

		internal override MetaObject GetItem(int index)
		{
			return this[index];
		}

		internal override void SetItem(int index, MetaObject value)
		{
			// A value that is not a T becomes null, so the slot is emptied and its previous item
			// detached.
			this[index] = value as T;
		}

		#endregion IList Implementation

		#region Indexing


		public override int IndexOf(MetaObject item)
		{
			// Items of another MetaObject type cannot be in the list, so they report -1 without a
			// search.
			T tem = item as T;
			if (tem != null)
			{
				return _list.IndexOf(tem);
			}
			return -1;
		}

		public int IndexOf(T item)
		{
			return _list.IndexOf(item);
		}

		#endregion Indexing

		#region Traversing
		public override IMetaObject NextChild(IMetaObject current)
		{
			int index = -1;
			T child = current as T;
			if (child != null)
			{
				// A current item that is not a T, or is not in this list, gives null.
				index = IndexOf(child);
			}
			if (index > -1)
			{
				return Next(index);
			}
			return null;
		}

		public override IMetaObject PreviousChild(IMetaObject current)
		{
			int index = -1;
			T child = current as T;
			if (child != null)
			{
				index = IndexOf(child);
			}
			if (index > -1)
			{
				return Previous(index);
			}
			return null;
		}

		public override IMetaObject FirstChild
		{
			get
			{
				return Next(-1);
			}
		}

		/// <summary>
		/// Walks forward past null slots. For [null, A, null, B], Next(-1) returns A, Next(1)
		/// returns B and Next(3) returns null.
		/// </summary>
		private T Next(int index)
		{
			if (index+1<Count) {
				if (this[index+1]!=null) {
					return this[index+1];
				} else {
					return Next(index+1);
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Mirror of Next that walks backwards: for the same list Previous(3) returns A and
		/// Previous(1) returns null.
		/// </summary>
		private T Previous(int index)
		{
			if (index-1>=0) {
				if (this[index-1]!=null) {
					return this[index-1];
				} else {
					return Previous(index-1);
				}
			}
			else
			{
				return null;
			}
		}


		#endregion Traversing

		#region IList<T> Members

		#region Indexers

		public void Insert(int index, T item)
		{
			SetContext(item, ContextKind.All);
			_list.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			// The lookup goes through the indexer, so an out-of-range index gives null here and
			// leaves the range check to the underlying list's RemoveAt.
			T removeItem = this[index];
			if (removeItem != null)
			{
				removeItem.ClearContext();
			}
			_list.RemoveAt(index);
		}

		#endregion Indexers

		#region Mutators

		public void Clear()
		{
			// Every non-null item is detached before the list is emptied, so no former child keeps
			// pointing at this container.
			for (var i = 0; i < Count; i++) {
				if (GetItem(i) != null)
					GetItem(i).ClearContext();
			}


			_list.Clear();
		}

		#endregion Mutators

		#region Accessors

		public bool Contains(T item)
		{
			return _list.Contains(item);
		}
		#endregion Accessors

		#region Copying

		public void CopyTo(T[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		#endregion Copying

		#region ReadWrite

		public bool IsReadOnly
		{
			get { return _list.IsReadOnly; }
		}

		#endregion ReadWrite

		#region Removing

		public bool Remove(T item)
		{
			// ClearContext runs whether or not the list holds the item, before Remove reports if
			// it was found.
			if (item != null)
			{
				item.ClearContext();
			}
			return _list.Remove(item);
		}

		#endregion Removing

		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}



		#endregion
	}
}
