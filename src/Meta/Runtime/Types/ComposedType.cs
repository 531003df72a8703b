/*
 * Base for types built over one member type. It stores the member type name and writes it as a
 * MemberType element that wraps the name's own XML. For library checksum kinds, or when the member
 * type is not local to this type's meta entity, the name itself feeds the checksum. Otherwise the
 * local type it names is looked up and updates the checksum.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal abstract class ComposedType : BaseType, IComposedType
    {
        #region private fields
        private BaseTypeName _memberType;
        private const String xmlMemberType = "MemberType";
        #endregion

        #region Methods for implementation of ComposedType

        public IBaseTypeName MemberType
        {
            get
            {
                return this._memberType;
            }
            internal set
            {
                // A value that is not a BaseTypeName is stored as null.
                this._memberType = value as BaseTypeName;
            }
        }

        #endregion

        #region Model/Xml serialization/deserialization Methods

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // The member type name sits inside a MemberType element, and ReadStartElement throws
            // if the reader is not positioned on it.
            reader.ReadStartElement(xmlMemberType);
            this._memberType = BaseTypeName.ReadTypeName(reader);
            reader.ReadEndElement();
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteStartElement(xmlMemberType);
            this._memberType.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion

        #region ComposedType support Methods

        internal Boolean IsLocalTypeName(BaseTypeName typeName)
        {
            return typeName.IsLocalTypeName(this.MetaEntity);
        }

        /// <summary>
        /// True only for the LibraryType and LibraryData kinds.
        /// </summary>
        internal static Boolean IsLibraryChecksum(ChecksumKind kind)
        {
            return kind == ChecksumKind.LibraryType ||
                kind == ChecksumKind.LibraryData;
        }

        #endregion

        #region IUpdateChecksum Members

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            if (IsLibraryChecksum(kind) || !this.IsLocalTypeName(this._memberType))
            {
                this._memberType.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            }
            else
            {
                // A local type that does not implement IUpdateChecksum adds nothing. A type that
                // does is called with isInsideWrappedType set to false.
                var update = this.MetaEntity.GetType(_memberType) as IUpdateChecksum;
                if (update != null)
                {
                    update.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
                }
            }
        }
        #endregion

    }
}
