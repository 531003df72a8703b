/*
 * Models a set type in the metadata, backed by a runtime ValueTypes SetType that handles text
 * conversion and value checks. The cardinality is held in a field here and copied into the runtime
 * type whenever it changes. The runtime member type is filled in only when the unfolded member
 * type is an enumeration. When no cardinality is set, validation, index checks and the strict
 * checksum all use the enumeration's category count as the limit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using VT = PritaNor.Blaise.Meta.ValueTypes;


namespace PritaNor.Blaise.Meta.Model
{
    public class SetType : ComposedType, ISetType, IValueType, VT.IConvertibleValueType<Int32[]>, VT.IValueType<Int32[]>
    {
        /// <summary>
        /// Null means no explicit cardinality; any value set through the property is at least 1.
        /// </summary>
        private int? _cardinality;
        private VT.SetType _valueType;

        #region Xml Serialization

        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification="Yes, this is about Xml (de)serialization.")]
        private const string XmlCardinalityName = "Cardinality";
        #endregion

        public override TypeStructure TypeStructure
        #region Implementation

        {
            get
            {
                return TypeStructure.Set;
            }
        }

        #endregion


        #region Constructors

        public SetType()
        #region Implementation

        {
            _valueType = new VT.SetType();
            // The cardinality starts from the runtime type's default; after that it is kept here
            // and copied to the runtime type when set.
            _cardinality = ((VT.ISetType)_valueType).Cardinality;
        }

        #endregion

        #endregion


        #region IComposedType implementation

        // Override such that sets of enumerations use the appropriate enumeration runtime type
        protected override BlaiseType memberType
        #region Implementation
        {
            get
            {
                return base.memberType;
            }
            set
            {
                base.memberType = value;
                // Unfold resolves the member to the type it stands for. Only an enumeration gives
                // the runtime set a member type; any other member clears it.
                EnumerationType et = TypeUtils.Unfold(memberType) as EnumerationType;
                if (et != null)
                {
                    _valueType.MemberType = et.AsValueType;
                }
                else
                {
                    _valueType.MemberType = null;
                }

            }
        }

        #endregion


        public VT.SetType AsValueType
        #region Implementation

        {
            get
            {
                // Assigning memberType to itself re-runs the setter above, so the runtime member
                // type is filled in lazily. For a non-enumeration member it stays null, and the
                // setter runs again on each access.
                if (_valueType.MemberType == null && memberType != null)
                    memberType = memberType;

                return _valueType;
            }
        }

        #endregion


        public VT.ValueType GetValueType()    
        #region Implementation

        {     
            return AsValueType;
        }

        #endregion

        #endregion

        #region ISetType

        public int? Cardinality
        #region Implementation

        {
            get
            {
                return _cardinality;
            }
            set
            {
                // Zero or negative values are ignored without error, and the runtime copy is
                // updated only when the value is accepted.
                if (value==null || value.Value>=1)
                {
                    _cardinality = value;
                    ((VT.ISetType)_valueType).Cardinality = value;
                }
            }
        }

        #endregion


        public override string ToString()
        #region Implementation

        {
            // Produces text such as SET[3] OF T, or SET OF T when there is no cardinality; with no
            // member type the base text is used.
            if (MemberType!=null)
            {
                string txt = "SET";
                if (Cardinality!=null)
                    txt = txt + ("["+Cardinality.Value.ToString()+"]");

                return txt + " OF " + MemberType.ToString();
            }
                
            else
                return base.ToString();
        }

        #endregion


        public EnumerationType EnumerationMemberType
        #region Implementation

        {
            get
            {
                return TypeUtils.Unfold(memberType) as EnumerationType;
            }
        }

        #endregion


        public override IComposedType GetComposedType()
        #region Implementation

        {
            return this;
        }

        #endregion
        
        #endregion

        internal override void Validate(bool skipTexts)
        #region Implementation

        {
            base.Validate(skipTexts);
            // An enumeration member only needs the cardinality to fit its categories. Otherwise
            // the member must be a language type or a number type, or a string type when
            // InsideManipula is true.
            if (EnumerationMemberType != null)
            {
                if (!this.IsWellDefinedIndexType(EnumerationMemberType.Categories.Count))
                    ValidationErrors.Add(new ValidationError("Set cardinality exceeds number of categories.", "msgSetCardinalityOverflow"));
            }
            else if (!BlaiseType.IsLanguageType(MemberType) &&
                !(TypeUtils.Unfold(MemberType) is INumberType))
            {
                if (!(TypeUtils.Unfold(MemberType) is IStringType) || !InsideManipula)
                    ValidationErrors.Add(new ValidationError("Invalid member type.", "msgInvalidMemberType"));
            }
        }

        #endregion

        private bool IsWellDefinedIndexType(int categoryCount)
        #region Implementation

        {
            // No cardinality always passes; a cardinality of 4 with 3 categories fails.
            if (Cardinality != null)
                return Cardinality.Value <= categoryCount;
            else
                return true;
        }
        #endregion

        #region Checking for valid indices

        /// <summary>
        /// Indices start at 1. The upper bound is the cardinality if set, otherwise the
        /// enumeration's category count, otherwise none. Example: cardinality 3 allows 1 to 3, and
        /// no cardinality with 5 categories allows 1 to 5.
        /// </summary>
        public bool IsValidIndex(int value)
        #region Implementation

        {
            if (value < 1)
                return false;
            
            if (Cardinality != null)
                return value <= Cardinality.Value;
            else 
                return EnumerationMemberType == null ? true : value <= EnumerationMemberType.Categories.Count;
        }

        #endregion
        #endregion

        #region Checking for valid text conversions
        #region IConvertibleValueType<int[]> Members
        public bool IsValid(string value)
        #region Implementation

        {
            // The runtime type converts the text first, and IsValid(int[]) then checks the
            // resulting array.
            return IsValid(TextToValue(value));
        }

        #endregion


        public int[] TextToValue(string value)
        #region Implementation

        {
            return ((VT.ConvertibleValueType<int[]>)_valueType).TextToValue(value);
        }

        #endregion


        public string ValueToText(int[] value)
        #region Implementation

        {
            return ((VT.ConvertibleValueType<int[]>)_valueType).ValueToText(value);
        }

        #endregion


        #endregion

        #region IValueType<int[]> Members

        public bool IsValid(int[] value)
        {
            return _valueType.IsValid(value);
        }

        #endregion

        #endregion

        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        #region Implementation
        {
            base.WriteXmlAttributes(writer, settings);
            if (Cardinality != null)
            {
                writer.WriteAttributeString(XmlCardinalityName, XmlConvert.ToString(Cardinality.Value));
            }
        }

        #endregion




        protected internal override void ReadXmlAttributes(XmlReader reader)
        #region Implementation

        {
            base.ReadXmlAttributes(reader);
            string s;
            // The field is assigned directly, so the setter's minimum of 1 does not apply to
            // values read from XML. The runtime copy is updated afterwards.
            if (XmlMetaConvert.GetAttributeEx(reader, XmlCardinalityName, out s))
                _cardinality = XmlConvert.ToInt32(s);
            else
                _cardinality = null;
            ((VT.ISetType)_valueType).Cardinality = _cardinality;
        }

        #endregion

        /// <summary>
        /// Cardinality used for checksums: the explicit value, otherwise the enumeration's category
        /// count, otherwise 0. An explicit cardinality equal to the category count therefore gives
        /// the same value as none.
        /// </summary>
        private int DerivedCardinality
        #region Implementation

        {
            get
            {
                if (Cardinality != null)
                {  return Cardinality.Value; }
                var et = this.EnumerationMemberType;
                return et != null ? et.Categories.Count : 0;
            }
        }
        #endregion

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        #region Implementation

        {
            base.UpdateChecksum(checksum, kind);
            if (kind == ChecksumKind.StrictDataStorage)
            {
                // With no enumeration member and no cardinality this adds 0; an enumeration
                // member's own checksum follows.
                checksum.Next((uint)DerivedCardinality);
                var et = this.EnumerationMemberType;
                // We don't call UpdateChecksum if et==null.
                // This is because et can be null for any number of reasons which we don't want to 
                // enumerate here.
                if (et != null)
                    et.UpdateChecksum(checksum, kind);
            }
        }

        #endregion
    }
}
