using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using System.Xml.Schema;

namespace PritaNor.Blaise.Runtime.Routing
{
    #region Implementations

    internal class BaseComputedFill : IComputedEnumerationFill, IIdentifiableObject
    {
        private string _variableName;
        private FillType _fillType;
        private IDataValue _value;

        private string _typeName;
        private string _fileName;
        private BaseComputedFillCollection _textFills;

        /// <summary>
        /// An empty BaseComputedFill: use this to be read as (part of) a BaseComputedFillCollection.
        /// </summary>
        internal BaseComputedFill()
        {
        }

        /// <summary>
        /// A default implementation to be made of a (route specific) ComputedFillCollection.
        /// </summary>
        /// <param name="fill">Readonly source.</param>
        internal BaseComputedFill(IComputedFill fill)
        {
            _variableName = fill.VariableName;
            _fillType = fill.FillType;
            // A new value of the same data type is created and assigned, so the fill does not
            // depend on the source value object.
            _value = ValueFactory.CreateValue(fill.Value.DataType);
            _value.Assign(fill.Value);
            // Only enumeration fills carry a type name, a file name and nested text fills; for any
            // other fill type these stay null.
            if (FillType == FillType.Enumeration)
            {
                IComputedEnumerationFill enumFill = fill as IComputedEnumerationFill;
                _typeName = enumFill.TypeName;
                _fileName = enumFill.FileName;
                _textFills = new BaseComputedFillCollection(enumFill.TextFills);
            }
        }

        #region IComputedFill members
        public string VariableName
        {
            get { return _variableName; }
        }

        public FillType FillType
        {
            get { return _fillType; }
        }
        public IDataValue Value
        {
            get { return _value; }
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        public IComputedFillCollection TextFills
        {
            get { return _textFills; }
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// GetSchema
        /// </summary>
        /// <returns>The XSD schema</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the object from an XmlReader
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // The attributes must be read before ReadStartElement, which moves the reader past the
            // start tag and its attributes.
            ReadXmlAttributes(reader);
            reader.ReadStartElement(xmlElementName);
            ReadXmlElements(reader);
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the object to an XmlWriter
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        #endregion

        #region xml streaming

        /*
         <xs:complexType name="ComputedFill">
            <xs:sequence minOccurs="0">
                <xs:element ref="DataValue" />
                <xs:element name="ComputedTextFillCollection" type="ComputedFillCollection" minOccurs="0"/>
            </xs:sequence>
            <xs:attribute name="FillType" type="FillType" default="Expression" />
            <xs:attribute name="VariableName" type="xs:string" />
            <xs:attribute name="DefinedFieldName" type="UpperCaseName" />
            <xs:attribute name="FileName" type="UpperCaseName" use="optional" />
        </xs:complexType>
        */

        #region Constants


        /// <summary>
        /// Fill type attribute
        /// </summary>
        private const string xmlFillType = "FillType";

        /// <summary>
        /// Defined field name attribute
        /// </summary>
        private const string xmlDefinedFieldName = "DefinedFieldName";
        /// <summary>
        /// Xml element name
        /// </summary>
        private const string xmlElementName = "BaseComputedFill";
        /// <summary>
        /// Variable name attribute
        /// </summary>
        private const string xmlVariableName = "VariableName";
        /// <summary>
        /// File name attribute
        /// </summary>
        private const string xmlFileName = "FileName";

        #endregion

        /// <summary>
        /// Reads the attributes of the computed fill
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            // A missing FillType attribute makes Enum.Parse throw, even though the schema gives a
            // default.
            _fillType = (FillType)Enum.Parse(typeof(FillType), reader.GetAttribute(xmlFillType));
            _variableName = reader.GetAttribute(xmlVariableName);
            if (FillType == FillType.Enumeration)
            {
                // Stored under the DefinedFieldName attribute but exposed as TypeName.
                _typeName = reader.GetAttribute(xmlDefinedFieldName);
                _fileName = reader.GetAttribute(xmlFileName);
            }
        }

        /// <summary>
        /// Writes the attributes
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlFillType, Enum.GetName(typeof(FillType), FillType));
            writer.WriteAttributeString(xmlVariableName, VariableName);
            if (FillType == FillType.Enumeration)
            {
                writer.WriteAttributeString(xmlDefinedFieldName, TypeName);
                // The file name is optional and is written only when it is not empty. On reading,
                // a missing attribute leaves _fileName null.
                if (!string.IsNullOrEmpty(FileName))
                {
                    writer.WriteAttributeString(xmlFileName, FileName);
                }
            }
        }

