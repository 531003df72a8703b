/*
 * Holds object definitions of one kind, chosen by an ObjectStructure value that is given at
 * construction or read back from the XML attributes. When XML is read, GetNextItem builds an empty
 * definition of that kind through CreateObjectDefinition and keeps it only if the reader is
 * positioned on that definition's start element. Add stamps each item with the collection's
 * MetaEntity before the base class stores it. The name indexer returns null instead of throwing
 * when no item matches.
 */
using System;
using Model = PritaNor.Blaise.Meta.Model;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Internal;

namespace PritaNor.Blaise.Meta.Runtime
{
    public class IdentifiableObjectCollection : IdentifiableSerializableMetaEntityCollection<ObjectDefinition, IObjectDefinition>, IIdentifiableObjectCollection
    {
        #region Private fields

        /// <summary>
        /// Decides which definition class GetNextItem creates; ReadXmlAttributes replaces it with
        /// the value stored in the XML.
        /// </summary>
        private ObjectStructure _objectStructure;

        #endregion

        public IdentifiableObjectCollection(ObjectStructure objectStructure)
            : base(false)
        {
            _objectStructure = objectStructure;
        }

        #region Public properties

        public ObjectStructure ObjectStructure
        {
            get { return _objectStructure; }
        }

        #endregion

        public IObjectDefinition this[string name]
        {
            get
            {
                // IndexOf gives a negative index when no item has this name, which the indexer
                // turns into null.
                int ix = IndexOf(name);
                if (ix >= 0)
                    return this[ix];
                return null;
            }
        }

        #region Add methods

        public override void Add(IObjectDefinition item)
        {
            // Any item that is not an ObjectDefinition, null included, is rejected with
            // ArgumentNullException.
            ObjectDefinition ctItem = item as ObjectDefinition;
            if ((item is ObjectDefinition) == false)
                throw new ArgumentNullException("item");
            // The base Add sets MetaEntity again in the same way, so each stored item ends up
            // owned by this collection's entity.
            ctItem.MetaEntity = this.MetaEntity;
            base.Add(item);
        }

        #endregion

        #region Create item methods

        /// <summary>
        /// Create an instance for use in the collection.
        /// </summary>
        protected virtual ObjectDefinition CreateFieldDefinition()
        {
            // Virtual so that a derived collection can return a more specific field definition
            // when ObjectStructure is Field.
            return new FieldDefinition();
        }

        /// <summary>
        /// Create an instance for use in the collection.
        /// </summary>
        protected virtual ObjectDefinition CreateFunctionResultDefinition()
        {
            return new FunctionResultDefinition();
        }
        /// <summary>
        /// Create an instance for use in the collection.
        /// </summary>
        protected virtual ObjectDefinition CreateFileDefinition()
        {
            // Returns null at this level, so File items are produced only where a derived
            // collection overrides this.
            return null;
        }

        internal ObjectDefinition CreateObjectDefinition(ObjectStructure objectStructure)
        {
            // Field and File go through the overridable factory methods, while the other kinds,
            // FunctionResult included, are constructed directly here.
            switch (objectStructure)
            {
                case ObjectStructure.Check:
                    return new CheckDefinition();
                case ObjectStructure.External:
                    return new ExternalDefinition();
                case ObjectStructure.Field:
                    return CreateFieldDefinition();
                case ObjectStructure.Local:
                    return new LocalDefinition();
                case ObjectStructure.Parameter:
                    return new ParameterDefinition();
                case ObjectStructure.Group:
                    return new GroupDefinition();
                case ObjectStructure.File:
                    return CreateFileDefinition();
                case ObjectStructure.FunctionResult:
                    return new FunctionResultDefinition();
                default:
                    // Any ObjectStructure value not listed above throws ArgumentException.
                    throw new ArgumentException("unexpected objectstucture");
            }
        }

        protected override ObjectDefinition GetNextItem(XmlReader reader)
        {
            // A new empty instance is made on every call and is kept only if the reader is on its
            // start element; a null return means the next element is not an item of this
            // collection.
            ObjectDefinition item = CreateObjectDefinition(this._objectStructure);
            if (item.IsStartElement(reader))
                return item;
            return null;
        }

        #endregion


        #region XML

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // Written after the base attributes; ReadXmlAttributes restores the same value, and
            // GetNextItem then relies on it to pick the item type.
            XmlUtil.Write(writer, ObjectStructure);

        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            this._objectStructure = XmlUtil.ReadObjectStructure(reader);
        }


        const string xmlIdentifiableObjectCollection = "IdentifiableObjectCollection";

        protected override string XmlStartElementName
        {
            get { return xmlIdentifiableObjectCollection; }
        }

        #endregion

        /// <summary>
        /// The kind is ignored here: the collection counts as relevant whenever it holds at least
        /// one item, and derived classes may decide differently.
        /// </summary>
        internal virtual bool IsRelevant(ChecksumKind kind)
        {
            return Count > 0;
        }

        #region IIdentifiableObjectCollection Members

        /// <summary>
        /// Explicit interface member that forwards to the inherited Count.
        /// </summary>
        int IIdentifiableObjectCollection.Count
        {
            get { return Count; }
        }

        #endregion
    }
}
