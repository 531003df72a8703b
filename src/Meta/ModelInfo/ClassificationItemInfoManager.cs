/*
 * Stores classification trees as flat data-layer rows linked by parent code and rebuilds parts of
 * them on read. Add walks each tree depth first and writes every item with its parent's code, null
 * at the top, before its children. Reads return one item, an item's direct children, or the path
 * of ancestors down to a code, optionally with the siblings at each level.
 */
using System;
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class ClassificationItemInfoManager
	{
		private DataLayer.IClassificationItemInfoManager _dataManager;

		internal ClassificationItemInfoManager(DataLayer.IClassificationItemInfoManager datamanager)
		{
			_dataManager = datamanager;
		}

		public void Delete()
		{
			_dataManager.Delete();
		}

		public void Add(ClassificationTypeInfo value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			this.Add(value.TypeName, null, value.Items);
		}

		internal void Add(string typeName, string parentCode, IEnumerable<ClassificationItemInfo> items)
		{
			if(items != null)
			{
				foreach (ClassificationItemInfo item in items)
				{
					// The parent row is written before its subtree: A with child A1 writes (A,
					// parent null) and then (A1, parent A).
					Add(typeName, parentCode, item);
					Add(typeName, item.Code, item.Items);
				} 
			}
		}
		internal void Add(string typeName, string parentCode, ClassificationItemInfo value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			DataLayer.ClassificationItemInfo dataItem =
				new DataLayer.ClassificationItemInfo();
			dataItem.Code = value.Code;
			dataItem.Content = value.Content;
			dataItem.ParentCode = parentCode;
			dataItem.TypeName = typeName;
			_dataManager.Add(dataItem);
		}

		public string GetContentByCode(string typeName, string code)
		{
			return _dataManager.GetContentByCode(typeName, code);
		}

		public ClassificationItemInfo GetItemByCode(string typeName, string code)
		{
			DataLayer.ClassificationItemInfo dataItem=_dataManager.GetItemByCode(typeName, code);
			ClassificationItemInfo item = new ClassificationItemInfo();
			item.Code = dataItem.Code;
			item.Content = dataItem.Content;
			return item;
		}

    public IList<ClassificationItemInfo> GetChildrenByParentCode(string typeName, string parentCode)
		{
			var result = new List<ClassificationItemInfo>();
      AddChildrenByParentCode(typeName, parentCode, result);
			return result;
    }

    internal static ClassificationItemInfo Convert(DataLayer.ClassificationItemInfo item)
    {
      var result = new ClassificationItemInfo();
      result.Code = item.Code;
      result.Content = item.Content;
      return result;
    }

    /// <summary>
    /// A null answer from the data layer leaves the result empty rather than null.
    /// </summary>
    private void AddChildrenByParentCode(string typeName, string parentCode, IList<ClassificationItemInfo> result)
    {
      var children = _dataManager.GetChildrenByParentCode(typeName, parentCode);
      if (children != null)
      {
        foreach (var item in children)
        {
          result.Add(Convert(item));
        }
      }
    }

		/// <summary>
		/// A null or empty code returns the top-level items, fetched as the children of that code.
		/// </summary>
		public IList<ClassificationItemInfo> GetAncestorsByCode(string typeName, string code, bool includeNeighbours)
		{
			if (String.IsNullOrEmpty(code))
			{
				return GetChildrenByParentCode(typeName, code);
			}

			ClassificationItemInfo foundItem;
			return GetAncestorsByCode(typeName, code, includeNeighbours, out foundItem);
		}

		/// <summary>
		/// Each call fetches the item and builds its level, either all of its siblings or just the
		/// item itself. It then recurses to the parent and hangs this level under the parent's
		/// matching item through foundItem. The method returns the root level, or null if any item
		/// on the chain is missing. Example: for A1 with parent A, the call for A returns [A] and
		/// sets foundItem to A. A.Items then becomes [A1], foundItem becomes A1, and the result is
		/// [A].
		/// </summary>
		private IList<ClassificationItemInfo> GetAncestorsByCode(string typeName, string code, bool includeNeighbours, 
				out ClassificationItemInfo foundItem)
		{ 
			foundItem=null;
	
			DataLayer.ClassificationItemInfo dataItem = _dataManager.GetItemByCode(typeName, code);
			if(dataItem==null)
				return null;

      IList<ClassificationItemInfo> ancestors=null;
			IList<ClassificationItemInfo> children = null;
			if (includeNeighbours)
			{
			    // With neighbours, the level holds every child of the same parent, so the target
			    // appears among its siblings.
			    children=GetChildrenByParentCode(typeName, dataItem.ParentCode);
      }
			else
			{
				children = new List<ClassificationItemInfo>();
				children.Add(Convert(dataItem));
			}

			if (!String.IsNullOrEmpty(dataItem.ParentCode))
			{
				ancestors=GetAncestorsByCode(typeName, dataItem.ParentCode, includeNeighbours, out foundItem);
				if (foundItem != null)
				{
					foundItem.Items = children;
				}
			}
			else
			{
				ancestors=children;
			}

			// This is set after the recursion, so the caller receives the item at this level and
			// not the parent.
			foundItem=FindItem(children, code);

			return ancestors;
		}

		/// <summary>
		/// Uses an ordinal, case-sensitive match and returns the first item with that code, or
		/// null.
		/// </summary>
		private static ClassificationItemInfo FindItem(IList<ClassificationItemInfo> items, string code)
		{
			if (items != null)
			{
				foreach (ClassificationItemInfo child in items)
				{
					if (String.Equals(child.Code, code, StringComparison.Ordinal))
					{
						return child;
					}
				}
			}
			return null;
		}
	}
}