        /// <summary>
        /// Reads the elements
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        internal virtual void ReadXmlElements(XmlReader reader)
        {
            // The value must come first, followed by the optional text fill collection, matching
            // the write order.
            _value = DataConvert.ReadDataValue(reader);
            if (FillType == FillType.Enumeration)
            {
                if (_textFills == null)
                {
                    // The text fill collection is created only when needed; ReadXml clears it
                    // first, so a collection that already exists is refilled.
                    _textFills = new BaseComputedFillCollection();
                }
                _textFills.ReadXml(reader);
            }
        }

        /// <summary>
        /// Writes the elements
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        internal virtual void WriteXmlElements(XmlWriter writer)
        {
            DataConvert.WriteXml(writer, _value, true);
            if (FillType == FillType.Enumeration)
            {
                // _textFills is only set for enumeration fills, by the copy constructor or by
                // ReadXmlElements.
                _textFills.WriteXml(writer);
            }
        }

        /// <summary>
        /// Gets the key to use in an indexed collection
        /// </summary>
        public string Key
        {
            get { return VariableName; }
        }

        /// <summary>
        /// Setting the key is not supported: the key is the variable name
        /// </summary>
        /// <param name="value">The key</param>
        public void SetKey(string value)
        {
            // The key is always the variable name and cannot be changed, because changing it would
            // break lookups in the indexed collection.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indicates whether the next element is a start element
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        /// <returns>Whether the next element is a start element</returns>
        internal static bool BaseComputedFillAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }

        #endregion

        #region IComputedEnumerationFill Members

        public string FileName
        {
            get { return _fileName; }
        }

        #endregion
    }

    internal class BaseComputedFillCollection : IdentifiableInterfaceCollection<BaseComputedFill, IComputedFill>, IComputedFillCollection
    {
        /// <summary>
        /// Xml element name
        /// </summary>
        private const string xmlElementName = "BaseComputedFillCollection";

        internal BaseComputedFillCollection()
            : this(null)
        {
        }

        /// <summary>
        /// A null source gives an empty collection. Otherwise every fill is copied deeply through
        /// the BaseComputedFill copy constructor.
        /// </summary>
        internal BaseComputedFillCollection(IComputedFillCollection fills)
            : base(new List<BaseComputedFill>())
        {
            if (fills != null)
            {
                foreach (IComputedFill fill in fills)
                {
                    Add(new BaseComputedFill(fill));
                }
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// GetSchema
        /// </summary>
        /// <returns>The XSD schema</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the object from an XmlReader
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // The collection is cleared even when there is no element, because a missing element
            // stands for an empty collection (WriteXml writes nothing for Count 0).
            Clear();
            if (reader.IsStartElement(xmlElementName))
            {
                // Must be captured before ReadStartElement; an empty element has no end tag, and
                // calling ReadEndElement on it would throw.
                bool isEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();
                while (BaseComputedFill.BaseComputedFillAhead(reader))
                {
                    BaseComputedFill fill = new BaseComputedFill();
                    fill.ReadXml(reader);
                    Add(fill);
                }
                if (!isEmpty)
                {
                    reader.ReadEndElement();
                }
            }
        }

        /// <summary>
        /// Writes the object to an XmlWriter
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // An empty collection writes no element; ReadXml then reads nothing and the collection
            // stays cleared.
            if (Count > 0)
            {
                writer.WriteStartElement(xmlElementName);
                foreach (BaseComputedFill fill in Items)
                {
                    fill.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        #endregion

    }
    #endregion
}
