/*
 * Models one string range entry that stores a single StringType value and matches input text
 * against it. The value is written and read as a nested Value element, and ToString produces it
 * through AddString. Validate requires the value to be non-blank.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
    class StringRange: MetaObject, IStringRange
    {
        StringType _value;

        #region Xml Serialization


        internal const string XmlElementName = "StringRange";
        internal const string XmlValueName = "Value";
        

        #endregion

        #region Implementation

        public override string ToString()
        #region Implementation

        {
            StringBuilder builder = new StringBuilder();
            AddString(builder);
            return builder.ToString();
        }

        #endregion

        /// <summary>
        /// Appends the value to a builder supplied by the caller, so several ranges can share one;
        /// ToString uses it with a fresh builder.
        /// </summary>
        internal void AddString(StringBuilder builder)
        #region Implementation

        {
            builder.Append( _value.ToString() );
        }

        #endregion
        #endregion
        
        #region IXmlSerializable

        protected internal override string XmlStartElementName
        #region Implementation

        {
            get
            {
                return XmlElementName;
            }
        }

        #endregion


        protected internal static bool ReadStartElement(XmlReader reader)
        #region Implementation

        {
            // Checks whether the reader is positioned at a StringRange start element, without
            // consuming that element.
            return reader.IsStartElement(XmlElementName);
        }

        #endregion


        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        #region Implementation

        {
            writer.WriteStartElement(XmlValueName);
            _value.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion


        protected internal override bool ReadXmlElements(XmlReader reader)
        #region Implementation

        {
            // The Value element is optional. If it is absent the stored value stays unchanged, and
            // the method still returns true.
            if (reader.IsStartElement(XmlValueName))
            {
                reader.ReadStartElement();   
                _value.ReadXml(reader);
                reader.ReadEndElement();
            }
            return true;
        }

        #endregion


        #endregion



        #region Constructors

        public StringRange()
            #region Implementation
        {
            _value = new StringType();
        }

        #endregion

        #endregion

        #region Validation

        #region IModelMember

        public bool IsValid(string item)
        #region Implementation

        {
            // Both sides are trimmed and case is ignored, so " abc " matches a stored ABC.
            return String.Compare(item.Trim(), _value.ToString().Trim(), true) == 0;
        }

        #endregion
        #endregion

        #endregion
        #region IMetaObject

        public override void Validate()
        #region Implementation

        {
            base.Validate();
            // A value that is empty or only whitespace is reported as an invalid range.
            if (_value.ToString().Trim() == "")
            {
                ValidationError error = new ValidationError("Invalid range", "msgInvalidRange");
                ValidationErrors.Add(error);
            }
        }

        #endregion


        internal void UpdateChecksum(Checksum checksum)
        #region Implementation

        {
        }

        #endregion

        #endregion


        public PritaNor.Blaise.Meta.ValueTypes.IStringType Value
        #region Implementation

        {
            get
            {
                return new PritaNor.Blaise.Meta.ValueTypes.StringType();
            }
        }

        #endregion

    }
}
