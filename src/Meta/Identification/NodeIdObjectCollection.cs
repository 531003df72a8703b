/*
 * Keeps identified objects in a Hashtable keyed by their NodeId.Id, setting each stored NodeId's
 * Owner to this collection and clearing it on Remove, Clear and Dispose. Add guarantees a usable
 * key by giving empty or taken ids a new Guid, and ReplaceId re-keys an entry by removing it,
 * changing its id and adding it back.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Meta.Identification
{
	public class NodeIdObjectCollection<T> : INodeIdObjectCollection<T>, INodeIdObjectCollection, IReadOnlyNodeIdObjectCollection, IDisposable
		where T : class, INodeIdObject
	{
		#region Declarations and Contructors

		internal Hashtable _hashTable;

		public NodeIdObjectCollection()
			: base()
		{
			_hashTable = new Hashtable();
		}

		#endregion

		#region Add, Remove, ReplaceId

		public void Add(INodeIdObject item)
		{
			Add(item as T);
		}

		public void Add(T item)
		{
			if (item != null)
			{
				NodeId nodeId = item.NodeId as NodeId;

				// A missing NodeId, or one not of type NodeId, throws; an empty or duplicate id is
				// replaced, so two items sharing a Guid are both stored.
				if (!IsAllowed(nodeId))
				{
					if (nodeId == null)
					{
						throw new System.ArgumentNullException();
					}
					else
					{
						nodeId.SetId(CreateNewId());
					}
				}

				nodeId.Owner = this;

				_hashTable.Add(nodeId.Id, item);
			}
		}

		public void Remove(Guid id)
		{
			T removed = GetItem(id);
			// An unknown id does nothing: GetItem yields null and Hashtable.Remove ignores missing
			// keys.
			if ((removed != null) && (removed.NodeId is NodeId))
			{
				((NodeId)removed.NodeId).Owner = null;
			}
			_hashTable.Remove(id);
		}

		#endregion

		public int Count
		{
			get
			{
				return _hashTable.Count;
			}
		}

		#region Clear

		public void Clear()
		{
			foreach (object entry in _hashTable.Values)
			{
				NodeId nodeId = ((INodeIdObject)entry).NodeId as NodeId;

				if (nodeId != null)
				{
					nodeId.Owner = null;
				}
			}
			_hashTable.Clear();
		}

		#endregion

		#region IsAllowed

		public bool IsAllowed(INodeIdObject nodeIdObject)
		{
			return (nodeIdObject != null) && (IsAllowed(nodeIdObject.NodeId));
		}

		public bool IsAllowed(INodeId nodeId)
		{
			return (nodeId != null) && (IsAllowed(nodeId.Id));
		}

		public bool IsAllowed(Guid id)
		{
			return (!id.Equals(Guid.Empty)) && (!ContainsKey(id));
		}

		public bool ContainsKey(Guid id)
		{
			return _hashTable.ContainsKey(id);
		}

		#endregion

		public Guid CreateNewId()
		{
			Guid newId = Guid.NewGuid();
			if (!ContainsKey(newId))
			{
				return newId;
			}
			else
			{
				// Retries on the rare collision with an existing key.
				return this.CreateNewId();
			}
		}

		#region ReplaceId

		internal T GetItem(Guid id)
		{
			return _hashTable[id] as T;
		}

		public INodeIdObject this[Guid id]
		{
			get
			{
				return GetItem(id);
			}
		}

		public bool ReplaceId(INodeId item, Guid newId)
		{
			bool ret = false;

			// A non-empty, unused newId ensures the re-Add below keeps it rather than generating
			// another.
			if ((item != null) && (this.IsAllowed(newId)))
			{
				T nodeIdObject = GetItem(item.Id);

				if (nodeIdObject != null)
				{
					NodeId nodeId = nodeIdObject.NodeId as NodeId;

					if (nodeId != null)
					{
						// Remove must come before SetId because the entry is keyed by the old id.
						this.Remove(item.Id);

						nodeId.SetId(newId);

						this.Add(nodeIdObject);

						ret = true;
					}
				}
			}

			return ret;
		}

		#endregion

		public IDictionaryEnumerator GetEnumerator()
		{
			return _hashTable.GetEnumerator();
		}

		#region IDisposable Code

		void IDisposable.Dispose()
		{
			// Only detaches owners; the entries stay in the table.
			if (_hashTable != null)
			{
				foreach (object entry in _hashTable.Values)
				{
					NodeId nodeId = ((INodeIdObject)entry).NodeId as NodeId;

					if (nodeId != null)
					{
						nodeId.Owner = null;
					}
				}
			}
		}
		#endregion
	}
}
