using System;
using System.Collections.Generic;
using System.Xml;
using BaseRangeType = PritaNor.Blaise.Meta.Runtime.Types.BaseRange;
using MetaTypes = PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
    /// Defines a range for an enum, by means of a min and a max value.
	/// </summary>
    internal class MinMaxEnumRange : EnumRange, IMinMaxEnumRange
	{
		#region private members
		private int _minValue;
		private int _maxValue;
		#endregion private members

		#region constructor
		internal MinMaxEnumRange()
			: base ()
		{
			_minValue = 0;
			_maxValue = 0;
		}

		#endregion constructor

		#region properties
        /// <summary>
        /// Returns the minimal enum value.
        /// </summary>
        public int MinValue
		{
			get { return _minValue; }
			internal set { _minValue = value; }
		}
        /// <summary>
        /// Returns the maximal enum value.
        /// </summary>
        public int MaxValue
		{
			get { return _maxValue; }
			internal set { _maxValue = value; }
		}

		
		#endregion properties
		/// <summary>
		/// Checks relative position of integer in relation to the range's min and max value
		/// </summary>
		/// <param name="other">Value against which the range is checked</param>
		/// <returns>Greater than zero: the value is less than MinValue;
		/// zero: the value is in range;
		/// less than zero: the value is greater than MaxValue.</returns>
		public override int CompareTo(int other)
		{
            // If the value is below MinValue, the result is positive. For the range 2..5,
            // CompareTo(1) is greater than zero.
            int result = MinValue.CompareTo(other);

            if (result >= 0)
				return result;

			// CompareTo(6) against the range 2..5 is negative, and CompareTo(5) is 0.
			result = MaxValue.CompareTo(other);
			if (result >= 0)
				return 0;
			else
				return result;
		}

        /// <summary>
        /// The kind of the range.
        /// </summary>
        public override MetaTypes.RangeKind Kind
        {
          get { return MetaTypes.RangeKind.MinMaxRange; }
        }

		
		#region Serializable members
		/// <summary>
		/// Reads the attribute(s) of this object given an XmlReader.<br/>
		/// Note: element is not yet read!
		/// </summary>
		/// <param name="reader">The XmlReader to read from</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// Base attributes are not read here. Both attributes must be present integers, or
			// XmlConvert throws.
			MinValue = XmlConvert.ToInt32(reader.GetAttribute(xmlMinValue));
			MaxValue = XmlConvert.ToInt32(reader.GetAttribute(xmlMaxValue));
		}

		/// <summary>
		/// Writes the attribute(s) of this object.
		/// Descending classes should override this method if they contain attributes.
		/// </summary>
		/// <param name="writer">The XmlWriter to write to</param>
		protected override void  WriteXmlAttributes(XmlWriter writer)
		{
			// Always first call base to write the type of the object
			// Note that the element already is written!
			base.WriteXmlAttributes(writer);
			writer.WriteAttributeString(xmlMinValue, XmlConvert.ToString(MinValue));
			writer.WriteAttributeString(xmlMaxValue, XmlConvert.ToString(MaxValue));
		}
		#endregion Serializable members

        internal override void AddElements(List<int> result, MetaTypes.IEnumerationType enumType)
        {
            // Both bounds are included. If MinValue is greater than MaxValue, nothing is added.
            // Values the enum type rejects, and duplicates already in the result, are skipped.
            for (int index = MinValue; index <= MaxValue; index++)
            {
              if ((enumType == null || enumType.IsValid(index)) && !result.Contains(index))
              {
                result.Add(index);
              }
            }
        }

        internal override void CopyTo(BaseRangeType target)
        {
            MinMaxEnumRange tr = target as MinMaxEnumRange;
            if (tr != null)
            { 
                tr.MaxValue = MaxValue;
                tr.MinValue = MinValue;
            }
        }
	}
}
