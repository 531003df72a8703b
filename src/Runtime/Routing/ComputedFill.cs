/*
 * Base of a fill: a value computed from an expression, identified by its variable name, and kept
 * so that it can be inserted into texts. The constructor works out the value's data type from the
 * expression's type and creates an empty value of that type. Assign later copies answers into that
 * value. Subclasses supply FillType and extend the XML hooks. ReadXml and WriteXml wrap the
 * attributes and elements in a "ComputedFill" element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;


using PritaNor.Blaise.Runtime.Data;

using Blaise = PritaNor.Blaise;
using Shared = PritaNor.Blaise.Shared;
using Routing = PritaNor.Blaise.Runtime.Routing;
using Data = PritaNor.Blaise.Data;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Types = PritaNor.Blaise.Meta.Runtime.Types;
using ValueTypes = PritaNor.Blaise.Meta.ValueTypes;
using DataStructure = PritaNor.Blaise.Data.DataStructure;
using DataValues = PritaNor.Blaise.Data.DataValues;
using Texts = PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal abstract class ComputedFill :
        Shared.Collections.IIdentifiableObject,
        IXmlSerializable,
        IComputedFill
    {
        private string _variableName;
        private IExpression _definition;
        private DataValues.IDataValue _value;

        private const string xmlElementName = "ComputedFill";
        private const string xmlVariableName = "VariableName";

        /// <summary>
        /// Throws when the type is not a value type. A classification maps to String because Assign
        /// stores the item's full name as text.
        /// </summary>
        internal static ValueTypes.DataType GetDataType(Types.IBaseType basetype)
        {
            Types.IValueType valuetype = basetype as Types.IValueType;
            if (valuetype == null) throw new ArgumentNullException("valuetype");
            if (valuetype.DataType == ValueTypes.DataType.Classification) return ValueTypes.DataType.String;
            return valuetype.DataType;
        }

        /// <summary>
        /// A null definition throws. The value's type comes from the definition's type in its own
        /// meta entity.
        /// </summary>
        internal ComputedFill(IExpression definition, string variableName)
        {
            if (definition == null) throw new ArgumentNullException("definition");
            _definition = definition;
            _value = PritaNor.Blaise.Data.DataValues.ValueFactory.CreateValue(
                ComputedFill.GetDataType(definition.MetaEntity.GetType(definition.TypeName)));

            // With no variable name, the expression's text becomes the name and therefore also the
            // key.
            if (string.IsNullOrEmpty(variableName))
            {
                _variableName = definition.ToString();
            }
            else
            {
                _variableName = variableName;
            }
        }

        public IExpression Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// The value must not be null, because its DataType is read first. A classification
        /// response stores the code and then replaces it with the item's full name when the data
        /// field's type is a classification with that item. A special answer is copied, and an
        /// empty answer clears the value. Any other answer status leaves the value as it was.
        /// Values that are not classifications are copied as they are.
        /// </summary>
        internal virtual void Assign(DataValues.IDataValue value, Blaise.Data.DataStructure.IDataField dataField)
        {
            if (value.DataType == DataType.Classification)
            {
                DataValues.IClassificationValue classificationValue = value as DataValues.IClassificationValue;
                switch (classificationValue.AnswerStatus)
                {
                    case Blaise.Data.DataValues.AnswerStatus.Response:
                        _value.Assign(classificationValue.Value);
                        if (dataField != null)
                        {
                            // We use the FullName for the classification values
                            Types.IBaseType type = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName);
                            if (type.TypeStructure == TypeStructure.Classification)
                            {
                                Types.IClassificationItem item = (type as Types.IClassificationType).GetItem(classificationValue.Value);
                                if (item != null) _value.Assign(item.FullName);
                            }
                        }
                        break;
                    case Blaise.Data.DataValues.AnswerStatus.SpecialAnswer:
                        _value.SpecialAnswer = classificationValue.SpecialAnswer;
                        break;
                    case Blaise.Data.DataValues.AnswerStatus.Empty:
                        _value.Clear();
                        break;
                }
            }
            else
            {
                _value.Assign(value);
            }
        }

        internal void Assign(DataValues.IDataValue value)
        {
            Assign(value, null);
        }

        #region IComputedFill Members

        public string VariableName
        {
            get { return _variableName; }
        }

        public DataValues.IDataValue Value
        {
            get { return _value; }
        }

        /// <summary>
        /// The key cannot be set; it is always the variable name.
        /// </summary>
        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Collections find fills by this key, so the variable name must be unique within a
        /// collection.
        /// </summary>
        public string Key
        {
            get { return VariableName; }
        }
        #endregion

        #region abstract IComputedFill Members

        public abstract Blaise.Data.Shared.FillType FillType
        {
            get;
        }
        #endregion


        #region XMLSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Only looks at the current element and does not move the reader. It reports the variable
        /// name so that the collection can find the existing fill to read into.
        /// </summary>
        internal static bool ComputedFillAhead(XmlReader reader, out string variableName)
        {
            bool res = reader.IsStartElement(xmlElementName);
            if (res)
            {
                variableName = reader.GetAttribute(xmlVariableName);
                return res;
            }
            variableName = null;
            return res;
        }

        public void ReadXml(XmlReader reader)
        {
            // Read before ReadStartElement, which moves the reader past the start tag.
            bool isEmptyElement = reader.IsEmptyElement;

            // Attributes are read while the reader is still on the start element, where
            // GetAttribute can see them.
            ReadXmlAttributes(reader);

            reader.ReadStartElement(xmlElementName);
            ReadXmlElements(reader);

            // An empty element has no end tag to consume.
            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);

            WriteXmlAttributes(writer);
            WriteXmlElements(writer);

            writer.WriteEndElement();
        }

        internal virtual void ReadXmlAttributes(XmlReader reader)
        {
        }

        internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            // ComputedFillCollection.ReadXml matches fills by this attribute, so it has to be
            // written.
            writer.WriteAttributeString(xmlVariableName, VariableName);
        }

        internal virtual void ReadXmlElements(XmlReader reader)
        {
            DataStructure.DataConvert.ReadXml(reader, _value, true);
        }

        internal virtual void WriteXmlElements(XmlWriter writer)
        {
            DataStructure.DataConvert.WriteXml(writer, _value, false, true);
        }
        #endregion
    }
}
