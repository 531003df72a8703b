using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Shared;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// Group items are derived from RouteDataObject, but also have a reference to their definition object
    public class Group : NamedRouteObject, IGroup
    {
        #region Construction

        /// Main constructor
        public Group(IGroupDefinition definition)
        {
            _definition = definition;
        }

        #endregion
        #region Implementation of NamedDataObject

        /// Code doc: object key for dictionary lookup
        public override string Key
        {
            get { return _definition.Name; }
        }

        #endregion
        #region Implementation of NamedDataObject

        /// When used, the LocalName should be global, so it can be looked up in groups
        public override string LocalName
        {
            get { return Definition.Name; }
        }

        /// This item (Group) is really a Group DataObject
        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.Group; }
        }
        #endregion
        #region Other attributes

        /// The definition can be used to find the IToken enumerated in code.
        private IGroupDefinition _definition;

        /// Provide access to the object definition
        public IGroupDefinition Definition
        {
            get { return _definition; }
        }
        #endregion

        #region IField value

        /// Make available a sorted non-magic enumerable on fields within the block, helpful for generic code
        public IEnumerable<IField> GetFields()
        {
            if (Parent.Fields != null)
            {
                // Only fields whose parent group is this group are listed, filtered from all
                // fields of the parent block.
                return new PredicateEnumerable<IField>(delegate(IField f) { return ((f as Field).ParentGroup == this); }
                    , Parent.Fields);
            }
            // Null, not an empty enumerable, when the parent has no field collection.
            return null;
        }

        /// Make available a sorted enumerable on groups within the block, helpful for generic code
        public IEnumerable<IGroup> GetGroups()
        {
            // Unlike GetFields, this does not check Parent.Groups for null first.
            return new PredicateEnumerable<IGroup>(delegate(IGroup g) { return ((g as Group).ParentGroup == this); }
                , Parent.Groups);
        }

        protected internal virtual void UpdateDefinition(IGroupDefinition definition)
        {
            _definition = definition;
        }

        /// The "other than fields check method" for nested blocks in the same way as DataBlock.Check
        internal void Check(ICheckSettings settings, RouteMethod method, RouteStatus statusInBlock)
        {
            // The route method is applied first, so the local route status read next reflects it
            // before the rules run.
            ApplyRouteMethod(method, statusInBlock);
            RouteStatus status = GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus
                                                      , true);
            Parent.ExecuteRules(settings as CheckSettings
                                 , Definition.Statements
                                 , status);
        }

        #endregion

        /// Gets the routepaths. This is a convenient way of Groups because it does not have to 
        /// know if it is in an array or not. If it has routepaths it shares them in a colleciton.
        /// In an array a groups holds the routepaths bud does not write in the xml.
        /// The routepaths of a single group are written in the xml in the group.                                      
        protected internal IRoutePathCollection RoutePaths
        {
            get
            {
                // A definition with no route paths gives null rather than an empty collection.
                IRoutePathScope scope = this.Definition;
                if (scope != null)
                {
                    IRoutePathCollection mcol = scope.GetRoutePaths();

                    if (mcol != null && mcol.Count > 0)
                    {
                        return mcol;
                    }
                }
                return null;
            }
        }

        #region Xmlness and Helpers


        #region Utilities
        /// xml elementname for group start element - used in datablock as well, public and not inherited...        
        private const string xmlElementName = "Group";

        /// xml attribute name for group start element - used in datablock as well, public and not inherited...        
        private const string xmlName = "Name";

        /// Returns the current reader item is an Group item
        public static bool IsGroupAhead(XmlReader reader, out string name)
        {
            name = string.Empty;
            if (reader.IsStartElement(xmlElementName))
            {
                name = reader.GetAttribute(xmlName);
                // A Group element must carry a Name; without one reading cannot match it to a
                // group, so it throws.
                if (name == null)
                {
                    throw new InvalidOperationException("Group element without name attribute");
                }
                return true;
            }
            return false;
        }

        #endregion
        #region Writing xml methods

        /// Writes additional tuple information on the element attributes
        protected internal override void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode, Meta.Runtime.FieldKind fieldKindFilter)
        {
            base.WriteXmlAttributes(writer, mode, fieldKindFilter);
            writer.WriteAttributeString(xmlName, Key);
        }

        /// Writes all ID elements
        protected virtual void WriteXmlElements(XmlWriter writer)
        {
        }

        /// writes XML for am item
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            // Always written in hierarchical mode with the data field filter, whatever the caller
            // uses elsewhere.
            WriteXmlAttributes(writer, XmlRecordWriteMode.HierarchicalRecord, Meta.Runtime.FieldKind.DataField);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }
        #endregion
        #region Reading xml methods

        /// Reads additional child elements - eg for grouprouteblock
        protected virtual void ReadXmlElements(XmlReader reader)
        {

        }
        /// reads the XML for the current item
        public virtual void ReadXml(XmlReader reader)
        {
            // Read before ReadStartElement moves the reader off this element.
            bool isEmpty = reader.IsEmptyElement;
            ReadXmlAttributes(reader, true);
            reader.ReadStartElement();
            ReadXmlElements(reader);
            // An empty element has no end tag to read.
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }


        #endregion
        #endregion
    }
}
