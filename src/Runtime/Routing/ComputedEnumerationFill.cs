/*
 * A computed fill whose value is an enumeration answer. Besides the value kept by the base, it
 * records a type name and a file name for the enumeration, and for enumerations with composed
 * category texts it carries the fills of the answered category. Assign first stores the value
 * through the base and then, for a response, looks up the enumeration type. A composed type takes
 * the data field's hierarchical name and, for a route field that has fills for the answered code,
 * copies that category's fills; any other enumeration is named from the definition's type name.
 * The type name, file name and text fills are stored in XML after the base's attributes and
 * elements.
 */
using System;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

using Blaise = PritaNor.Blaise;
using Data = PritaNor.Blaise.Data;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Types = PritaNor.Blaise.Meta.Runtime.Types;
using ValueTypes = PritaNor.Blaise.Meta.ValueTypes;
using DataValues = PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal partial class ComputedEnumerationFill : ComputedFill, IComputedEnumerationFill
    {
        private string _typeName;
        private string _fileName;

        /// <summary>
        /// Starts empty, so TextFills is never null before the first Assign.
        /// </summary>
        private BaseComputedFillCollection _textFills = null;

        /// <summary>
        /// Attribute names; WriteXmlAttributes and ReadXmlAttributes must use the same names.
        /// </summary>
        private const string xmlDefinedFieldName = "DefinedFieldName";
        private const string xmlFileName = "FileName";

        internal ComputedEnumerationFill(IExpression definition, string variableName)
            : base(definition, variableName)
        {
            _textFills = new BaseComputedFillCollection();
        }

        /// <summary>
        /// Returns null when the definition's type is not an enumeration, and Assign then clears
        /// the text fills.
        /// </summary>
        internal IEnumerationType GetEnumType(IBasePreparedMetaEntity metaEntity)
        {
            IBaseType type =  metaEntity.GetType(Definition.TypeName);
            return type as IEnumerationType;
        }

        /// <summary>
        /// Resolves against the definition's own meta entity, taken as a prepared datamodel, with
        /// no file name to start with.
        /// </summary>
        private void SetTypeName(IBaseTypeName baseTypeName)
        {
            SetTypeName(baseTypeName, Definition.MetaEntity as IPreparedDatamodel, null);
        }

        /// <summary>
        /// Uses the name of the enumeration type as the type name; an external type is named by its
        /// type in the used datamodel, with the file of that datamodel.
        /// </summary>
        private void SetTypeName(IBaseTypeName baseTypeName, IPreparedDatamodel datamodel, string fileName)
        {
            // An external type name is resolved again through its inner type name. The file name
            // is taken from the matching used datamodel, so a name that refers to the datamodel at
            // position 2 gets UsedDatamodels[2].FileName. When no used datamodel matches, the file
            // name passed in is kept.
            IExternalTypeName externalTypeName = baseTypeName as IExternalTypeName;
            if (externalTypeName != null)
            {
                int pos = datamodel.UsedDatamodels.IndexOf(externalTypeName.DatamodelName);
                SetTypeName(externalTypeName.TypeName, datamodel, pos >= 0 ? datamodel.UsedDatamodels[pos].FileName : fileName);
                return;
            }
            // A base type name that is not a plain ITypeName leaves TypeName null.
            TypeName = baseTypeName is ITypeName ? ((ITypeName)baseTypeName).Name : null;
            FileName = fileName;
        }

        /// <summary>
        /// A null data field changes nothing. Otherwise the type name becomes the field's
        /// hierarchical name, and the file name changes only for an external definition whose
        /// datamodel is found; in every other case the earlier FileName is kept.
        /// </summary>
        private void SetTypeName(Blaise.Data.DataStructure.IDataField dataField)
        {
            if (dataField != null)
            {
                TypeName = dataField.HierarchicalName;
                TypeNameStructure structure = Definition.TypeName.TypeNameStructure;
                switch (structure)
                {
                    case TypeNameStructure.External:
                        IExternalTypeName externalTypeName = Definition.TypeName as IExternalTypeName;
                        IPreparedDatamodel datamodel = Definition.MetaEntity as IPreparedDatamodel;
                        int pos = datamodel.UsedDatamodels.IndexOf(externalTypeName.DatamodelName);
                        if (pos >= 0) FileName =  datamodel.UsedDatamodels[pos].FileName;
                        break;
                }
            }
        }

        internal override void Assign(Blaise.Data.DataValues.IDataValue value, Blaise.Data.DataStructure.IDataField dataField)
        {
            base.Assign(value, dataField);
            // For an enumeration we have to get IndexedValue which refers to the fulltext, to name
            // or to string value
            if (value != null && value.AnswerStatus == Blaise.Data.DataValues.AnswerStatus.Response)
            {
                // Looks the type up in the data field's meta entity, or in the definition's meta
                // entity when no data field is given.
                IBasePreparedMetaEntity metaEntity = Definition.MetaEntity as IBasePreparedMetaEntity;
                // A given data field takes precedence, so the type is looked up in the meta entity
                // where the field is defined.
                if (dataField != null) metaEntity = dataField.Definition.MetaEntity;
                IEnumerationType baseType = metaEntity != null ? GetEnumType(metaEntity) : null;
                if (baseType != null)
                {
                    switch (baseType.TextType)
                    {
                        case EnumTextType.Composed:
                            SetTypeName(dataField); // Override with HierarchicalName
                            IRouteDataField routeField = dataField as IRouteDataField;
                            if (routeField != null)
                            {
                                // Add the TextFills
                                int pos = (value as DataValues.IDataValue<int>).Value;
                                // IndexOf(int) searches with the role "Category". An answer of 3
                                // therefore finds the collection keyed "3Category", which holds
                                // only the category's texts with an empty or default role.
                                int pos2 = routeField.FillsDictionary.IndexOf(pos);
                                if (pos2 > -1)
                                {
                                    // Takes the answered category's fills; the return skips the
                                    // Clear below so that they are kept.
                                    _textFills = new BaseComputedFillCollection(routeField.FillsDictionary[pos2]);
                                    return;
                                }
                            }
                            break;
                        default:
                            SetTypeName(Definition.TypeName);
                            break;
                    }
                }
            }
            // Reached when there is no response, no enumeration type, a non-composed enumeration,
            // or no fills for the answered category; stale category fills from an earlier answer
            // are dropped.
            _textFills.Clear();
        }

        #region IComputedEnumerationFill Members

        public override Blaise.Data.Shared.FillType FillType
        {
            get { return Blaise.Data.Shared.FillType.Enumeration; }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            internal set
            {
                _typeName = value;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            internal set
            {
                _fileName = value;
            }
        }
        #endregion

        #region IComputedFill absolutely necessary impplementation

        public IComputedFillCollection TextFills
        {
            get
            {
                return _textFills;
            }
        }

        #endregion

        /// <summary>
        /// Attributes that are missing from the XML read as null.
        /// </summary>
        internal override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            _typeName = reader.GetAttribute(xmlDefinedFieldName);
            _fileName = reader.GetAttribute(xmlFileName);
        }

        internal override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(xmlDefinedFieldName, TypeName);

            // An empty file name is not written, and reading it back gives null.
            if (!string.IsNullOrEmpty(FileName))
            {
                writer.WriteAttributeString(xmlFileName, FileName);
            }
        }

        /// <summary>
        /// The base value is read first and the text fills next; this order must match
        /// WriteXmlElements.
        /// </summary>
        internal override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _textFills.ReadXml(reader);
        }

        internal override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _textFills.WriteXml(writer);
        }
    }
}
