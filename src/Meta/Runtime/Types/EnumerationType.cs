/*
 * Models an integer-valued enumeration type with categories, a default text type, per-mode text
 * types and a key length. Init fills the categories from a model enumeration, which yields the
 * highest value and the default text type, and in multi-mode also gathers a text type per mode.
 * Only modes whose text type ranks above the default are kept, and GetTextType falls back to the
 * default for every other mode. The key length is the digit count of the highest value and sets
 * the padding in ToKeyValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class EnumerationType : ValueType<Int32>, IMultiModeEnumerationType
    {
        #region private fields

        private CategoryCollection _categories;
        private EnumTextType _textType;
        /// <summary>
        /// Maps a mode name to a text type. It holds only modes whose text type ranks above
        /// _textType, and is filled by Init or read from XML.
        /// </summary>
        private ModeEnumTextTypeDictionary _modeTextTypes;
        private Int32 _keyLength;
        private const String xmlTextType = "TextType";
        private const String xmlKeyLength = "KeyLength";

        #endregion

        #region Constructor

        internal EnumerationType() : base()
        {
            this._categories = new CategoryCollection();
            this._textType = EnumTextType.None;
            this._modeTextTypes = new ModeEnumTextTypeDictionary();
        }

        #endregion

        #region Implementation of TypeBase

        /// <summary>
        /// Gets the TypeStructureEnum of this type.
        /// </summary>
        public override TypeStructure TypeStructure
        {
            get
            {
                return TypeStructure.Enumeration;
            }
        }

        #endregion

        #region Properties
        public ICategoryCollection Categories
        {
            get
            {
                return this._categories;
            }
        }

        #endregion Properties

        #region Methods for implementiation of EnumerationType

        internal void Init(PritaNor.Blaise.Meta.Model.IEnumerationType enumtype, bool isMultiMode)
        {
            Int32 maxValue;
            // A case-insensitive map is made only in multi-mode. Otherwise the categories get null
            // for the map, and _modeTextTypes stays empty.
            Dictionary<String, EnumTextType> map = isMultiMode
                ? new Dictionary<string, EnumTextType>(StringComparer.OrdinalIgnoreCase)
                : null;
            // The category collection returns the default text type and reports the highest
            // category value through maxValue.
            this._textType = this._categories.Init(enumtype.Categories, out maxValue, map, this.MetaEntity);
            if (map != null)
            {
                foreach (var entry in map)
                {
                    // Entries that do not rank above the default are skipped, since GetTextType
                    // already returns the default for them. For example, with default None, a mode
                    // whose text type has a higher value is stored, and a mode using None is not.
                    if (IsGreater(entry.Value, this._textType))
                    {
                        this._modeTextTypes[entry.Key] = entry.Value;
                    }
                }
            }
            // The key length is the number of characters in the highest value's invariant text,
            // e.g. maxValue 125 gives 3.
            this._keyLength = maxValue.ToString(CultureInfo.InvariantCulture).Length;
        }

        /// <summary>
        /// Compares the underlying integer values, so ranking follows the numbers assigned in
        /// EnumTextType.
        /// </summary>
        internal static bool IsGreater(EnumTextType first, EnumTextType second)
        {
            return (Int32)first > (Int32)second;
        }

        #endregion

        #region Model serialization/deserialzation methods

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            // Enum.Parse throws on a missing or unknown name. The value written by Enum.GetName in
            // WriteXmlAttributes always parses back.
            this._textType = (EnumTextType)Enum.Parse(typeof(EnumTextType), reader.GetAttribute(xmlTextType));
            this._keyLength = XmlConvert.ToInt32(reader.GetAttribute(xmlKeyLength));
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlTextType, Enum.GetName(typeof(EnumTextType), this.TextType));
            writer.WriteAttributeString(xmlKeyLength, KeyLength.ToString(CultureInfo.InvariantCulture));
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            this._categories.WriteXml(writer);
            this._modeTextTypes.WriteXml(writer);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Categories come before the mode map, in the same order WriteXmlElements writes them.
            this._categories.ReadXml(reader);
            this._modeTextTypes.ReadXml(reader);
        }

        #endregion

        #region Implementation of TypeValueBase<Int32>

        public override bool IsValid(int value)
        {
            // A value is valid only when a category holds it. A negative index is treated as not
            // found.
            return this._categories.IndexOf(value) >= 0;
        }

        #endregion

        #region Implementation of ITypeValue<Int32>

        public override DataType DataType
        {
            get
            {
                return DataType.Enumeration;
            }
        }

        #endregion

        #region Implementation of IEnumerationType

        public EnumTextType TextType
        {
            get
            {
                return this._textType;
            }
        }

        public EnumTextType GetTextType(string mode)
        {
            // A null or empty mode, or a mode with no entry in the map, gets the default TextType.
            return !string.IsNullOrEmpty(mode) && this._modeTextTypes.ContainsKey(mode)
                ? this._modeTextTypes[mode]
                : this.TextType;
        }
        #endregion

        #region Implementation of IMetaEntityItem

        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                base.MetaEntity = value;
            }
        }


        #endregion

        #region Internal methods

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
            // Categories are added after the base type's part. The text types and key length are
            // not hashed here.
            this._categories.UpdateChecksum(checksum, kind);
        }

        #endregion

        #region IApiMetaEntity Members

         public int KeyLength
        {
            get
            {
                return this._keyLength;
            }
        }
        
        public override String ToKeyValue(Int32 value)
        {
            // Pads the invariant digits on the left up to KeyLength, e.g. 7 with KeyLength 3 gives
            // "  7".
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(this.KeyLength);
        }
        #endregion

        /// <summary>
        /// Searches only the per-mode map, not the default TextType. A text type used only as the
        /// default therefore gives false.
        /// </summary>
        public bool ContainsTextType(EnumTextType textType)
        {
            return this._modeTextTypes.ContainsValue(textType);
        }
    }
}
