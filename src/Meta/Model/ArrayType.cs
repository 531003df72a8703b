/*
 * Models an array type as a composed type whose index type sits in child slot 1, next to the
 * member type that the base class handles. The index type is written and read as an IndexType
 * element placed before the base elements. It takes the array's definitions context whenever it is
 * set and whenever the array's context changes. Validation adds errors for a null, ill-defined or
 * non-index index type, and for a member type that is a set, either directly or through a chain of
 * name types.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
    public class ArrayType : ComposedType, IArrayType
    {
        #region Members
        /// <summary>
        /// Reads and writes child slot 1 of the shared children list; a stored child that is not a
        /// BlaiseType reads back as null.
        /// </summary>
        protected BlaiseType indexType
        {
            get { return _children.GetItem(1) as BlaiseType; }
            set { _children.SetItem(1, value); }
        }

        private const string XmlIndexTypeName = "IndexType";
        #endregion

        #region Constructors

        public ArrayType()
            : base()
        {
        }

        #endregion Constructors

        #region IArrayType interface

        public override TypeStructure TypeStructure
        {
            get
            {
                return TypeStructure.Array;
            }
        }

        /// <summary>
        /// Gets/sets the type of index for this array type. Setting this type sets the definitions context to the context of this index type as well.
        /// </summary>
        public virtual IBlaiseType IndexType
        {
            get
            {
                return indexType;
            }
            set
            {
                // An IBlaiseType that is not a BlaiseType becomes null here and clears the slot.
                // The context is then passed only to a non-null index type, so it resolves names
                // in the same definitions as the array.
                indexType = value as BlaiseType;
                if (indexType != null)
                {
                    indexType.SetDefinitionsContext(DefinitionsContext);
                }
            }
        }

        #endregion IArrayType interface

        #region IXmlMetaSerializable interface

        /// <summary>
        /// The IndexType element is emitted first, and only when an index type exists, so
        /// ReadXmlElements can test for it before handing the rest to the base class.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            if (indexType != null)
            {
                writer.WriteStartElement(XmlIndexTypeName);
                indexType.WriteXml(writer, settings);
                writer.WriteEndElement();
            }
            base.WriteXmlElements(writer, settings);
        }

        protected internal override Boolean ReadXmlElements(XmlReader reader)
        {
            Boolean wasParsed = false;
            if (reader.IsStartElement(XmlIndexTypeName))
            {
                wasParsed = true;
                reader.ReadStartElement();
                indexType = MetaFactory.ReadBlaiseType(reader, false) as BlaiseType;
                reader.ReadEndElement();
            }

            // The base reader runs whether or not IndexType was found; the result is true when
            // either part consumed an element.
            return base.ReadXmlElements(reader) | wasParsed;
        }

        #endregion

        #region IComposedType Members

        /// <summary>
        /// Gets the composed type object representing this composed type object or this type if it already is a composed type object.
        /// </summary>
        public override IComposedType GetComposedType()
        {
            return this;
        }

        #endregion

        #region IBlaiseType Members

        //Return false
        public override Boolean IsValueType
        {
            // Arrays report false here, so by the IBlaiseType meaning of IsValueType they cannot
            // serve as the type of an extension type.
            get { return false; }
        }

        #endregion

        #region IMetaObject Members

        public override String ToString()
        {
            if (MemberType != null)
            {
                String repr = "ARRAY[";
                if (IndexType != null)
                {
                    repr += IndexType.ToString();
                }
                return repr + "] OF " + MemberType.ToString();
            }
            return base.ToString();
        }

        /// <summary>
        /// Sets the definitions context for this array to the specified definitions context and for the members (and index type, if any) to the context for this metaobject's definitions context. 
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            if (IndexType != null)
                indexType.SetDefinitionsContext(value);
        }

        /// <summary>
        /// Follows name types to their defined types recursively, so a name chain ending in a set
        /// type is reported like a direct set member; a null type, or a name with no defined type,
        /// ends the check with no error.
        /// </summary>
        private void ValidateMemberType(IBlaiseType type)
        {
            if (type != null)
            {
                switch (type.TypeStructure)
                {
                    case TypeStructure.Set:
                        {
                            ValidationError valEx = new ValidationError
                                (
                                    "Array of sets not allowed.",
                                    "msgSetArrayNotAllowed"
                                );
                            ValidationErrors.Add(valEx);
                            break;
                        }
                    case TypeStructure.Name:
                        {
                            INameType type1 = type as INameType;
                            ValidateMemberType(type1.DefinedType);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Function Validate() SHOULD be defined by objects that implement IValidatable.
        /// </summary>
        internal override void Validate(bool skipTexts)
        {
            base.Validate(skipTexts);

            // ValidateChild returns true only when it added no errors, so IsIndexType is read only
            // for a non-null, well-defined index type.
            if (ValidateChild(indexType, XmlIndexTypeName, 1, skipTexts) && !IndexType.IsIndexType)
            {
                ValidationError valEx = new ValidationError
                    (
                        "Invalid index type.",
                        "msgInvalidIndexType"
                    );
                ValidationErrors.Add(valEx);
            }

            ValidateMemberType(MemberType);
        }

        #endregion
    }
}
