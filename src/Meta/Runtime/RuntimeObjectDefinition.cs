/*
 * Defines the runtime object definitions in three layers. A named base writes its Name attribute
 * and feeds it into a checksum. A typed layer adds a type name and the element types of nested
 * arrays. Parameter definitions add usage and extra XML attributes. Create maps ObjectStructure
 * values to concrete definition classes. Checksum updates chain down the layers: the name first,
 * then the type, then the parameter usage. Information objects pair a typed definition with an
 * index, so callers can walk nested array element types one level at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Model;

using PritaNor.Blaise.Shared.Collections;
using IArrayType = PritaNor.Blaise.Meta.Runtime.Types.IArrayType;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Generic Object Definition
    /// </summary>
    public abstract class ObjectDefinition : MetaEntityItem, IObjectDefinition, IObjectInformation, IIdentifiableObject
    {
        /// <summary>
        /// variable version or the name attribute
        /// </summary>
        private string _name;

        /// <summary>
        /// xml serialization constant
        /// </summary>
        private const string xmlName = "Name";

        /// <summary>
        /// Metod that can create an ObjectDefinition bases on the objectstructure
        /// </summary>
        /// <param name="objectStructure">type of the desired instance</param>
        /// <returns>concrete ObjectDefinition object as IObjectDefinition</returns>
        internal static ObjectDefinition Create(ObjectStructure objectStructure)
        {
            // Each listed ObjectStructure value maps to a new empty definition; any other value
            // throws ArgumentException.
            switch (objectStructure)
            {
                case ObjectStructure.Check:
                    return new CheckDefinition();
                case ObjectStructure.External:
                    return new ExternalDefinition();
                case ObjectStructure.Field:
                    return new FieldDefinition();
                case ObjectStructure.Local:
                    return new LocalDefinition();
                case ObjectStructure.Parameter:
                    return new ParameterDefinition();
                case ObjectStructure.Group:
                    return new GroupDefinition();
                case ObjectStructure.Constant:
                    return new ConstantDefinition();
                default:
                    throw new ArgumentException("unexpected objectstucture");
            }
        }

        /// <summary>
        /// get the objectstructure from the actual instance
        /// </summary>
        public abstract ObjectStructure ObjectStructure { get; }

        /// <summary>
        /// xml start element
        /// </summary>
        protected override string XmlStartElementName
        {
            get { return "ObjectDefinition"; }
        }

        /// <summary>
        /// get/set name (used internally Only!)
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            internal set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Public counterpart of the internal Name setter; it writes the same field.
        /// </summary>
        public void SetName(string value)
        {
            _name = value;
        }

        /// <summary>
        /// writing the name attribute
        /// </summary>
        /// <param name="writer">xml write stream</param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlName, Name);
        }

        /// <summary>
        /// reading the name attribute
        /// </summary>
        /// <param name="reader">xml read stream</param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // A missing Name attribute leaves Name null.
            Name = reader.GetAttribute(xmlName);
        }

        /// <summary>
        /// update the checksum
        /// </summary>
        /// <param name="checksum">checksum instance</param>
        /// <param name="kind">option data or rules checksum</param>
        /// <param name="hasSpecialAnswers">checksum of the special answers</param>
        public virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            //	no data for the checksum
            checksum.Next(Name);
        }

        /// <summary>
        /// Key is the Name, so keyed collections index definitions by name.
        /// </summary>
        public string Key
        {

            get { return this.Name; }
        }

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Describes one level of a TypedObjectDefinition's type by index; all data is read live from
    /// the owner.
    /// </summary>
    public abstract class TypedObjectInformation : ITypedObjectInformation
    {
        private int _index;
        protected int Index
        {
            get { return _index; }
        }

        protected abstract TypedObjectDefinition Owner
        {
            get;
        }

        protected TypedObjectInformation(int index)
        {
            _index = index;
        }

        /// <summary>
        /// Index 0 is the element type of the owner's own array type, index 1 the element of that
        /// element, and so on; a negative index gives the owner's own type.
        /// </summary>
        public IBaseTypeName TypeName
        {
            get 
            {
                return Owner.GetType(_index);
            }
        }

        public ObjectStructure ObjectStructure
        {
            get 
            {
                return Owner.ObjectStructure;
            }
        }

        /// <summary>
        /// Steps one level deeper only while the current type is an array, so a non-array element
        /// ends the walk with null. Example: for an array of arrays of integer, index 0 is the
        /// inner array, so this returns information for index 1, the integer.
        /// </summary>
        public ITypedObjectInformation GetItemInformation()
        {
            if (TypeName.TypeStructure == TypeStructure.Array)
                return Owner.GetObjectInformation(Index + 1);
            else
                return null;
        }

        #region IMetaEntityItem Members

        public IBasePreparedMetaEntity MetaEntity
        {
            get
            {
                return Owner.MetaEntity;
            }
            // Setting passes through to the owner, so every information object of that owner sees
            // the change; a value that is not a PreparedMetaEntity becomes null.
            set
            {
                Owner.MetaEntity = value as PreparedMetaEntity;
            }
        }

        #endregion
    }

    internal class ParameterDefinition : TypedObjectDefinition, IParameterDefinition
    {
        #region Variables
        private ParameterUsage _usage;

        private string _usedDatamodelName;

        private bool _isGenerated;

        #endregion
        #region xml serialization constants

        private const string xmlUsage = "Usage";

        private const string xmlUsedDatamodelName = "UsedDatamodelName";

        private const string xmlIsGenerated = "IsGenerated";

        #endregion
        /// <summary>
        /// object structure of the datamodel
        /// </summary>
        public override ObjectStructure ObjectStructure
        {
            get { return ObjectStructure.Parameter; }
        }

        /// <summary>
        /// Entry in or outgoing parameter
        /// </summary>
        public ParameterUsage Usage
        {
            get
            {
                return _usage;
            }

            internal set
            {
                _usage = value;
            }
        }

        /// <summary>
        /// In being outside scope element  Only!
        /// </summary>
        public bool IsGenerated
        {
            get
            {
                return _isGenerated;
            }

            internal set
            {
                _isGenerated = value;
            }
        }

        /// <summary>
        /// With outside scope parameters; the name of the datamodel, the parameter belongs to
        /// </summary>
        public string UsedDatamodelName
        {
            get
            {
                return _usedDatamodelName;
            }

            internal set
            {
                _usedDatamodelName = value;
            }
        }




        /// <summary>
        /// Copy initialisation of ParameterDefinition
        /// </summary>
        /// <param name="oldParameter"></param>
        internal void Init(Model.IParameterDefinition oldParameter)
        {
            // Converts between the model and runtime ParameterUsage enums by member name, so a
            // name missing from the runtime enum makes Enum.Parse throw.
            Usage = (ParameterUsage)Enum.Parse(typeof(ParameterUsage), Enum.GetName(typeof(Model.ParameterUsage), oldParameter.Usage));
        }

        /// <summary>
        /// xml write initialisation
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // Usage is always written, as its enum member name.
            writer.WriteAttributeString(xmlUsage, Enum.GetName(typeof(ParameterUsage), Usage));

            // Optional attributes are left out when empty or false, and ReadXmlAttributes maps
            // their absence back to null and false.
            if (!String.IsNullOrEmpty(UsedDatamodelName))
                writer.WriteAttributeString(xmlUsedDatamodelName, UsedDatamodelName);

            if (IsGenerated)
                writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(IsGenerated));
        }

        /// <summary>
        /// xml read initialisation
        /// </summary>
        /// <param name="reader"></param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // parent attributes first!
            Usage = (ParameterUsage)Enum.Parse(typeof(ParameterUsage), reader.GetAttribute(xmlUsage));

            // Usage is read before this line, so a missing Usage attribute passes null to
            // Enum.Parse, which throws.
            UsedDatamodelName = reader.GetAttribute(xmlUsedDatamodelName);

            string attribute = reader.GetAttribute(xmlIsGenerated);

            // A missing or empty IsGenerated attribute means false; otherwise XmlConvert accepts
            // the xsd boolean forms true, false, 1 and 0.
            if (String.IsNullOrEmpty(attribute))
                _isGenerated = false;
            else
                _isGenerated = XmlConvert.ToBoolean(attribute);
        }

        public override TypedObjectInformation GetObjectInformation(int index)
        {
            return new ParameterInformation(this, index);
        }


        /// <summary>
        /// Usage is mixed in after the name and type from the base classes, so its enum value
        /// affects the checksum.
        /// </summary>
        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            checksum.Next((uint)Usage);
        }
    }

    internal class ParameterDefinitionCollection : IdentifiableSerializableMetaEntityCollection<ParameterDefinition, IParameterDefinition>, IParameterDefinitionCollection
    {

        internal ParameterDefinitionCollection()
            : base()
        {
        }

        /// <summary>
        /// A fresh definition is created just to test the start element; it is returned for
        /// reading, or null when the reader is on another element.
        /// </summary>
        protected override ParameterDefinition GetNextItem(XmlReader reader)
        {
            ParameterDefinition definition = new ParameterDefinition();
            if (definition.IsStartElement(reader))
                return definition;
            else
                return null;
        }

        /// <summary>
        /// xml start element of collection
        /// </summary>
        protected override string XmlStartElementName
        {
            get { return "ParameterDefinitionCollection"; }
        }

        /// <summary>
        /// Builds one parameter per index level of the given array type. Each parameter takes the
        /// current array's index type, then the walk moves to that array's member type. Example:
        /// for an array indexed by A whose members are arrays indexed by B, two old parameters get
        /// types A and B.
        /// </summary>
        internal void Init(IMetaDefinitionCollection oldParameters, IArrayType arrayType)
        {
            IArrayType nextArrayType = arrayType;

            foreach (IMetaDefinition definition in oldParameters)
            {
                Model.IParameterDefinition parameter = (Model.IParameterDefinition)definition;
                ParameterDefinition runtimeParameter = new ParameterDefinition() { Name = parameter.Name };

                runtimeParameter.TypeName = nextArrayType.IndexType;

                runtimeParameter.Init(parameter);
                this.Add(runtimeParameter);

                // When the member type is not an array, nextArrayType becomes null; an extra old
                // parameter after that would then throw NullReferenceException on the next pass.
                nextArrayType = this.MetaEntity.GetType(nextArrayType.MemberType) as IArrayType;
            }
        }

        int IParameterDefinitionCollection.Count
        {
            get { return this.Count; }
        }

        IParameterDefinition IParameterDefinitionCollection.this[int index]
        {
            get { return this[index]; }
        }
    }

    internal class ParameterInformation : TypedObjectInformation, IParameterInformation
    {
        private ParameterDefinition _owner;

        /// <summary>
        /// Keeps the concrete owner, so usage, datamodel name and generated flag are read live from
        /// it.
        /// </summary>
        internal ParameterInformation(ParameterDefinition owner, int index)
            : base(index)
        {
            _owner = owner;
        }

        #region IParameterInformation Members

        public ParameterUsage Usage
        {
            get 
            {
                return _owner.Usage;
            }
        }

        #endregion

        protected override TypedObjectDefinition Owner
        {
            get { return _owner; }
        }

        #region IParameterInformation Members


        public string UsedDatamodelName
        {
            get
            {
                return _owner.UsedDatamodelName;
            }
        }

        public bool IsGenerated
        {
            get
            {
                return _owner.IsGenerated;
            }
        }

        #endregion
    }
    /// <summary>
    /// Abstract Superclass of any objectdefinition with a type
    /// </summary>
    public abstract class TypedObjectDefinition : ObjectDefinition, ITypedObjectDefinition
    {
        /// <summary>
        /// type of the item
        /// </summary>
        private BaseTypeName _typeName;

        /// <summary>
        /// Element types of nested array levels. The list is created only when TypeName is an array
        /// and is filled on demand by GetType; it stays null for non-array types.
        /// </summary>
        private List<IBaseTypeName> _types;

        public abstract TypedObjectInformation GetObjectInformation(int index);

        /// <summary>
        /// Fills missing levels on demand. An index past the end first gets the type at index - 1
        /// recursively, resolves it in the meta entity as an array, and appends its member type.
        /// Example: with TypeName an array of arrays of integer, GetType(0) resolves TypeName and
        /// adds the inner array type, then GetType(1) adds integer.
        /// </summary>
        public IBaseTypeName GetType(int index)
        {
            if (index < 0)
                return TypeName;
            else if (_types == null)
                return null;
            else if (index >= _types.Count)
            {
                var arrayType = this.MetaEntity.GetType(GetType(index - 1)) as IArrayType;
                AddType(arrayType);
            }
            return _types[index];
        }

        /// <summary>
        /// The base version appends MemberType and needs a non-null array type; subclasses may
        /// override how a level is recorded.
        /// </summary>
        internal virtual void AddType(IArrayType arrayType)
        {
            _types.Add(arrayType.MemberType);
        }

        /// <summary>
        /// type of the item
        /// </summary>
        public virtual IBaseTypeName TypeName
        {
            get
            {
                return _typeName;
            }

            // Setting an array type resets the element-type cache to a new empty list, while a
            // non-array type keeps any earlier list; a value that is not a BaseTypeName becomes
            // null.
            protected internal set
            {
                _typeName = value as BaseTypeName;
                if (_typeName != null && _typeName.TypeStructure == TypeStructure.Array)
                    _types = new List<IBaseTypeName>();
            }
        }

        /// <summary>
        /// writing the inner elements
        /// </summary>
        /// <param name="writer">write stream</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // No type element is written when the type is null.
            if (_typeName != null)
                _typeName.WriteXml(writer);
        }

        /// <summary>
        /// reading the inner elements
        /// </summary>
        /// <param name="reader">read stream</param>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            // Assigns through TypeName rather than the field, so the array element-type cache is
            // set up.
            TypeName = BaseTypeName.ReadTypeName(reader);
        }

        // From TypedObjectInfo

        public ITypedObjectInformation GetItemInformation()
        {
            // Returns information for level 0, the array's element type; a non-array gives null.
            // _typeName must be set before this call.
            if (_typeName.TypeStructure == TypeStructure.Array)
                return GetObjectInformation(0);
            else
                return null;
        }

        /// <summary>
        /// For a local type, the full type definition is added to the checksum. It is resolved
        /// through hasSpecialAnswers when that is a prepared meta entity, and through MetaEntity
        /// otherwise. Other type names contribute only through BaseTypeName.UpdateChecksum.
        /// </summary>
        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);

            IBaseTypeName baseTypeName = this.TypeName;

            if (((BaseTypeName)baseTypeName).IsLocalTypeName(this.MetaEntity))
            {
                IUpdateChecksum type = (hasSpecialAnswers as IBasePreparedMetaEntity ?? this.MetaEntity).GetType(TypeName) as IUpdateChecksum;

                if (type != null)
                    type.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
            }
            else
                ((BaseTypeName)baseTypeName).UpdateChecksum(checksum, kind, hasSpecialAnswers);
        }
    }

    /// <summary>
    /// top object definition which brings item in his own scope
    /// </summary>
    public abstract class TypedObjectScopeDefinition : TypedObjectDefinition, IMetaEntityScopeItem
    {
        /// <summary>
        /// Scope in which this definition's own items live; only subclasses or code in this
        /// assembly can set it.
        /// </summary>
        private IObjectScope _objectScope;

        /// <summary>
        /// scope of the item
        /// </summary>
        public virtual IObjectScope ObjectScope
        {
            get
            {
                return _objectScope;
            }

            protected internal set
            {
                _objectScope = value;
            }
        }
    }
}
