/*
 * Models one end of a numeric range as a kind (minus infinity, a number or plus infinity) plus a
 * decimal, and leaves storage and ordering to a wrapped value-type limit. It writes itself to XML
 * and reads itself back as an element whose Kind attribute is always present and whose Value
 * attribute appears only for numbers. The same object also works as an optional integer: Number
 * maps to a value, plus infinity maps to unspecified, minus infinity throws, and integer reads
 * round the decimal down. IsOptionalInteger tells callers beforehand whether that view can be
 * used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// A range bound that is either a number or minus or plus infinity, also seen as an optional
    /// integer where +oo means no value.
    /// </summary>
    class RangeLimit : IRangeLimit, IOptionalInteger
    {
        #region Fields

        /// <summary>
        /// Text forms that ToString returns for the two infinite kinds; the XML form of Kind comes
        /// from the ValueTypes XmlConvert instead.
        /// </summary>
        const string negInfinity = "-oo";
        const string posInfinity = "+oo";

        #endregion

        #region Xml Serialization

        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification="Yes, this is about Xml (de)serialization.")]
        private const string XmlElementName = "RangeLimit";
        private const string XmlValueName = "Value";
        private const string XmlKindName = "Kind";


        /// <summary>
        /// All state lives here; every property and comparison operator reads or writes it, and
        /// AsRangeLimit exposes it.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification="Yes, this is about Xml (de)serialization.")]
        PritaNor.Blaise.Meta.ValueTypes.RangeLimit _limit;
        
        internal PritaNor.Blaise.Meta.ValueTypes.RangeLimit AsRangeLimit
        #region Implementation

        {
            get
            {
                return _limit;
            }
        }

        #endregion


        #region Implementation

        public void WriteXml(XmlWriter writer)
        #region Implementation

        {
            // The element has attributes only and no content; for example, a limit of 2.5 gets a
            // Kind attribute and Value "2.5", while +oo gets the Kind attribute alone.
            writer.WriteStartElement(XmlElementName);
            writer.WriteAttributeString(RangeLimit.XmlKindName, PritaNor.Blaise.Meta.ValueTypes.XmlConvert.ToString(Kind)); 
            
            // Value is written only for ActualValue, so infinite bounds read back with their Kind
            // alone.
            if (Kind == RangeLimitKind.Number)
                writer.WriteAttributeString(XmlValueName, XmlConvert.ToString(Value));
                
            writer.WriteEndElement();
        }

        #endregion


        public void ReadXml(XmlReader reader)
        #region Implementation

        {
            // IsStartElement moves past whitespace to content and checks the name; for an element
            // with another name, no property is changed.
            if (reader.IsStartElement(XmlElementName))
            {
                // For Number, the Value attribute is then parsed with System.Xml's
                // XmlConvert.ToDecimal, which uses invariant XML number syntax and throws on
                // malformed text.
                Kind = PritaNor.Blaise.Meta.ValueTypes.XmlConvert.ToRangeLimitKind(
                    XmlMetaConvert.GetAttribute(reader, XmlKindName) );
                    
                // Kind has to be read first, because the Value setter below forces Kind to
                // ActualValue.
                if (Kind == RangeLimitKind.Number)
                    Value = XmlConvert.ToDecimal(
                        XmlMetaConvert.GetAttribute(reader, XmlValueName) );

                // When the element is missing nothing is read and the reader does not move.
                reader.ReadStartElement();
            }
        }

        #endregion

        #endregion

        #endregion


        public RangeLimit(decimal value)
            #region Implementation
        {
            _limit = new PritaNor.Blaise.Meta.ValueTypes.RangeLimit(value);
        }

        #endregion

        public RangeLimit(RangeLimitKind kind)
            #region Implementation
        {
            _limit = new PritaNor.Blaise.Meta.ValueTypes.RangeLimit(kind);
        }

        #endregion

        #region Constructors

        internal RangeLimit(PritaNor.Blaise.Meta.ValueTypes.RangeLimit limit)
            #region Implementation
        {
            _limit = limit;
        }

        #endregion

        /// <summary>
        /// A parameterless instance starts as minus infinity, a state that ReadXml then overwrites.
        /// </summary>
        internal RangeLimit() : this(RangeLimitKind.NegativeInfinity)
            #region Implementation
        {
        }

        #endregion

        #endregion

        #region IRangeLimit

        public decimal Value
        #region Implementation

        {
            get
            {
                return _limit.Value;
            }
            set
            {
                // The decimal is stored before the kind changes; for example, setting 4 on a +oo
                // limit leaves Kind Number and Value 4.
                _limit.Value = value;
                // Setting a number always turns an infinite bound into ActualValue.
                this.Kind = RangeLimitKind.Number;
            }
        }

        #endregion
        


        public override string ToString()
        #region Implementation

        {
            // Numbers use the invariant culture, so 2.5 prints as "2.5" in any locale; a kind
            // outside the three cases gives an empty string.
            switch (Kind)
            {
                case RangeLimitKind.NegativeInfinity:
                    return negInfinity;
                case RangeLimitKind.Number:
                    return Value.ToString(CultureInfo.InvariantCulture);
                case RangeLimitKind.PositiveInfinity:
                    return posInfinity;
                default:
                    return String.Empty;
            }
        }

        #endregion
        
        public static bool operator < (RangeLimit first, RangeLimit second)
        #region Implementation
        {
            // Comparison is done on the wrapped limits; a null operand throws.
            return first.AsRangeLimit < second.AsRangeLimit;
        }

        #endregion

        /// <summary>
        /// This operator and the two after it compare the wrapped limits the same way, so the order
        /// between infinities and numbers is the one the wrapped type defines.
        /// </summary>
        public static bool operator > (RangeLimit first, RangeLimit second)
        #region Implementation
        {
            return first.AsRangeLimit > second.AsRangeLimit;
        }

        #endregion

        public static bool operator <= (RangeLimit first, RangeLimit second)
        #region Implementation
        {
            return first.AsRangeLimit <= second.AsRangeLimit;
        }

        #endregion

        public static bool operator >= (RangeLimit first, RangeLimit second)
        #region Implementation
        {
            return first.AsRangeLimit >= second.AsRangeLimit;
        }

        #endregion
        #endregion

        
        
        /// <summary>
        /// For example, 3.7 qualifies (the integer view then gives 3), 3e10 does not, and -oo gives
        /// false, which matches the exception the integer view's Kind throws for it.
        /// </summary>
        public bool IsOptionalInteger
        #region Implementation

        {
            get
            {
                switch (this.Kind)
                {
                    case RangeLimitKind.Number:
                        // Only numbers that fit in Int32 qualify; +oo qualifies as "no value",
                        // while -oo never does.
                        return new decimal(Int32.MinValue) <= this.Value && this.Value <= new decimal(Int32.MaxValue);
                    case RangeLimitKind.PositiveInfinity:
                        return true;
                    default:
                        return false;
                }
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Explicit implementation, reached only through an IOptionalInteger reference; the public
        /// Kind of type RangeLimitKind stays separate.
        /// </summary>
        OptionalIntegerKind IOptionalInteger.Kind
        #region Implementation

        {
            get
            {
                switch (Kind)
                {
                    case RangeLimitKind.Number:
                        return OptionalIntegerKind.Number;
                    case RangeLimitKind.PositiveInfinity:
                        return OptionalIntegerKind.Unspecified;
                    default:
                        // -oo cannot be shown as an optional integer and throws here.
                        throw new NotSupportedException();
                }
            }
            // Setting Unspecified turns the limit into +oo and Number turns it into a number;
            // other values are ignored.
            set
            {
                if (value == OptionalIntegerKind.Number)
                    this.Kind = RangeLimitKind.Number;
                else if (value == OptionalIntegerKind.Unspecified)
                    this.Kind = RangeLimitKind.PositiveInfinity;
            }
        }

        #endregion


        int IOptionalInteger.Value
        #region Implementation

        {
            get
            {
                // The value is rounded down, so 3.7 gives 3 and -1.5 gives -2.
                return (int)Math.Floor(Value);
            }
            // The int is widened to decimal and goes through the public Value setter, so Kind
            // becomes Number.
            set
            {
                Value = value;
            }
        }

        #endregion


        /// <summary>
        /// Both +oo and -oo give false here, although only +oo is accepted by the integer view's
        /// Kind getter.
        /// </summary>
        public bool HasValue
        #region Implementation

        {
            get
            {
                return Kind == RangeLimitKind.Number;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Writes straight to the wrapped limit without touching the stored decimal.
        /// </summary>
        public RangeLimitKind Kind
        #region Implementation

        {
            get
            {
                return _limit.Kind;
            }
            set
            {
                _limit.Kind = value;
            }
        }

        #endregion
    }
}
