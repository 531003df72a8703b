/*
 * Models a numeric field type in the metadata, using a runtime RealType as the store for Decimals
 * and MaxLength, with an owned NumberRangeCollection as its only child. GetValueType returns that
 * real type, or, when Decimals is 0, a lazily built IntegerType. That IntegerType takes the real
 * type's Ranges once and its MaxLength on every call. XML reading and writing, checksums,
 * validation and context propagation each run the base class first, then handle the two attributes
 * and the range collection. MinIndex and MaxIndex work only for integer types that have a
 * MaxLength or index ranges.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Model
{
    public class NumberType: BaseType, INumberType
    {
        #region Xml Serialization

        /// <summary>
        /// Created in the constructor and owned by this type; it is written, read, checksummed,
        /// validated and given contexts together with the type.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification="Yes, this is about Xml (de)serialization.")]
        private NumberRangeCollection _ranges;
        /// <summary>
        /// Backing store for Decimals and MaxLength; it is also returned as the value type whenever
        /// IsInteger is false.
        /// </summary>
        private RealType _realType;
        /// <summary>
        /// Created on the first integer request in GetValueType and reused after that, even if
        /// Decimals later changes.
        /// </summary>
        private IntegerType _integerType;

        #region IXmlSerializable

        /// <summary>
        /// Attributes are written only when set, so a null Decimals or MaxLength leaves no
        /// attribute and reads back as null.
        /// </summary>
        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        #region Implementation

        {
            base.WriteXmlAttributes(writer, settings);
            if (Decimals != null)
                writer.WriteAttributeString(XmlDecimalsName, XmlConvert.ToString(Decimals.Value));
            if (MaxLength != null)
                writer.WriteAttributeString(XmlMaxLengthName, XmlConvert.ToString(MaxLength.Value));
        }

        #endregion


        /// <summary>
        /// Ranges are written after the base elements, and ReadXmlElements reads them in the same
        /// order.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        #region Implementation

        {
            base.WriteXmlElements(writer, settings);
            _ranges.WriteXml(writer, settings, true);
        }

        #endregion


        /// <summary>
        /// Assignments go through the property setters, so a negative attribute value is dropped
        /// and the previous value is kept. A missing attribute resets the property to null.
        /// </summary>
        protected internal override void ReadXmlAttributes(XmlReader reader)
        #region Implementation

        {
            base.ReadXmlAttributes(reader);
            string s;
            if (XmlMetaConvert.GetAttributeEx(reader, XmlDecimalsName, out s))
                Decimals = XmlConvert.ToInt32(s);
            else
                Decimals = null;
            if (XmlMetaConvert.GetAttributeEx(reader, XmlMaxLengthName, out s))
                MaxLength = XmlConvert.ToInt32(s);
            else
                MaxLength = null;
        }

        #endregion


        /// <summary>
        /// Returns the base result; reading the ranges does not change it.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        #region Implementation

        {
            bool b = base.ReadXmlElements(reader);
            _ranges.ReadXml(reader, true);
            return b;
        }

        #endregion

        private const string XmlDecimalsName = "Decimals";
        private const string XmlMaxLengthName = "MaxLength";

        #endregion

        #endregion

        /// <summary>
        /// Upper bound on MaxLength, checked by Validate.
        /// </summary>
        private const int MaximumAllowedLength = 18;
        private const int MinimumAllowedRealLength = 3;
        private const int MinimumAllowedIntegerLength = 1;

        /// <summary>
        /// Lower bound on MaxLength used by Validate: 1 for integers and 3 for reals.
        /// </summary>
        internal int MinimumAllowedLength
        #region Implementation

        {
            get
            {
                return IsInteger ? MinimumAllowedIntegerLength : MinimumAllowedRealLength;
            }
        }

        #endregion
        
        #region IMetaObject

        /// <summary>
        /// Only StrictDataStorage checksums include the ranges and the two numbers. Null values add
        /// nothing, and other checksum kinds see only what the base adds.
        /// </summary>
        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        #region Implementation

        {
            base.UpdateChecksum(checksum, kind);
            if (kind == ChecksumKind.StrictDataStorage)
            {
                _ranges.UpdateChecksum(checksum);
                if (Decimals != null)
                    checksum.Next((uint)Decimals.Value);
                if (MaxLength != null)
                    checksum.Next((uint)MaxLength.Value);
            }
        }

        #endregion

        #endregion


        #region IValueType

        public ValueType AsValueType
        #region Implementation

        {
            get
            {
                return GetValueType(); 
            }
        }

        #endregion


        /// <summary>
        /// Chooses the runtime type by IsInteger: a Decimals of 0 gives the integer type, while
        /// null or any positive count gives the real type. MaxLength is copied into the integer
        /// type on each call so later changes show up, but Ranges is assigned only when the integer
        /// type is created.
        /// </summary>
        public override ValueType GetValueType()
        #region Implementation

        {
            if (IsInteger)
            {
                if (_integerType == null)
                {
                    _integerType = new IntegerType();
                    _integerType.Ranges = _realType.Ranges;
                }
                    
                _integerType.MaxLength = _realType.MaxLength;
                return _integerType;
            }
                
            else
                return _realType;
        }

        #endregion
        #endregion

        
        
        
        /// <summary>
        /// Reports Integer or Real by the same IsInteger rule that GetValueType uses.
        /// </summary>
        internal override string GetRuntimeTypeStructure()
        {
            return IsInteger ? DataType.Integer.ToString() : DataType.Real.ToString();
        }

        public bool IsInteger
        #region Implementation
        {
            // A null Decimals counts as real, so only an explicit 0 makes the type an integer.
            get { return Decimals == null ? false : Decimals.Value == 0; }
        }

        #endregion

        public override string ToString()
        #region Implementation

        {
            // Uses only the first range's text even when there are several; with no ranges it
            // falls back to the base text.
            return Ranges.Count > 0 ? Ranges[0].ToString() : base.ToString();
        }

        #endregion


        /// <summary>
        /// Null when the chosen value type does not implement the ValueTypes INumberType interface.
        /// </summary>
        internal PritaNor.Blaise.Meta.ValueTypes.INumberType AsNumberType
        #region Implementation

        {
            get { return GetValueType() as PritaNor.Blaise.Meta.ValueTypes.INumberType; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The ranges get their owner here, before any reading, validation or context setting
        /// reaches them.
        /// </summary>
        public NumberType()
        #region Implementation

        {
            _realType = new RealType();
            _ranges = new NumberRangeCollection();
            _ranges.SetOwner(this);
        }

        #endregion

        #endregion

        #region IMetaObject

        /// <summary>
        /// The range collection is the only child, and a new wrapper is made on each access.
        /// </summary>
        public override IChildren Children
        #region Implementation

        {
            get
            {
                return new SingleChild(_ranges);
            }
        }

        #endregion


        public override IMetaObject FirstChild
        #region Implementation

        {
            get
            {
                return _ranges;
            }
        }

        #endregion

        #endregion

        #region IMutableNumberType

        public int? Decimals
        #region Implementation

        {
            get
            {
                return ((IRealType)_realType).Decimals;
            }
            set
            {
                // A negative count is ignored without error, and null clears the setting.
                if (value == null || value.Value >= 0)
                {
                    ((IRealType)_realType).Decimals = value;  
                }
                
            }
        }

        #endregion


        public int? MaxLength
        #region Implementation

        {
            get
            {
                return ((PritaNor.Blaise.Meta.ValueTypes.INumberType)_realType).MaxLength; 
            }
            set
            {
                // Same rule as Decimals: a negative length is ignored without error, and null
                // clears it.
                if (value == null || value.Value >= 0)
                    ((PritaNor.Blaise.Meta.ValueTypes.INumberType)_realType).MaxLength = value;
            }
        }

        #endregion

        #endregion

        #region IBlaiseType

        public override TypeStructure TypeStructure
        #region Implementation

        {
            get
            {
                return TypeStructure.Number;
            }
        }

        #endregion

        #endregion

        #region Validation

        #region IMetaObject

        /// <summary>
        /// Range problems are collected through the child named Ranges, while the length and
        /// decimal checks below add errors to this type. Example: an integer with MaxLength 19
        /// reports too many digits, and a real with MaxLength 2 reports a minimum length of 3.
        /// </summary>
        internal override void Validate(bool skipTexts)
        #region Implementation

        {
            base.Validate(skipTexts);
            ValidateChild(Ranges, "Ranges", 0);
            if (MaxLength != null)
            {
                if (MaxLength.Value > MaximumAllowedLength)
                {
                    ValidationError error = new ValidationError("Too many digits.", "msgTooManyDigits");
                    ValidationErrors.Add(error);
                }
                else if (MaxLength.Value < MinimumAllowedLength)
                    {
                        ValidationError error = new ValidationError(
                            String.Format("Minimum length is {0}.", MinimumAllowedLength),
                            "msgTooFewDigits",
                            MinimumAllowedLength);
                        ValidationErrors.Add(error);

                    }
                    
                
            }

            if (Decimals != null)
            {
                // Decimals is checked only when positive. It must not exceed 16 and must leave two
                // places of MaxLength free, so with MaxLength 6, 4 decimals pass and 5 is an
                // error.
                if (Decimals.Value > 0)
                {
                    if (Decimals.Value > 16 || 
                        (MaxLength != null && Decimals.Value > MaxLength.Value - 2))
                    {
                        ValidationError error = new ValidationError("Too many decimals", "msgTooManyDecimals");
                        ValidationErrors.Add(error);
                    }
                }
            }

        }

        #endregion

        #endregion

        #endregion

        #region INumberType

        public INumberRangeCollection Ranges
        #region Implementation

        {
            get
            {
                return _ranges;
            }
        }

        #endregion


        public override bool IsIndexType
        #region Implementation

        {
            get
            {
                // Only integers can be index types, and only when a MaxLength is set or the ranges
                // report index ranges.
                if (IsInteger)
                    return MaxLength != null || _ranges.IsIndexRanges;
                else
                    return false;
            }
        }

        #endregion


        public IRangeLimit MinValue
        #region Implementation

        {
            get
            {
                // Wraps the runtime type's limit in a new model RangeLimit on every call; the cast
                // gives null if the runtime limit is another kind.
                return new RangeLimit(AsNumberType.MinValue as PritaNor.Blaise.Meta.ValueTypes.RangeLimit);
            }
        }

        #endregion


        public IRangeLimit MaxValue
        #region Implementation

        {
            get
            {
                return new RangeLimit(AsNumberType.MaxValue as PritaNor.Blaise.Meta.ValueTypes.RangeLimit);
            }
        }

        #endregion


        /// <summary>
        /// The getter rounds the lower limit up, so a minimum of 1.2 gives 2. Both accessors throw
        /// NotSupportedException when the type is not an index type.
        /// </summary>
        public int MinIndex
        #region Implementation

        {
            get
            {
                if (IsIndexType)
                    return (int)Math.Ceiling(MinValue.Value);
                else
                    throw new NotSupportedException();

            }
            set
            {

                // Writing needs at least one range and changes only the first range's lower limit.
                if (IsIndexType && _ranges.Count > 0)
                    _ranges[0].MinValue.Value = (decimal)value;
                else
                    throw new NotSupportedException();
            }
        }

        #endregion


        public int? MaxIndex
        #region Implementation

        {
            get
            {
                if (IsIndexType)
                {
                    // A limit whose HasValue is false is returned as null.
                    IOptionalInteger optMax = MaxValue as IOptionalInteger;
                    return optMax.HasValue ? optMax.Value : (int?)null; 
                }
                else
                    throw new NotSupportedException();
            }
        }

        #endregion

        #endregion

        #region IModelMember

        public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
        #region Implementation

        {
            // The ranges receive the same context as this type, after the base has taken it.
            base.SetDataModelContext(value, isMemberOfEntity);
            _ranges.SetDataModelContext(value, isMemberOfEntity);
        }

        #endregion


        public override void SetDefinitionsContext(IDefinitionsContext value)
        #region Implementation

        {
            base.SetDefinitionsContext(value);
            _ranges.SetDefinitionsContext(value);
        }

        #endregion

        #endregion


        /// <summary>
        /// Text validation is left entirely to the chosen value type, so integer or real parsing
        /// rules apply according to IsInteger.
        /// </summary>
        public virtual bool IsValid(string value)
        #region Implementation

        {
            return (GetValueType() as IConvertibleValueType).IsValid(value);
        }

        #endregion


        public bool IsValid(decimal value)
        #region Implementation

        {
            // The real type holds the ranges; for an integer field a value with decimals is not valid.
            if (IsInteger && value != decimal.Truncate(value))
                return false;
            // Example: with Decimals 0, the value 2.5 is rejected above, while 2.0 goes on to this
            // range check.
            return _realType.IsValid(value);
        }

        #endregion

    }
}
