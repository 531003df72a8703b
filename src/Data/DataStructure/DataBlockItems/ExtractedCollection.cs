/*
 * Provides the base for array views that expose elements extracted from an underlying named array
 * while reporting that array's bounds. TryGetItem checks an index against the bounds of any array
 * and gives null when it is out of range. The two Create overloads pick the concrete view: by
 * member type for block children, and by remaining depth for selected array members. Assignment
 * copies element by element from a source with identical finite bounds and reports success only if
 * every element accepts.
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
	/// Create a collection of elements of a named array.
	/// When a block field is hidden (through relevant true, if structsonly true)
	/// Otherwise don't create a collection for it.
	/// </summary>
	internal abstract class ExtractedCollection : DataObject, INamedDataArray, ISupportAssign
	{
		private INamedDataArray _array;

		protected ExtractedCollection(INamedDataArray array)
		{
			_array = array;
		}

		internal static IDataObject TryGetItem(INamedDataArray array, int index)
		{
			// A null MaxIndex means the array is open-ended, so only the lower bound is checked.
			// With bounds 1..3, indexes 0 and 4 give null.
			if (array.MinIndex <= index
				&& (array.MaxIndex == null || index <= array.MaxIndex))
			{
				return array.GetItem(index);
			}
			else
			{
				return null;
			}
		}

		#region INamedDataArray members

		public int MinIndex
		{
			get { return _array.MinIndex; }
		}

		public int? MaxIndex
		{
			get { return _array.MaxIndex; }
		}

		public abstract IDataObject GetItem(int index);

		#endregion

		internal INamedDataArray Array
		{
			get { return _array; }
		}


		internal static ExtractedCollection Create(INamedDataArray array, string fieldName, IBaseType memberType)
		{
			// Only block and array member types produce a view; any other type returns null.
			switch (memberType.TypeStructure)
			{
				case TypeStructure.BlockName:
					return new DirectBlockChildCollection(array, fieldName, memberType as IBlockType);

				case TypeStructure.Array:
					return new NestedBlockChildCollection(array, fieldName, memberType as IArrayType);
			}

			return null;
		}

		/// <param name="array">may be array(with dimensionCount dimensions)</param>
		internal static ExtractedCollection Create(INamedDataArray array, int selectedIndex, int depth)
		{
			// A depth of 1 or less reads the selected element directly. Deeper arrays get a nested
			// view that reduces the depth by one per level.
			if (depth <= 1)
			{
				return new DirectArrayMemberCollection(array, selectedIndex);
			}
			else
			{
				return new NestedArrayMemberCollection(array, selectedIndex, depth);
			}
		}

		#region IDataObject Members

		public override NamedDataObjectKind ObjectKind
		{
			get { return NamedDataObjectKind.Collection; }
		}

		#endregion

		#region ISupportAssign Members

		bool ISupportAssign.Assign(IDataObject source, CheckSettings settings, KeepUsage applyKeep)
		{
			bool result = false;

			// Open-ended collections, and sources with different or open bounds, are not assigned
			// and report false.
			if (MaxIndex != null)
			{
				INamedDataArray array = source as INamedDataArray;
				if (array != null && array.MaxIndex != null
					&& array.MinIndex == MinIndex && array.MaxIndex == MaxIndex)
				{
					result = true;
					for (int lcv = array.MinIndex; lcv <= (int)array.MaxIndex; lcv++)
					{
						ISupportAssign target = GetItem(lcv) as ISupportAssign;
						if (target != null)
						{
							// Once result is false it stays false, but the remaining elements are
							// still assigned.
							result &= target.Assign(array.GetItem(lcv), settings, applyKeep);
						}
						else
						{
							// An element that cannot take an assignment makes the whole result
							// false.
							result = false;
						}
					}
				}
			}

			return result;
		}

		#endregion
	}
}
