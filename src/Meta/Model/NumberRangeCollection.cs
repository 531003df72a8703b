/*
 * Holds the ordered ranges of a number type. Each add, remove and clear is mirrored into the
 * owning NumberType's value-type range list, so both lists keep the same order. Reading takes
 * consecutive NumberRange elements from XML, and validation requires the ranges to ascend. A
 * number is accepted when the collection is empty or any range contains it.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
	internal class NumberRangeCollection : TypedIMetaObjectCollection<NumberRange, INumberRange>, INumberRangeCollection
	{
		#region MetaObject Members
		internal const string XmlElementName = "NumberRangeCollection";
		protected internal override string XmlStartElementName { get { return XmlElementName; }}

        protected internal override bool ReadXmlElements(XmlReader reader)
		{
			while (NumberRange.ReadStartElement(reader))
			{
				NumberRange value = new NumberRange();
				value.ReadXmlContent(reader);
				this.Add(value);
			}
			// True only when at least one range element was read.
			return Count > 0;
		}

		public override void Validate()
		{
			base.Validate();
			RangeLimit lastValue = new RangeLimit();
			// The loop stops as soon as any error is present, including one from base validation,
			// so at most one ascending-order error is added. Example: 1..5 followed by 3..8 fails
			// because the previous maximum 5 exceeds the next minimum 3, while touching ranges
			// such as 1..5 and 5..8 pass.
			for (int index = 0; _validationErrors.Count == 0 && index < Count; index++)
			{
				if (index > 0 && lastValue > (this[index].MinValue as RangeLimit))
				{
					ValidationError error = new ValidationError("Ranges should be ascending.", "msgNonAscendingRanges");
					ValidationErrors.Add(error);
				}
				lastValue = this[index].MaxValue as RangeLimit;
			}
		}
		#endregion

		internal NumberType NumberType
		{
			get { return Owner as NumberType; }
		}

		public INumberRange Add()
		{
			INumberRange result = new NumberRange();
			// Goes through the Add override, so the new range is also appended to the value-type
			// list.
			this.Add(result);
			return result;
		}

		public IList<ValueTypes.NumberRange> AsNumberRanges
		{
			get { return NumberType.AsNumberType.Ranges; }
		}

		public override void Add(INumberRange item)
		{
			base.Add(item);
            // The item must be a NumberRange; its value-type range is appended at the same index,
            // which RemoveAt relies on.
            AsNumberRanges.Add((item as NumberRange).AsNumberRange);
		}

		public override bool Remove(INumberRange item)
		{
			NumberRange removedNumberRange = item as NumberRange;
			bool removed = base.Remove(item);
			if (removed && removedNumberRange != null)
			{
				AsNumberRanges.Remove(removedNumberRange.AsNumberRange);
			}
			return removed;
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			AsNumberRanges.RemoveAt(index);
		}

		public override void Clear()
		{
			base.Clear();
			AsNumberRanges.Clear();
		}

		public bool IsValid(decimal number)
		{
			// Example: with ranges 1..5 and 10..20, 7 is rejected and 12 accepted; checking stops
			// at the first range that contains the number.
			bool result = Count == 0; // empty collection, always true, falls within the blaise type integer
			for (int i = 0; !result && i < Count; i++)
				result = GetItem(i).IsValid(number);
			return result;
		}

		internal void UpdateChecksum(Checksum checksum)
		{
		    foreach (INumberRange item in this)
		    {
				((NumberRange)item).UpdateChecksum(checksum);
		    }
		}

		public bool IsIndexRanges
		{
			// Index ranges require exactly one range, so two ranges never qualify even if each is
			// an index range.
			get { return Count == 1 && GetItem(0).IsIndexRange; }
		}
    }
}
