/*
 * Models a string field type whose optional maximum length is kept next to a runtime string value
 * type held in _valueType. The constructor creates that value type and takes the starting length
 * from it. XML serialization writes the length, and the implicit-length flag with it, as
 * attributes. Reading the attributes back replaces or clears the length. The StrictDataStorage
 * checksum also includes the length, so two string types with different lengths give different
 * checksums.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Model type for a string field with an optional maximum length.
    /// </summary>
    public class StringType: ValueType<string>, IValueType, IStringType
    {

        #region Xml Serialization

        /// <summary>
        /// Starts as false and is not reset by ReadXmlAttributes when the attribute is absent, so a
        /// reused instance keeps a flag it read earlier.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification="Yes, this is about Xml (de)serialization.")]
        bool _isImplicitStandardLength;

        private const string XmlMaxLengthName = "MaxLength";
        private const string XmlIsImplicitStandardLengthName = "IsImplicitStandardLength";

        /// <summary>
        /// Null means no maximum. ReadXmlAttributes assigns this field directly, so the MaxLength
        /// setter's lower bound does not apply to values read from XML.
        /// </summary>
        private int? _maxLength;

        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        #region Implementation

        {
            base.WriteXmlAttributes(writer, settings);
            // With no length, neither attribute is written, and a later read sets the length to
            // null instead of the constructor's default.
            if (MaxLength != null)
            {
                writer.WriteAttributeString(
                    XmlMaxLengthName,
                    XmlConvert.ToString(MaxLength.Value));
                // The implicit-length flag is written only together with MaxLength and only when
                // true; reading it back defaults to false.
                if (IsImplicitStandardLength)
                {
                    writer.WriteAttributeString(
                        XmlIsImplicitStandardLengthName,
                        XmlConvert.ToString(IsImplicitStandardLength));
                }
            }
        }

        #endregion


        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        #region Implementation

        {
            base.WriteXmlElements(writer, settings);
        }

        #endregion


        protected internal override void ReadXmlAttributes(XmlReader reader)
        #region Implementation

        {
            base.ReadXmlAttributes(reader);
            string s;
            #region Length

            // A missing attribute clears the length to null, overriding the default that the
            // constructor set.
            if (XmlMetaConvert.GetAttributeEx(reader, XmlMaxLengthName, out s))
            {
                // XmlConvert parses invariant integer text, so "20" gives 20. Text that is not an
                // integer throws instead of leaving the old value.
                _maxLength = XmlConvert.ToInt32(s);
                
                #region IsImplicitStandardLength

                string t;
                // The flag is only read when MaxLength is present, matching how it is written.
                if (XmlMetaConvert.GetAttributeEx(reader, XmlIsImplicitStandardLengthName, out t))
                    IsImplicitStandardLength = XmlConvert.ToBoolean(t);
                #endregion
            }
            else
                _maxLength = null;
            #endregion
        }

        #endregion


        protected internal override bool ReadXmlElements(XmlReader reader)
        #region Implementation

        {
            return base.ReadXmlElements(reader);
        }

        #endregion

        #endregion

        public StringType()
            #region Implementation

        {
            // This must come first, because AsValueType on the next line casts _valueType and
            // would yield null before it is set.
            _valueType = new PritaNor.Blaise.Meta.ValueTypes.StringType();
            // The starting length comes from the runtime string type's default.
            _maxLength = AsValueType.MaxLength.ToInt();
        }

        #endregion

        #region IBlaiseType

        public override TypeStructure TypeStructure
        #region Implementation

        {
            get
            {
                return TypeStructure.String;
            }
        }

        #endregion

        #endregion

        public PritaNor.Blaise.Meta.ValueTypes.StringType AsValueType
        #region Implementation

        {
            // The as cast gives null if _valueType holds any other value type.
            get { return _valueType as PritaNor.Blaise.Meta.ValueTypes.StringType; }
        }

        #endregion


        public override ValueType GetValueType()
        #region Implementation

        {
            return AsValueType;
        }

        #endregion


        #region IMetaObject

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        #region Implementation

        {
            base.UpdateChecksum(checksum, kind);
            // Other checksum kinds see only the base data. For StrictDataStorage, a length of 20
            // feeds 20 into the checksum, and a null length adds nothing.
            if (kind == ChecksumKind.StrictDataStorage)
            {
                if (MaxLength != null)
                    checksum.Next((uint)MaxLength.Value);
            }
        }

        #endregion

        #endregion

        #region IStringType

        public int? MaxLength
        #region Implementation

        {
            get
            {
                return _maxLength;
            }
            // Null is accepted and clears the maximum. A value of 0 or -5 leaves the previous
            // length, for example 20, unchanged.
            set
            {
                // Lengths below 1 are ignored without an error.
                if (value == null || value.Value >= 1)
                    _maxLength = value;
            }
        }

        #endregion


        public override bool IsValid(string value)
        #region Implementation

        {
            // Every string is accepted here; length is not checked.
            return true;
        }

        #endregion


        public bool IsImplicitStandardLength
        #region Implementation

        {
            get { return _isImplicitStandardLength; }
            set { _isImplicitStandardLength = value; }
        }

        #endregion
        #endregion

    }
}
