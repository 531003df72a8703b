/*
 * Base class for fields in a data record. It builds each field's names and ids from its
 * definition, an optional array index and its parent, and works out route status, letting a
 * related parallel override the inherited status. It writes and reads the field's XML element,
 * with hooks that subclasses fill in, and raises Changed notifications.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime.Types;


namespace PritaNor.Blaise.Data.DataStructure
{  
    public abstract class Field : NamedRouteObject, IField
    {
        /// <summary>
        /// Null for fields built from a full name only; AtomicID, Key and HierarchicalName then
        /// fall back to other values.
        /// </summary>
        internal IFieldInformation _definition;
        internal string _fullName;
        protected internal CheckParallel _relatedParallel;
        /// <summary>
        /// Set for array elements; adds "[n]" to LocalName and LocalID.
        /// </summary>
        private int? _index;
        /// <summary>
        /// Used as the parent name only when the base class has no parent name.
        /// </summary>
        private string _parentName;
        private string _atomicName;

        private const string xmlElementName = "Field";
        private const string xmlName = "Name";
        private const string xmlRouteStatus = "RouteStatus";

        #region construction

        public abstract AnswerStatus GetAnswerStatus(ICheckSettings settings);
        
        protected internal CheckParallel RelatedParallel
        {
            get { return _relatedParallel; }
            set { _relatedParallel = value; }
        }

        /// <summary>
        /// Creates a field known only by its full name, with no definition; Key then returns
        /// FullName.
        /// </summary>
        protected internal Field(string fullName)
            : base()
        {
            _fullName = fullName;
        }

        protected internal Field(string parentName, IFieldDefinition definition)
            : this(parentName, definition, definition.Name)
        {
        }

        protected internal Field(string parentName, IFieldInformation definition, string atomicName)
            : base()
        {
            _definition = definition;
            _parentName = parentName;
            _atomicName = atomicName;
        }
        #endregion

        public abstract void ClearData();

        protected internal int? Index
        {
            get { return _index; }
            set { _index = value; }
        }

        protected internal override string ParentName
        {
            get 
            {
                string parentName = base.ParentName;
                if (!string.IsNullOrEmpty(parentName))
                {
                    return parentName;
                }
                return _parentName;
            }
        }

        /// <summary>
        /// Starts from the base route status. When a related parallel controls the route, the field
        /// is Ask if that parallel is active and Keep otherwise. Otherwise, when the check settings
        /// have a primary-key parallel active, the result is reduced with GetMinimum against Keep.
        /// Passing ignoreActiveParallel skips both adjustments.
        /// </summary>
        protected internal override RouteStatus GetLocalRouteStatus(PritaNor.Blaise.Instrument.Settings.RouteInformationSource routeSource, bool ignoreActiveParallel)
        {
            RouteStatus result = base.GetLocalRouteStatus(routeSource, ignoreActiveParallel);
            if (RelatedParallelDeterminesRouteStatus(ignoreActiveParallel))
            {
                return GetParallelRouteStatus(RelatedParallel.IsActive, result);
            }
            else if (!ignoreActiveParallel && (MainDataOwner.CheckSettings.ActiveParallelKind == ParallelKind.PrimaryKey))
            {
                return NamedRouteObject.GetMinimum(RouteStatus.Keep, result);
            }
            return result;
        }

        /// <summary>
        /// The base version ignores fieldStatus; subclasses can override this to combine it with
        /// the parallel's state.
        /// </summary>
        internal virtual RouteStatus GetParallelRouteStatus(bool isActive, RouteStatus fieldStatus)
        {
            if (isActive)
            {
                return RouteStatus.Ask;
            }
            else
            {
                return RouteStatus.Keep;
            }
        }

        /// <summary>
        /// A field in an active related parallel can always be asked. For an inactive block
        /// parallel, the route status with the parallel ignored decides, and Ask, Show and Keep all
        /// count. In all other cases the local status must be Ask and, when the parent's status
        /// applies, the parent field must also be askable.
        /// </summary>
        internal bool CanBeAsked(PritaNor.Blaise.Instrument.Settings.RouteInformationSource routeSource)
        {
            if (RelatedParallel != null)
            {
                if (RelatedParallel.IsActive)
                {
                    return true;
                }
                else if (RelatedParallel.Kind == ParallelKind.Block)
                {
                    switch (GetRouteStatus(routeSource, true))
                    {
                        case RouteStatus.Ask:
                        case RouteStatus.Show:
                        case RouteStatus.Keep:
                            return true;
                        default:
                            return false;
                    }
                }
            }
            bool result = GetLocalRouteStatus(routeSource, true) == RouteStatus.Ask;
            if (result && UseParentRouteStatus(true))
            {
                result = ParentField.CanBeAsked(routeSource);
            }
            return result;
        }

        /// <summary>
        /// True only when active parallels are not ignored and the related parallel exists and
        /// controls route status.
        /// </summary>
        private bool RelatedParallelDeterminesRouteStatus(bool ignoreActiveParallel)
        {
            return (!ignoreActiveParallel && ((RelatedParallel != null) && RelatedParallel.DeterminesRouteStatus));
        }

        /// <summary>
        /// The parent's route status does not apply while a related parallel controls this field's
        /// route.
        /// </summary>
        protected internal override bool UseParentRouteStatus(bool ignoreActiveParallel)
        {
            return base.UseParentRouteStatus(ignoreActiveParallel) && !RelatedParallelDeterminesRouteStatus(ignoreActiveParallel);
        }

        public IFieldInformation Definition
        {
            get { return _definition; }
        }

        protected internal virtual void UpdateDefinition(IFieldInformation definition, IBaseType baseType)
        {
            _definition = definition;
        }

        #region Implementation of OwnedObject

        /// <summary>
        /// For example, the atomic name "Age" with Index 2 gives "Age[2]"; without an index it is
        /// just "Age".
        /// </summary>
        public override string LocalName
        {
            get
            {
                if (Index.HasValue)
                {
                    return _atomicName + "[" + Index.ToString() + "]";
                }
                return _atomicName;
            }
         }

        /// <summary>
        /// The definition's scope path joined to the atomic name with '.', for example
        /// "Household.Age"; without a definition or scope it is the atomic name alone, and it never
        /// includes the array index.
        /// </summary>
        public string HierarchicalName
        {
            get 
            {
                string scopePath = null;
                if (Definition != null)
                {
                    scopePath = Definition.ObjectScope.HierarchicalName;
                }
                if (string.IsNullOrEmpty(scopePath))
                {
                    return _atomicName;
                }
                return scopePath + "." + _atomicName;
            }
        }
        #endregion

        #region Implementation of XmlSerializer

        #region Write Xml

        public virtual void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, PritaNor.Blaise.Meta.Runtime.FieldKind fieldKindFilter)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer, mode, fieldKindFilter);
            WriteXmlElements(writer, mode, kind, fieldKindFilter);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A hierarchical record writes the base attributes and the local name, since its nesting
        /// gives the path; every other mode writes the full name so that the element identifies the
        /// field on its own.
        /// </summary>
        protected internal override void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode, PritaNor.Blaise.Meta.Runtime.FieldKind fieldKindFilter)
        {
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                base.WriteXmlAttributes(writer, mode, fieldKindFilter);
                writer.WriteAttributeString(xmlName, LocalName);
            }
            else
            {
                writer.WriteAttributeString(xmlName, FullName);
            }
        }

        protected internal virtual void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, PritaNor.Blaise.Meta.Runtime.FieldKind fieldKindFilter)
        {
        }
        #endregion

        #region Read Xml

        protected internal virtual void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
        }

        public void ReadXml(XmlReader reader)
        {

            ReadXml(reader, false, false);
        }
     
        /// <summary>
        /// IsEmptyElement is read before ReadStartElement moves the reader, because an empty
        /// element has no end tag to consume. Subclasses read their content through
        /// ReadXmlElements, which receives the validation and rules-checksum flags.
        /// </summary>
        protected internal void ReadXml(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            bool isEmptyElement = reader.IsEmptyElement;
            {
                ReadXmlAttributes(reader, isValidated);
                reader.ReadStartElement();
                ReadXmlElements(reader, isValidated, rulesChecksumChanged);
                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException for a Field element without a Name, so unnamed fields
        /// are never read silently.
        /// </summary>
        public static bool IsFieldAhead(XmlReader reader, out string name)
        {
            name = string.Empty;
            if (reader.IsStartElement(xmlElementName))
            {
                name = reader.GetAttribute(xmlName);
                if (name == null)
                {
                    throw (new InvalidOperationException("DataField element without name attribute"));
                }
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// Reads Xml elements and attribtes until next child element or end of parent element.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>true if new child element found, false when no child element leveled with this element found.</returns>
        public static bool ReadToNextField(System.Xml.XmlReader reader)
        {
            // Moves to the next sibling Field element at the current depth and returns false when
            // the parent element ends first.
            return reader.ReadToNextSibling(xmlElementName);
        }

        /// <summary>This method is used to finalize a readXml of a field</summary>
        protected internal virtual void FinalizeReadXml()
        {
        }
        #endregion
        #endregion

        /// <see cref="DataSetObject.Name"/>
        /// <remarks>It is overridden because local name is DataField.Name when DataField.Definition != null</remarks>
        public override string Key
        {
            get
            {
                // A field with a definition is keyed by its local name within its parent; one
                // created from a full name only is keyed by that full name.
                if (_definition != null)
                {
                    return LocalName;
                }
                return FullName;
            }
        }

        #region Implementation of NamedDataObject

        /// <see cref="NamedDataObject.ObjectKind"/>
        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.Field; }
        }
        #endregion

        #region Implementation of INotifyFieldChange

        public event EventHandler<FieldChangedEventArgs> Changed;

        protected internal void NotifyChange(FieldChangedProperty changedProperty)
        {
            NotifyChange(new FieldChangedEventArgs(changedProperty));
        }

        protected internal void NotifyChange(FieldChangedEventArgs e)
        {
            // The null check lets a change be reported when nothing is subscribed.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }
        
        #endregion

        #region Internal ID methods

        /// <summary>
        /// The definition's ID, or -1 when there is no definition; LocalID then returns an empty
        /// string.
        /// </summary>
        internal int AtomicID
        {
            get
            {
                if (Definition != null)
                {
                    return Definition.ID;
                }
                return -1;
            }
        }

        /// <summary>
        /// For example, ID 17 with Index 3 gives "17[3]"; without an index it gives "17".
        /// </summary>
        public string LocalID
        {
            get 
            {
                if (AtomicID < 0)
                {
                    return string.Empty;
                }
                string localID = AtomicID.ToString();
                if (Index.HasValue)
                {
                    return localID + "[" + Index.ToString() + "]";
                }
                return localID;
            }
        }

        /// <summary>
        /// Joins the parent's ID and the local ID with '.', for example "4.17[3]". It falls back to
        /// the local ID when there is no parent ID, and returns an empty string when the field has
        /// no definition.
        /// </summary>
        public string ID
        {
            get
            {
                string localID = LocalID;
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
        #endregion
    }

    /// <summary>
    /// Carries which property of a field changed to subscribers of Field.Changed.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        public FieldChangedEventArgs(FieldChangedProperty changedProperty)
        {
            ChangedProperty = changedProperty;
        }

        public FieldChangedProperty ChangedProperty { get; set; }
    }
}
