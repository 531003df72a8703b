/*
 * Holds the shared logic of numeric field types: an optional maximum length and a collection of
 * ranges, both loaded from a model type in Init and round-tripped as an XML attribute and child
 * elements. Bounds come from the first and last range when ranges exist, otherwise from the
 * length. IsValid, the checksum and the key helpers all build on these two settings. Subclasses
 * supply ToText, which fixes how a value turns into key text.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;
using SM = PritaNor.Blaise.Meta.Model;
using SI = PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Internal;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal abstract class NumberType : ValueType<decimal>, INumberType
	{
		private NumberRangeCollection _ranges;
		private Nullable<int> _maxLength;

		private const string xmlMaxLength = "MaxLength";

		internal abstract string ToText(decimal value);

		internal NumberType()
		{
			_ranges = new NumberRangeCollection();
		}

        #region INumberType Members

        public INumberRangeCollection Ranges
        {
            get { return _ranges; }
        }

        internal NumberRangeCollection GetRanges()
        {
			return _ranges;
		}

        #endregion

        public Nullable<int> MaxLength
        {
            get { return _maxLength; }
            internal set { _maxLength = value; }
        }

        internal virtual void Init(SM.INumberType numbertype)
        {
            if (numbertype.MaxLength.HasValue)
                _maxLength = numbertype.MaxLength.Value;
            else
                _maxLength = null;

			_ranges.Init(numbertype.Ranges);
		}

		/// <summary>
		/// Falls back to 18 digits when no maximum length is set; KeyLength uses the same default.
		/// </summary>
		public int GetMaxLength()
		{
			if (MaxLength.HasValue)
				return MaxLength.Value;

			return 18;
		}

		/// <summary>
		/// One character is kept for the minus sign: with length 3 the lower bound is -99, while
		/// the upper bound is 999.
		/// </summary>
		internal virtual decimal MinValueByLength
		{
			get { return -GetMaxInteger(GetMaxLength() - 1); }
		}

		internal virtual decimal MaxValueByLength
		{
			get { return GetMaxInteger(GetMaxLength()); }
		}

		/// <summary>
		/// Builds a run of nines recursively: length 3 gives 9 + (9 + 9*10)*10 = 999, and zero or a
		/// negative length gives 0.
		/// </summary>
		internal static decimal GetMaxInteger(int length)
		{
			if (length > 0)
				return 9 + GetMaxInteger(length - 1) * 10;
			else
				return 0;
		}

        /// <summary>
        /// Takes only the lower end of the first range. If that range's kind has no lower end, the
        /// result is null and the length bound is not consulted.
        /// </summary>
        public Nullable<decimal> MinValue
        {
			get 
			{
			    if (Ranges.Count > 0)
			    {
                    INumberRange ir = Ranges[0];
                    switch (ir.Kind)
                    {
                        case RangeKind.Simple:
                            return (ir as ISimpleNumberRange).Value;

                        case RangeKind.MinValueRange:
                        case RangeKind.MinMaxRange:
                            return (ir as IMinValueNumberRange).MinValue;

                        default:
                            return null;
                    }

			    }

			    if (MaxLength.HasValue)
                    return MinValueByLength;

			    return null;
			}
        }

        /// <summary>
        /// Mirrors MinValue, using the last range and its upper end.
        /// </summary>
        public Nullable<decimal> MaxValue
        {
			get 
			{
                if (Ranges.Count > 0)
                {
                    INumberRange ir = Ranges[Ranges.Count - 1];
                    switch (ir.Kind)
                    {
                        case RangeKind.Simple:
                            return (ir as ISimpleNumberRange).Value;

                        case RangeKind.MaxValueRange:
                        case RangeKind.MinMaxRange:
                            return (ir as IMaxValueNumberRange).MaxValue;

                        default:
                            return null;

                    }
			    }

			    if (this.MaxLength.HasValue)
                    return MaxValueByLength;

			    return null;
			}
        }

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			XmlUtil.Write(writer, xmlMaxLength, MaxLength);
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			this.MaxLength = XmlUtil.ReadOptionalInt(reader, xmlMaxLength);
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			_ranges.WriteXml(writer);
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);

			_ranges.ReadXml(reader);
		}

		/// <summary>
		/// Walks the ranges in order and stops at the first one whose CompareTo is not negative;
		/// the value is valid only if that range reports 0. With simple ranges 1 and 5, the value 3
		/// passes range 1 (-1) and stops at range 5 (1), so it is rejected. Without ranges, the
		/// length bounds apply.
		/// </summary>
		public override bool IsValid(decimal value)
		{
            if (Ranges.Count > 0)
            {
				int comparison = -1;
                for (int i = 0; comparison < 0 && i < Ranges.Count; i++)
                {
                    comparison = Ranges[i].CompareTo(value);
                }
                return comparison == 0;
            }
            else
            {
                return MinValueByLength <= value && value <= MaxValueByLength;
            }
		}

		internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

			_ranges.UpdateChecksum(checksum);

			if (MaxLength.HasValue)
				checksum.Next((uint)MaxLength.Value);
		}

        /// <summary>
        /// Width of keys: MaxLength when set, otherwise the longest text of MinValue and MaxValue
        /// when ranges exist; a result that is not positive falls back to 18.
        /// </summary>
        public int KeyLength
        {
            get
            {
                int  result = -1;
                if (MaxLength.HasValue)
                {
                    return MaxLength.Value;
                }
                else
                {
                    if (Ranges.Count > 0)
                    {
                        result = 0;
                        Nullable<decimal> minValue = MinValue;
                        if (minValue.HasValue)
                            result = ToText(minValue.Value).Length;
                        Nullable<decimal> maxValue = MaxValue;
                        if (maxValue.HasValue)
                            result = Math.Max(result, ToText(maxValue.Value).Length);
                    }
                }
                if (result > 0)
                    return result;
                else
                    return 18;
            }
        }

        /// <summary>
        /// Pads with spaces on the left up to KeyLength, and PadLeft never shortens longer text. If
        /// ToText gives "42" and KeyLength is 5, the key is "   42".
        /// </summary>
        public override string ToKeyValue(decimal value)
        {
            return ToText(value).PadLeft(KeyLength);
        }
    }
}
