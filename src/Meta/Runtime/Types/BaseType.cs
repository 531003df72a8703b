namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;

    /// <summary>
    /// This type represents the the built-in data types that come with Blaise for the Blaise Language.
    /// </summary>
    internal abstract class BaseType : MetaEntityItem, IBaseType, IUpdateChecksum
    {
        /// <summary>
        /// Creates the base type announced by the current element of the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        internal static BaseType BaseTypeAhead(XmlReader reader)
        {
            // Returns null when the reader is not on a BaseType element; the TypeStructure
            // attribute must hold an enum name or Enum.Parse throws.
            if (reader.IsStartElement(xmlBaseType))
            {
                return TypeFactory.CreateBaseType(
                    (TypeStructure)Enum.Parse(typeof(TypeStructure), reader.GetAttribute(xmlTypeStructure)));
            }
            return null;
        }

        /// <summary>
        /// Gets the structure of this BaseType.
        /// </summary>
        public abstract TypeStructure TypeStructure
        {
            get;
        }

        #region (de)serialization

        /// <summary>
        /// XML elemtent name of this object in the serialization.
        /// </summary>
        protected override string XmlStartElementName
        {
            get { return xmlBaseType; }
        }

        private const string xmlBaseType = "BaseType";
        private const string xmlTypeStructure = "TypeStructure";

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // The enum name, not its number, is written so BaseTypeAhead can parse it back.
            writer.WriteAttributeString(xmlTypeStructure, Enum.GetName(typeof(TypeStructure), TypeStructure));
        }

        #endregion

        #region BaseMetaEntityItem overrides

        internal virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            // Only data and rules checksums include the structure; other kinds add nothing at this
            // level.
            if (kind == ChecksumKind.Data || kind == ChecksumKind.Rules)
            {
                checksum.Next((uint)TypeStructure);
            }
        }

        #endregion

        void IUpdateChecksum.UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
        }
    }
}
