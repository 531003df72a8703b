/*
 * Holds a parameter value for an array type as a list of per-member parameter values, with one
 * slot per index starting at the index type's minimum. GetItem creates slots lazily, growing the
 * list up to the requested index. HasValueChanged, Assign and CopyTo walk every index only when
 * the other array has exactly the same finite bounds. Reading XML refills the list through GetItem
 * by each element's Index attribute, and writing emits every stored slot.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure.DataBlockItems
{
	/// <summary>
	/// Summary description for ArrayParameterValue.
	/// </summary>
	internal class ArrayParameterValue : ParameterValue
	{
		private IIntegerType _indexType;
		private IBaseType _memberType;
		private List<ParameterValue> _list;

		internal ArrayParameterValue(IArrayType arrayType)
		{
			// The index type must be an integer type, so anything else is rejected here and
			// MinIndex and MaxIndex can always be read.
			_indexType = arrayType.MetaEntity.GetType(arrayType.IndexType) as IIntegerType;
			if (_indexType == null)
			{
				throw new ArgumentException("Array has invalid indexType");
			}

			_memberType = arrayType.MetaEntity.GetType(arrayType.MemberType);
			_list = new List<ParameterValue>();
		}

		internal ParameterValue CreateItem()
		{
			// minIndex, maxIndex are within the values range of the indexType
			ParameterValue result = ParameterValue.Create(_memberType);
			// Each new item records its own index. With MinIndex 1 and two items stored, the next
			// item gets Index 3.
			result.Index = MinIndex + _list.Count;
			return result;
		}

		public ParameterValue GetItem(int index)
		{
			// Check if index can be used to access the array
			int arrayIndex = index - MinIndex;
			if (arrayIndex < 0)
			{
				throw new ArgumentException("Invalid array index " + index.ToString());
			}
			// A null MaxIndex means there is no upper bound, so any index at or above MinIndex is
			// accepted.
			if (MaxIndex != null && index > MaxIndex)
			{
				throw new ArgumentException("Invalid array index " + index.ToString());
			}

			// Fill array to the correct size if necessary
			while (arrayIndex >= _list.Count)
			{
				// Requesting index 4 with MinIndex 1 and an empty list creates four items with
				// indexes 1 to 4, so gaps are filled with fresh values.
				_list.Add(CreateItem());
			}
			return _list[arrayIndex];
		}

		public int MinIndex
		{
			get { return (int)_indexType.MinValue; }
		}

		public int? MaxIndex
		{
			get
			{
				return _indexType.MaxValue.HasValue ? (int)_indexType.MaxValue.Value : (int?)null;
			}
		}

		#region ParameterValue Members

		public override bool HasValueChanged(IExpression actualValue, ICheckSettings settings)
		{
			INamedDataArray array = actualValue as INamedDataArray;
			// A missing or different bound on either side counts as a change.
			if (array != null && array.MaxIndex != null
				&& array.MinIndex == MinIndex && array.MaxIndex == MaxIndex)
			{
				bool result = false;
				// The loop stops at the first member that reports a change. GetItem fills any
				// missing slots along the way.
				for (int lcv = MinIndex; !result && lcv <= (int)MaxIndex; lcv++)
				{
					result = GetItem(lcv).HasValueChanged(array.GetItem(lcv), settings);
				}
				return result;
			}
			else
			{
				return true;
			}
		}

		public override void Assign(IExpression actualValue, ICheckSettings settings)
		{
			// Without a finite upper bound, or when the bounds differ, nothing is assigned and the
			// current members stay as they are.
			if (MaxIndex != null)
			{
				INamedDataArray array = actualValue as INamedDataArray;
				if (array != null && array.MaxIndex != null
					&& array.MinIndex == MinIndex && array.MaxIndex == MaxIndex)
				{
					for (int lcv = MinIndex; lcv <= (int)MaxIndex; lcv++)
					{
						GetItem(lcv).Assign(array.GetItem(lcv), settings);
					}
				}
			}
		}

		public override void CopyTo(IExpression target, KeepUsage keepUsage)
		{
			// Copies member by member only when both arrays share the same finite bounds;
			// otherwise the target is left untouched.
			if (MaxIndex != null)
			{
				INamedDataArray array = target as INamedDataArray;
				if (array != null && array.MaxIndex != null
					&& array.MinIndex == MinIndex && array.MaxIndex == MaxIndex)
				{
					for (int lcv = MinIndex; lcv <= (int)MaxIndex; lcv++)
					{
						GetItem(lcv).CopyTo(array.GetItem(lcv), keepUsage);
					}
				}
			}
		}

		#endregion

		#region IXmlSerializable Members

		public override void ReadXml(XmlReader reader)
		{
			// Clearing first means only indexes present in the XML, plus any gaps below them,
			// exist after reading.
			_list.Clear();
			if (reader.IsStartElement(xmlElementName))
			{
				bool isEmpty = reader.IsEmptyElement;

				reader.ReadStartElement();
				// A self-closing element has no end tag, so ReadEndElement runs only for a
				// non-empty element.
				if (!isEmpty)
				{
					int index;
					while (ParameterValueAhead(reader, out index))
					{
						// The child's Index attribute picks the slot, and the child consumes its
						// own element before the next lookahead.
						GetItem(index).ReadXml(reader);
					}
					reader.ReadEndElement();
				}
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			// An empty list writes nothing, and reading that back just leaves the list cleared.
			if (_list.Count > 0)
			{
				writer.WriteStartElement(xmlElementName);
				WriteIndex(writer);
				foreach (ParameterValue item in _list)
				{
					item.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}
