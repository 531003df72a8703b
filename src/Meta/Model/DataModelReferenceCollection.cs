/*
 * Provides the collection of data model references plus field property definitions and their
 * collection. The reference collection only fixes its XML element name and creates a
 * DataModelReference for each item. A field property definition holds one type in child slot 0 and
 * a data kind that is written as an XML attribute. Its validation accepts only value types that
 * allow no special answers, and adds stricter rules for a property named IsVisited. The definition
 * collection rebuilds itself from consecutive FieldPropertyDefinition elements.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using System.Diagnostics.CodeAnalysis;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// A collection of data model references.
    /// </summary>
[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    internal class DataModelReferenceCollection : MetaFileReferenceCollection<IDataModel>, IDataModelReferenceCollection
    {
        #region constructor
        internal DataModelReferenceCollection()
        {
        }
        #endregion

        #region overrides of PersistedCollectionBase
        protected internal override string XmlStartElementName
        {
            get { return "UsedDataModels" ; }
        }

        /// <summary>
        /// Creates a DataModelReference for each new item, so every entry of this collection
        /// resolves to a data model file reference.
        /// </summary>
        protected override MetaFileReference<IDataModel> CreateItem()
        {
            return new DataModelReference();
        }

        #endregion
    }
    #region FieldPropertyDefinition
    /// <summary>
    /// Holds information about fieldproperties
    /// </summary>
    internal class FieldPropertyDefinition : NamedMetaObject, IFieldPropertyDefinition
    {
        private const string XmlDataKindName = "DataKind";
        private const string XmlElementName = "FieldPropertyDefinition";

        #region construction
        /// <summary>
        /// InitChildren runs first so that child slot 0 can hold the type. DataKind starts as
        /// Persistent and is replaced when attributes are read.
        /// </summary>
        internal FieldPropertyDefinition() : base()
        {
            InitChildren();
             DataKind = FieldPropertyDataKind.Persistent;
        }
        #endregion

        #region IFieldPropertyDefinition Members

        /// <summary>
        /// The setter passes the definitions context on to any type assigned, so the type can
        /// resolve names the same way its owner does.
        /// </summary>
        private BlaiseType type
        {
            get { return _children.GetItem(0) as BlaiseType; }
            set { _children.SetItem(0, value);
            if (value != null)
                value.SetDefinitionsContext(DefinitionsContext);}
        }
     
        public IBlaiseType BlaiseType
        {
            get { return type ; }
            // The as cast stores null for any IBlaiseType that is not a BlaiseType, which leaves
            // the property without a type.
            set { type = value as BlaiseType ; }
        }

        public FieldPropertyDataKind DataKind { get; set; }

        #endregion

       #region overrides of MetaObject
        /// <summary>
        /// Example for a property named IsVisited: TBoolean passes directly. An enumeration coded 0
        /// and 1 passes. Codes 1 and 2 fail with msgExpectedCode and value 0, and three categories
        /// fail with msgExpectedCategoryCount and value 2. Each failed check adds one error and
        /// stops.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (ValidateChild(BlaiseType, "BlaiseType", 0))
            {
            if (!BlaiseType.IsValueType)
                {
                    ValidationError ve_Numeric = new ValidationError("Type not allowed", 0, "msgTypeNotAllowed");
                    _validationErrors.Add(ve_Numeric);
                    return;
                }
                // A property is rejected when any type definition reached through its chain of
                // name types allows special answers.
                if (!TypeDisallowsSpecialAnswers(BlaiseType))
                {
                    ValidationError ve_Numeric = new ValidationError("Attributes not allowed", 0, "msgAttributesNotAllowed");
                    _validationErrors.Add(ve_Numeric);
                    return;
                }

                if ("IsVisited".Equals(Name, StringComparison.OrdinalIgnoreCase))
                {
                    
                    IBlaiseType bt = BlaiseType;
                    bool b = true;
                    // A name type is first compared against TBoolean by name, and only otherwise
                    // unfolded to the underlying type, so that an enumeration behind a type name
                    // is checked as one.
                    if (BlaiseType.TypeStructure == TypeStructure.Name)
                    {
                        INameType nameType = BlaiseType as INameType;
                        if ("TBoolean".Equals(nameType.Name))
                            return;
                        
                        bt = TypeUtils.Unfold(BlaiseType);
                    }
                    
                    b = bt.TypeStructure == TypeStructure.Enumeration;
                    string code = "msgEnumerationTypeExpected";
                    string msg = "Enumeration Type expected";
                    object v = null;
                    if (b)
                    {
                        ICategoryCollection<IBaseCategory> cats = ((IEnumerationType)bt).Categories;
                        b = cats.Count == 2;
                        if (b)
                        {
                            // now check legal categories
                            for (int i = 0; b && i < cats.Count; i++)
                            {
                                // Category codes must equal their position: the first category
                                // must be coded 0 and the second 1. The loop stops at the first
                                // mismatch and reports the code it expected.
                                b = cats[i].Code == i;
                                if (!b)
                                {
                                    code = "msgExpectedCode";
                                    v = i;
                                    msg = string.Format("Code {0} expected", v);
                                }
                            }
                        }
                        else
                        {
                            code = "msgExpectedCategoryCount";
                            v = 2;
                            msg = string.Format("{0} Categories expected", v);
                        }
                    }
                         if (!b)
                        {
                            // When v is set, it carries the expected code or category count into
                            // the error as a parameter next to the formatted message.
                            ValidationError ve_EnumType = v != null ? new ValidationError(msg, 0, code, v) : new ValidationError(msg, 0, code);
                            _validationErrors.Add(ve_EnumType);
                        }
                }
            }
        }

        /// <summary>
        /// Example: name type A is defined as name type B, and B is defined as an integer. A's
        /// definition is checked, then B's, and the integer, which is not a name type, ends the
        /// recursion with true.
        /// </summary>
        private static bool TypeDisallowsSpecialAnswers(IBlaiseType bt)
        {
            INameType nt = bt as INameType;
            if (nt == null)
                return true;
            if (AllowsSpecialAnswers(nt.Definition as ITypeDefinition))
                return false;

            return TypeDisallowsSpecialAnswers(nt.DefinedType);

        }

        /// <summary>
        /// A definition allows special answers when its settings name a non-empty special answer
        /// set. Otherwise the decision is left to TypedMetaDefinition. A null definition allows
        /// none.
        /// </summary>
        private static bool AllowsSpecialAnswers(ITypeDefinition typeDef)
        {
            if (typeDef != null)
            {
                SpecialAnswerSettingCollection c = typeDef.SpecialAnswerSettings as SpecialAnswerSettingCollection; 
                if (c != null)
                {
                    if (!string.IsNullOrEmpty(c.SpecialAnswerSetName))
                        return true;
                }
                return TypedMetaDefinition.TypeDefinitionAllowsSpecialAnswers(typeDef);
            }
            return false;
        }

        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlAttributes(writer, settings);
            // The data kind is stored by its enum member name, and ReadXmlAttributes parses it
            // back by that name.
            writer.WriteAttributeString(XmlDataKindName, Enum.GetName(typeof(FieldPropertyDataKind), DataKind));
        }

        protected internal override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            // The attribute must be present and must name a FieldPropertyDataKind member, or
            // Enum.Parse throws and the read fails.
            DataKind = (FieldPropertyDataKind)Enum.Parse(typeof(FieldPropertyDataKind), reader.GetAttribute(XmlDataKindName));
        }


        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);
            // The type element is written only when a type is set; reading treats that element as
            // optional.
            if (BlaiseType != null)
            {
                ((IMetaObject)BlaiseType).WriteXml(writer, settings);
            }
        }
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            // read children
            bool hasChildElements = base.ReadXmlElements(reader);

            type = MetaFactory.ReadBlaiseType(reader, true) as BlaiseType;

            // Reports child content when the base read found elements or a type was read.
            return hasChildElements || type != null;

        }

        protected internal static bool ReadStartElement(XmlReader reader)
        {
            // Only checks whether the reader is at a FieldPropertyDefinition element and does not
            // consume it. The collection uses this as its loop test.
            return reader.IsStartElement(XmlElementName);
        }

        protected internal override string XmlStartElementName
        {
            get {  return XmlElementName; }
        }

        #endregion
    }
    #endregion
    #region  FieldPropertyDefinitionCollection
    internal class FieldPropertyDefinitionCollection : IdentifiableMetaObjectCollection<FieldPropertyDefinition, IFieldPropertyDefinition>, IFieldPropertyDefinitionCollection
    {
        protected internal override string XmlStartElementName
        {
            get { return "FieldPropertyDefinitionCollection"; }
        }

        /// <summary>
        /// Existing items are cleared first, then one definition is read and added per consecutive
        /// matching element. The method returns whether at least one was read, so an empty element
        /// yields false.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            Clear();
            while (FieldPropertyDefinition.ReadStartElement(reader))
            {
                FieldPropertyDefinition fpd = new FieldPropertyDefinition();
                fpd.ReadXmlContent(reader);
                Add(fpd);
            }
            return this.Count > 0;
        }

        /// <summary>
        /// VerifyKey runs on the name before anything is created. The returned definition is the
        /// instance added to the collection, with DataKind Persistent and no type yet.
        /// </summary>
        public IFieldPropertyDefinition Add(string name)
        {
            VerifyKey(name);
            FieldPropertyDefinition fpd = new FieldPropertyDefinition();
            fpd.Name = name;
            this.Add(fpd);
            return fpd;
        }

        #region construction
        public FieldPropertyDefinitionCollection()
            : base()
        {
        }
        #endregion
    }
    #endregion
}
