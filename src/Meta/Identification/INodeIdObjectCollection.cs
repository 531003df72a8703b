/*
 * Contracts for a Guid-keyed collection of identified objects: the read-only side checks whether
 * an id is usable, looks items up and enumerates them; the writable side adds, removes, re-keys
 * and clears; the generic one offers a typed Add.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Meta.Identification
{
	public interface INodeIdObjectCollection : IReadOnlyNodeIdObjectCollection
	{
		void Add(INodeIdObject item);
		void Remove(Guid id);

		bool ReplaceId(INodeId item, Guid newId);

		void Clear();
	}

	public interface INodeIdObjectCollection<T>
		where T : class, INodeIdObject
	{
		void Add(T item);
	}

	public interface IReadOnlyNodeIdObjectCollection
	{
		bool IsAllowed(INodeId nodeId);
		bool IsAllowed(Guid id);
		bool ContainsKey(Guid id);
		Guid CreateNewId();

		INodeIdObject this[Guid id] { get; }

		int Count { get; }

		IDictionaryEnumerator GetEnumerator();
	}
}
