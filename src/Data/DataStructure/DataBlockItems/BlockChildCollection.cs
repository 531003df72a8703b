/*
 * Presents the same-named child field of every block in an array as one array view with that
 * array's bounds. The direct form takes each element as a BlockField and returns its field with
 * the stored name. The nested form, for arrays of arrays, wraps each child array in another view
 * that ExtractedCollection.Create builds from the member type. Missing or mistyped elements give
 * null.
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
	/// Summary description for BlockChildCollection.
	/// </summary>
	internal abstract class BlockChildCollection : ExtractedCollection
	{
		private String _fieldName;

		protected BlockChildCollection(INamedDataArray array, String fieldName)
			: base(array)
		{
			_fieldName = fieldName;
		}

		internal String FieldName
		{
			get { return _fieldName; }
		}
	}

	internal class DirectBlockChildCollection : BlockChildCollection
	{
		/// <param name="array">array of block</param>
		/// <param name="fieldName">child name</param>
		internal DirectBlockChildCollection(INamedDataArray array, String fieldName, IBlockType blockType)
			: base(array, fieldName)
		{ }

		#region INamedDataArray members

		public override IDataObject GetItem(int index)
		{
			BlockField item = TryGetItem(Array, index) as BlockField;
			// The as-cast gives null when the child exists but is not a named data object.
			return item != null ? item.GetField(FieldName) as INamedDataObject : null;
		}

		#endregion
	}

	internal class NestedBlockChildCollection : BlockChildCollection
	{
		private IBaseType _memberType;

		/// <param name="array">array of block arrays</param>
		/// <param name="fieldName">child name</param>
		internal NestedBlockChildCollection(INamedDataArray array, String fieldName, IArrayType arrayType)
			: base(array, fieldName)
		{
			// The member type decides, for every child array, whether the next level is a direct
			// block view or another nested view.
			_memberType = arrayType.MetaEntity.GetType(arrayType.MemberType);
		}

		public override IDataObject GetItem(int index)
		{
			INamedDataArray childArray = TryGetItem(Array, index) as INamedDataArray;
			// Create returns null for member types other than block or array, so such children
			// also read as null.
			return childArray != null ? ExtractedCollection.Create(childArray, FieldName, _memberType) : null;
		}
	}
}
