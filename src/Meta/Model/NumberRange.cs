/*
 * Models a numeric range with an inclusive lower and upper limit, backed by a value-type
 * NumberRange whose limits are wrapped in RangeLimit objects at construction. It reads and writes
 * the two limits as optional MinValue and MaxValue child elements and tests numbers for
 * membership. It also checks that the lower limit does not exceed the upper and feeds the limits'
 * text forms into checksums.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class NumberRange : MetaObject, INumberRange
	{
		private RangeLimit _minValue;
		private RangeLimit _maxValue;
		private ValueTypes.NumberRange _range;

		internal const string XmlElementName = "NumberRange";
		internal const string XmlMinValueName = "MinValue";
		internal const string XmlMaxValueName = "MaxValue";

		public override string ToString()
		{
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
			AddString(builder);
			return builder.ToString();
		}

		internal void AddString(System.Text.StringBuilder builder)
		{
			// Produces min..max, for example 1..10 for a range from 1 to 10.
			builder.Append(MinValue.ToString());
			builder.Append("..");
			builder.Append(MaxValue.ToString());
		}

		#region MetaObject members
		protected internal override string XmlStartElementName { get { return XmlElementName; }}

		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			writer.WriteStartElement(XmlMinValueName);
			minValue.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement(XmlMaxValueName);
			maxValue.WriteXml(writer);
			writer.WriteEndElement();
		}

        protected internal override bool ReadXmlElements(XmlReader reader)
		{
            // Both limit elements are optional; a missing one leaves that limit as constructed,
            // and the method reports success either way.
            if (reader.IsStartElement(XmlMinValueName))
            {
            	reader.ReadStartElement();
                minValue.ReadXml(reader);
            	reader.ReadEndElement();
            }
            if (reader.IsStartElement(XmlMaxValueName))
            {
            	reader.ReadStartElement();
            	maxValue.ReadXml(reader);
            	reader.ReadEndElement();
			}
			return true;
		}
		#endregion

		public NumberRange() : base()
		{
			_range = new ValueTypes.NumberRange();
			_minValue = new RangeLimit(_range.MinValue);
			_maxValue = new RangeLimit(_range.MaxValue);
		}

		internal ValueTypes.NumberRange AsNumberRange
		{
			get { return _range; }
		}

		public RangeLimit minValue
		{
			get { return _minValue; }
		}

		public PritaNor.Blaise.Meta.ValueTypes.IRangeLimit MinValue
		{
			get { return minValue; }
		}

        public RangeLimit maxValue
        {
            get { return _maxValue; }
        }

		public PritaNor.Blaise.Meta.ValueTypes.IRangeLimit MaxValue
		{
			get { return maxValue; }
		}

		public bool IsValid(decimal number)
		{
            // Both ends are inclusive: with limits 1 and 10, both 1 and 10 are valid and 10.5 is
            // not.
            return (minValue <= new RangeLimit(number)) && (new RangeLimit(number) <= maxValue);
		}

		internal static bool IsWellDefinedRange(RangeLimit minValue, RangeLimit maxValue)
		{
			// Equal limits are allowed, giving a single-value range such as 5..5.
			return (minValue <= maxValue);
		}

        public override void Validate()
        {
            base.Validate();
			if (!IsWellDefinedRange(minValue, maxValue))
				ValidationErrors.Add(new ValidationError("Invalid range", "msgInvalidRange"));
        }

		public bool IsIndexRange 
		{
			// An index range needs integer-capable limits on both sides, a numeric lower limit and
			// a well-defined range.
			get { return (minValue.IsOptionalInteger && maxValue.IsOptionalInteger) && (MinValue.Kind == RangeLimitKind.Number) && IsWellDefined; }
		}

		internal void UpdateChecksum(Checksum checksum)
		{
			// The limits enter the checksum in min-then-max order as their text forms.
			checksum.Next(MinValue.ToString());
			checksum.Next(MaxValue.ToString());
		}
    }
}
