namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using PritaNor.Blaise.Meta.Runtime;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using PritaNor.Blaise.Meta.Model;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;
    using ChecksumKind = PritaNor.Blaise.Meta.Runtime.ChecksumKind;

    /// <summary>
    /// This type represents the Blaise Array type.
    /// The base type of an array must have a range in its own definition (integer or enumeration)
    /// so that an array can have a range defined on its own datatype (in the object definition), which modifies the range of its index type.
    /// </summary>
    internal class ArrayType : ComposedType, IArrayType
    {
        #region fields and properties

        /// <summary>
        /// Typed as BaseTypeName so it can be serialized and checksummed; the setter stores null
        /// for any other IBaseTypeName.
        /// </summary>
        private BaseTypeName _indexType;

        public IBaseTypeName IndexType
        {
            get { return _indexType; }
            internal set { _indexType = value as BaseTypeName; }
        }

        #endregion

        #region (de)serialization

        private const string xmlIndexType = "IndexType";

        #endregion

        #region overrides

        public override TypeStructure TypeStructure
        {
            [ExcludeFromCodeCoverage]
            get { return TypeStructure.Array; }
        }

        /// <summary>
        /// Arrays carry no attributes of their own, so none are read here.
        /// </summary>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // The index type is wrapped in its own IndexType element, written after the base
            // elements; reading must follow the same order.
            reader.ReadStartElement(xmlIndexType);
            _indexType = BaseTypeName.ReadTypeName(reader);
            reader.ReadEndElement();
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteStartElement(xmlIndexType);
            _indexType.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            // Library checksums and names of non-local types hash only the name; a local index
            // type is hashed through its full definition so changes to it alter the checksum.
            if (IsLibraryChecksum(kind) || !IsLocalTypeName(_indexType))
            {
                _indexType.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            }
            else
            {
                // A local name that does not resolve, or resolves to a type without
                // IUpdateChecksum, adds nothing.
                IUpdateChecksum o = MetaEntity.GetType(_indexType) as IUpdateChecksum;
                if (o != null)
                {
                    // The index type is not treated as inside a wrapped type.
                    o.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
                }
            }
        }

        #endregion

    }
}
