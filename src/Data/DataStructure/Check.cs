namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using PritaNor.Blaise.Meta.Runtime;

    /// <summary>
    /// Implements <see cref="ICheck"/>.
    /// </summary>
    public abstract class Check : NamedDataObject, ICheck, INotifyChange
    {
        #region consts
        private const string xmlElementName = "Check";
        private const string xmlName = "Name";
        private const string xmlRouteStatus = "RouteStatus";
        #endregion

        #region fields
        internal ICheckInformation _definition; // the definition of the check
        internal string _fullName; // The name of the check as used in referring data
        internal CheckStatus _routeStatus; // the relevance status of the check
        private string _parentName; // the name of the containing datablock
        private string _atomicName; // the atomic name of the check (used for referencing in blaise)
        private IList<IndexVariable> _indexes; // the indexes of the check (for array checks)
        private int? _preceedingBaseCheckCount; // see PreceedingBaseCheckCount
        private DataBlock _parent;
        #endregion

        #region ctors
        protected internal Check(string parentName, ICheckInformation definition, int? preceedingBaseCheckCount, string atomicName)
        {
            // parentName and atomicName are kept here, while the full name is derived later from
            // the parent and indexes.
            _parentName = parentName;
            _definition = definition;
            _atomicName = atomicName;
            _preceedingBaseCheckCount = preceedingBaseCheckCount;
            _indexes = new List<IndexVariable>();
            // A new check starts Unspecified until InitCheck, SetIrrelevant or ApplyRouteMethod
            // gives it a route status.
            _routeStatus = CheckStatus.Unspecified;
        }

        /// <summary>
        /// The definition's own name becomes the atomic name, so definition must not be null here.
        /// </summary>
        protected internal Check(string parentName, ICheckDefinition definition, int? preceedingBaseCheckCount) : this(parentName, definition as ICheckInformation, preceedingBaseCheckCount, definition.Name)
        {
        }

        /// <remarks>
        /// This constructor defines an incomplete check object, only usable for cases
        /// that do not require any definition object or parent object. See <see cref="NamedDataObject.Key"/>
        /// for the meaning of the string key.
        /// </remarks>
        protected internal Check(string fullName)
        {
            // Only the full name is kept; with no definition, Key falls back to FullName, and
            // LocalID, AtomicID and ID are empty or -1.
            _fullName = fullName;
            _indexes = new List<IndexVariable>();
            _routeStatus = CheckStatus.Unspecified;
        }
        #endregion

        protected internal DataBlock Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Determines the number of checks that have been created
        /// prior to this check in the parent block. This
        /// is a measure of the global position that
        /// the check occupies among other checks executed
        /// globally.
        /// </summary>
        /// <returns>The number of checks created prior to
        /// this check in the parent block, or null if it
        /// cannot be determined.</returns>
        protected internal virtual int? PreceedingBaseCheckCount
        {
            get { return _preceedingBaseCheckCount; }
        }

        protected internal IList<IndexVariable> Indexes
        {
            get { return _indexes; }
        }

        #region methods and accessors for creating referring objects

        protected internal virtual string ParentName
        {
            // An attached parent block takes precedence over the name given at construction.
            get { return Parent != null ? Parent.OwnerName : _parentName; }
        }

        /// <summary>
        /// The ID of the check's parent
        /// </summary>
        protected internal virtual string ParentID
        {
            get
            {
                // With no parent the ID carries no parent prefix, so ID equals LocalID.
                return Parent != null ? Parent.Owner.ID : string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// The definition of the check
        /// </summary>
        public ICheckInformation Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// The atomic check name
        /// </summary>
        public string AtomicName
        {
            get { return _atomicName; }
        }

        /// <summary>
        /// The local name of the check, including array indexes
        /// but excluding parent attribution.
        /// </summary>
        public string LocalName
        {
            get
            {
                // Indexes are appended in list order, e.g. atomic name "Q" with index values 2 and
                // 5 gives "Q[2][5]".
                string localName = _atomicName;
                foreach (IndexVariable index in Indexes)
                {
                    localName += "[" + index.Value.ToString() + "]";
                }
                return localName;
            }
        }

        /// <summary>
        /// The full name of the check; the complete referenceable
        /// name for the check, including the parent name
        /// if there is one.
        /// </summary>
        public string FullName
        {
            get
            {
                if (_fullName != null)
                {
                    return _fullName;
                }
                // With no parent name the local name alone is used, without a leading dot.
                if (!string.IsNullOrEmpty(ParentName))
                {
                    return ParentName + "." + LocalName;
                }
                return LocalName;
            }
        }

        /// <remarks>
        /// Returns ID as a reference handle, not as an object handle.
        /// This means for arrayed checks you will get the ID of the
        /// element in the first array position.
        /// </remarks>
        internal int AtomicID
        {
            get
            {
                if (Definition != null)
                {
                    return Definition.ID;
                }
                // -1 marks a check without a definition; LocalID turns it into an empty string.
                return -1;
            }
        }

        /// <summary>
        /// The local ID is a unique identification of the check without its parent, including array indexes if any.
        /// After Loading a datarecord, the local ID is used to retrieve answer state and other data about
        /// the check from a record.
        /// </summary>
        public string LocalID
        {
            get
            {
                // A check without a definition has no local ID, and ID is then empty too.
                if (AtomicID < 0)
                {
                    return string.Empty;
                }
                // Built like LocalName but from the numeric definition ID, e.g. ID 12 with index 3
                // gives "12[3]".
                string localID = AtomicID.ToString();
                foreach (IndexVariable index in Indexes)
                {
                    localID += "[" + index.Value.ToString() + "]";
                }
                return localID;
            }
        }

        /// <summary>
        /// The ID is a completely unique identification of the check
        /// </summary>
        public string ID
        {
            get
            {
                string localID = LocalID;
                // The parent ID is only prefixed when a local ID exists, so a definition-less
                // check never gets a bare "parent." ID.
                if (!string.IsNullOrEmpty(localID))
                {
                    string parentID = ParentID;
                    if (!string.IsNullOrEmpty(parentID))
                    {
                        return parentID + "." + localID;
                    }
                }
                return localID;
            }
        }

        /// <summary>
        /// The route status of the check
        /// </summary>
        public CheckStatus RouteStatus
        {
            get { return _routeStatus; }
        }

        protected internal virtual void ForgetCheckInformation()
        {
            // Resets only the route status; subclasses that override this can clear more.
            _routeStatus = CheckStatus.Unspecified;
        }

        #region XML

        /// <summary>
        /// Inspects the reader in order to determine whether the upcoming
        /// XML encodes a check. It is done without moving the position of the XML reader.
        /// </summary>
        public static bool IsCheckAhead(XmlReader reader, out string id)
        {
            id = string.Empty;
            if (reader.IsStartElement(xmlElementName))
            {
                // GetAttribute does not move the reader, so the caller can still read the element
                // afterwards.
                id = reader.GetAttribute(xmlName);
                return true;
            }
            return false;
        }

        public virtual void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer, mode);
            WriteXmlElements(writer, mode);
            writer.WriteEndElement();
        }

        protected internal virtual void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode)
        {
            // Hierarchical records nest checks under their block, so the local name suffices and
            // the route status is stored; other modes write only the full name.
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                writer.WriteAttributeString(xmlName, LocalName);
                writer.WriteAttributeString(xmlRouteStatus, Enum.GetName(typeof(CheckStatus), RouteStatus));
            }
            else
            {
                // A check with no name writes no Name attribute.
                if (!string.IsNullOrEmpty(FullName))
                {
                    writer.WriteAttributeString(xmlName, this.FullName);
                }
            }
        }

        /// <summary>
        /// Used to write nested xml
        /// when packing images.
        /// </summary>
        protected internal virtual void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode)
        {
        }

        /// <param name="isValidated">True if the dataobejct is validated.</param>
        internal protected void ReadXml(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            // Cache this, because we cannot tell after ReadStartElement
            bool isEmptyElement = reader.IsEmptyElement;

            // Attributes must be read before ReadStartElement moves the reader past the start tag.
            ReadXmlAttributes(reader, isValidated, rulesChecksumChanged);
            reader.ReadStartElement();
            // An empty element has no content and no end tag, so reading either would fail.
            if (!isEmptyElement)
            {
                ReadXmlElements(reader, isValidated, rulesChecksumChanged);
                reader.ReadEndElement();
            }
        }

        /// <param name="isValidated">True if the dataobejct is validated.</param>
        protected internal virtual void ReadXmlAttributes(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            // The route status is only read from validated records; otherwise it keeps its current
            // value. A missing attribute makes Enum.Parse throw.
            if (isValidated)
            {
                _routeStatus = (CheckStatus)Enum.Parse(typeof(CheckStatus), reader.GetAttribute(xmlRouteStatus));
            }
        }

        /// <param name="isValidated">True if the dataobejct is validated.</param>
        protected internal virtual void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
        }

        /// <summary>
        /// This is called after all nested attributes and elements have been read.
        /// </summary>
        protected internal virtual void FinalizeReadXml()
        {
        }
        #endregion

        protected internal virtual void InitCheck()
        {
            // Initialising marks a check irrelevant; routing later sets it relevant through
            // ApplyRouteMethod.
            _routeStatus = CheckStatus.Irrelevant;
        }

        protected internal virtual void FinalizeCheck()
        {
        }

        protected internal virtual void SetIrrelevant()
        {
            _routeStatus = CheckStatus.Irrelevant;
        }

        internal void ApplyRouteMethod()
        {
            _routeStatus = CheckStatus.Relevant;
        }

        public override string Key
        {
            // Defined checks are keyed by local name within their block; definition-less checks by
            // their full name.
            get { return Definition != null ? LocalName : FullName; }
        }

        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.Check; }
        }

        #region INotifyChange Members

        public event EventHandler<PropertyChangedEventArgs> Changed;

        protected internal void NotifyChange(PropertyChangedEventArgs e)
        {
            // Nothing is raised when there are no subscribers.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        #endregion

        #region abstract methods
        public abstract void ClearData();
        #endregion
    }
}
