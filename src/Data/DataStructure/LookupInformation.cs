/*
 * Describes a lookup into external data: the External object's name and parent block, the data
 * model and data file names, the return field, and the key assignments. The constructor taking an
 * External fills the names and file names at once. The constructor taking an owning DataField
 * leaves them for ReadXml to set. In that case the External property later resolves the object by
 * name, either in the owner's block or in another block of the main record. FieldFilter comes from
 * the resolved External's definition. Reading and writing cover all attributes and the key
 * assignment collection.
 */
using PritaNor.Blaise.Runtime;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.Shared;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Contains all lookup information like used datamodelfile, KeyAssignment
    /// </summary>
    internal class LookupInformation : ILookupInformation
    {
        #region Static

        private const string xmlElementName = "LookupInformation";
        private const string xmlReturnField = "ReturnField";
        private const string xmlUsedDatamodelFileName = "UsedDatamodelFileName";
        private const string xmlExternalDataFileName = "ExternalDataFileName";
        private const string xmlExternalName = "ExternalName";
        private const string xmlExternalParentName = "ExternalParentName";
        #endregion

        #region Fields

        /// <summary>
        /// Created in both constructors and never replaced; ReadXml replaces its contents.
        /// </summary>
        private KeyAssignmentCollection _keyAssignments;
        
        private string _returnField;
        private string _usedDatamodelFileName;
        private string _externalDataFileName;
        private string _externalName;
        private string _externalParentName;
        /// <summary>
        /// Resolved External object: set directly by one constructor, otherwise found on first use
        /// of the External property.
        /// </summary>
        private External _external;
        /// <summary>
        /// Set only by the DataField constructor; the External property needs it when _external is
        /// not yet known.
        /// </summary>
        private DataField _owner;

        #endregion

        #region Construction

        internal LookupInformation(DataField owner)
        {
            _owner = owner;
            _keyAssignments = new KeyAssignmentCollection();
        }

        internal LookupInformation(External external) 
        {
            _external = external;
            // Stores the External's Key and its block's OwnerName. Both are written to XML and
            // used by the External property to find the object again after reading.
            this._externalName = external.Key;
            this._externalParentName = external.Block.OwnerName;

            this.UsedDatamodelFileName = external.UsedDatamodelFileName;
            this.ExternalDataFileName = external.DataFileName;

            _keyAssignments = new KeyAssignmentCollection();
        }

        #endregion

        #region Properties

        internal External External
        {
            get
            {
                // Resolution runs until it succeeds; a failed attempt leaves null and is retried
                // on the next access.
                if (_external == null )
                {
                    try
                    {
                        DataBlock ParentDataBlock = _owner.Parent;
                        // Case-insensitive, so an owner block named "Main" matches a parent name
                        // of "main", and the search stays in the owner's block.
                        if (!System.StringComparer.OrdinalIgnoreCase.Equals(ParentDataBlock.OwnerName, _externalParentName))
                        {
                            var dataRecord = this._owner.MainDataOwner as HierarchicalDataRecord;
                            // A missing ExternalParentName attribute leaves this null, and Length
                            // then throws NullReferenceException, which the catch below does not
                            // handle. An empty name selects the record's root block instead of a
                            // named block field.
                            if (_externalParentName.Length > 0)
                            {
                                ParentDataBlock = (dataRecord.GetField(_externalParentName) as BlockField).DataBlock;
                            }
                            else
                            {
                                ParentDataBlock = dataRecord.DataBlock;
                            }
                        }
                        // A result that is not an External becomes null. An ArgumentException from
                        // any step here is swallowed and leaves _external null.
                        _external = ParentDataBlock.GetLocalObject(Meta.Runtime.ObjectStructure.External, this._externalName) as External;
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                 
                return this._external;
            }
        }

        public IEnumerable<IKeyAssignment> KeyAssignments
        {
            get
            {
                return _keyAssignments;
            }
        }

        public string ReturnField
        {
            get
            {
                return this._returnField;
            }
            internal set
            {
                _returnField = value;
            }
        }

        public string UsedDatamodelFileName
        {
            get
            {
                return _usedDatamodelFileName;
            }
            internal set
            {
                _usedDatamodelFileName = value;
            }
        }

        public string ExternalDataFileName
        {
            get
            {
                return _externalDataFileName;
            }
            set
            {
                _externalDataFileName= value;
            }
        }

        public IEnumerable<string> FieldFilter
        {
            get
            {
                // Returns null, not an empty sequence, when the External cannot be resolved or has
                // no definition.
                if (this.External != null && this.External.Definition != null)
                {
                    return this.External.Definition.FieldFilter;
                }

                return null;
            }
        }
        #endregion

        #region Read/Write XML

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        protected internal void WriteXmlAttributes(XmlWriter writer)
        {
            // The reader fetches attributes by name, so their order here does not matter.
            writer.WriteAttributeString(xmlExternalDataFileName, ExternalDataFileName);
            writer.WriteAttributeString(xmlUsedDatamodelFileName, UsedDatamodelFileName);
            writer.WriteAttributeString(xmlExternalName, this._externalName);
            writer.WriteAttributeString(xmlExternalParentName, this._externalParentName);
            writer.WriteAttributeString(xmlReturnField, this.ReturnField);
            
        }

        protected internal void WriteXmlElements(XmlWriter writer)
        {
            _keyAssignments.WriteXml(writer);
        }

        /// <summary>
        /// Reads the XML attributes.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            // Each missing attribute reads as null; for ExternalParentName this affects how the
            // External property resolves the object.
            this.UsedDatamodelFileName = reader.GetAttribute(xmlUsedDatamodelFileName);
            this.ExternalDataFileName = reader.GetAttribute(xmlExternalDataFileName);
            this._externalName = reader.GetAttribute(xmlExternalName);
            this._externalParentName = reader.GetAttribute(xmlExternalParentName);
            this.ReturnField = reader.GetAttribute(xmlReturnField);
        }

        /// <summary>
        /// Reads the XML elements.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlElements(XmlReader reader)
        {
            // Replaces all key assignments; a missing KeyAssignmentCollection element leaves the
            // collection empty.
            _keyAssignments.ReadXml(reader);
        }

        protected internal void ReadXml(XmlReader reader)
        {
            // Captured before ReadStartElement moves the reader, so that ReadEndElement is skipped
            // for an empty element.
            bool isEmptyElement = reader.IsEmptyElement;
            this.ReadXmlAttributes(reader);
            reader.ReadStartElement();

            this.ReadXmlElements(reader);

            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        #endregion

    }
}
