/*
 * Represents a named key together with the list of field name expressions assigned to it, where
 * parameters are allowed as names. The name list is the only child; it receives the same contexts
 * as the key and is serialized after the base elements under the KeyAssignment element. Validation
 * can also check the name against the key definitions of an external data model.
 */
using System;
using System.Xml;

using PritaNor.Blaise.Shared.Collections;


namespace PritaNor.Blaise.Meta.Model
{
    internal class KeyAssignment :
        NamedMetaObject,
        IKeyAssignment
    {
        #region Children
        NameExpressionCollection _fieldNames;
        #endregion

        #region Constants
        const string XmlElementName = "KeyAssignment";
        #endregion

        #region Constructor

        /// <summary>
        /// The name list is owned by this key and accepts parameters as well as field names.
        /// </summary>
        internal KeyAssignment()
        {
            _fieldNames = new NameExpressionCollection();
            _fieldNames.SetOwner(this);
            _fieldNames.AllowParameters = true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A new wrapper is built on each call, always around the same field-name list.
        /// </summary>
        public override IChildren Children
        {
            get
            {
                return new SingleChild(this._fieldNames);
            }
        }

        public override IMetaObject FirstChild
        {
            get
            {
                return this.FieldNames;
            }
        }

        protected internal override string XmlStartElementName
        {
            get
            {
                return XmlElementName;
            }
        }

        /// <summary>
        /// KeyAssignmentCollection calls this to decide whether the next element is another key
        /// assignment.
        /// </summary>
        protected internal static bool ReadStartElement(XmlReader reader)
        {
            return reader.IsStartElement(XmlElementName);
        }

        #endregion

        #region XML Handling

        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);

            _fieldNames.WriteXml(writer, settings);
        }

        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            _fieldNames.ReadXml(reader);
            return true;
        }

        #endregion

        #region IKeyAssignment members

        public INameExpressionCollection FieldNames
        {
            get { return _fieldNames; }
        }
        #endregion


        #region Object model methods

        public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
        {
            base.SetDataModelContext(value, isMemberOfEntity);

            this._fieldNames.SetDataModelContext(value, isMemberOfEntity);
        }

        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            this._fieldNames.SetDefinitionsContext(value);
        }

        /// <summary>
        /// The key name is checked only when an external data model is supplied. Field-name errors
        /// are summed up as one child error, so a caller can see there is a problem by looking only
        /// at this object's errors.
        /// </summary>
        internal void Validate(IDataModel externalDataModel)
        {
            base.Validate();

            if (externalDataModel != null && externalDataModel.KeyDefinitions.IndexOf(this.Name) < 0)
            {
                ValidationError error = new ValidationError("Key name expected.", "msgKeyNameExpected");
                this.ValidationErrors.Add(error);
            }

            this._fieldNames.Validate();
            if(this.FieldNames.ValidationErrors.Count > 0)
            {
                ValidationError error = new ValidationError("Child not well defined.", 0, "msgChildNotWellDefined", new string[] { "FieldNames" });
                this.ValidationErrors.Add(error);
            }
        }
        #endregion

    }
}
