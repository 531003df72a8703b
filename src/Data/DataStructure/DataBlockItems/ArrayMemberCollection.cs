/*
 * Presents a view over an array of arrays that picks, for each outer index, the element at one
 * fixed inner index. The direct form returns that element itself. The nested form returns another
 * view over the child array with depth reduced by one, built through ExtractedCollection.Create,
 * so views stack until the depth reaches 1. Out-of-range indexes give null rather than an
 * exception.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataStructure.DataBlockItems
{
	/// <summary>
	/// Summary description for ArrayMemberCollection.
	/// </summary>
	internal abstract class ArrayMemberCollection : ExtractedCollection
	{
		/// <summary>
		/// The inner index applied to every child array.
		/// </summary>
		private int _selectedIndex;

		protected ArrayMemberCollection(INamedDataArray array, int selectedIndex)
			: base(array)
		{
			_selectedIndex = selectedIndex;
		}

		internal int SelectedIndex
		{
			get { return _selectedIndex; }
		}
	}

	internal class DirectArrayMemberCollection : ArrayMemberCollection
	{
		/// <param name="array">array of simple type member</param>
		internal DirectArrayMemberCollection(INamedDataArray array, int selectedIndex)
			: base(array, selectedIndex)
		{ }

		#region INamedDataArray members

		public override IDataObject GetItem(int index)
		{
			INamedDataArray childArray = TryGetItem(Array, index) as INamedDataArray;
			// For outer index 2 and SelectedIndex 5, this returns array[2][5]. It gives null if
			// either index is out of range or array[2] is not an array.
			return childArray != null ? TryGetItem(childArray, SelectedIndex) : null;
		}

		#endregion
	}

	internal class NestedArrayMemberCollection : ArrayMemberCollection
	{
		private int _depth;

		/// <param name="array">array of arrays</param>
		internal NestedArrayMemberCollection(INamedDataArray array, int selectedIndex, int depth)
			: base(array, selectedIndex)
		{
			_depth = depth;
		}

		#region INamedDataArray members

		public override IDataObject GetItem(int index)
		{
			INamedDataArray childArray = TryGetItem(Array, index) as INamedDataArray;
			// With depth 3, each child becomes a depth-2 nested view, whose own children are
			// depth-1 direct views.
			return childArray != null ? ExtractedCollection.Create(childArray, SelectedIndex, _depth - 1) : null;
		}

		#endregion
	}
}
