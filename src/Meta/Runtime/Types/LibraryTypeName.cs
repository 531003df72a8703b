/*
 * Holds the name of a user-defined type that lives in a library. It stores the library name next
 * to the type name and structure inherited from UserTypeName. The library is written and read as
 * one extra XML attribute, and it is fed into the data and rules checksums.
 */
using PritaNor.Blaise.Meta.Model;
using System.Xml;
using RuntimeDefinitions = PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class LibraryTypeName : UserTypeName, ILibraryTypeName
    {
        private const string xmlLibrary = "Library";
        private string _library;

        internal LibraryTypeName() { }

        internal LibraryTypeName(TypeStructure typeStructure)
          : base(typeStructure) { }

        /// <summary>
        /// Copies the library and name from the model type. Any name that has a block type gets the
        /// BlockName structure. Otherwise the structure comes from the defined type.
        /// </summary>
        internal void Init(INameType nameType)
        {
            Library = nameType.Library;
            Name = nameType.Name;
            if (nameType.BlockType != null)
                SetTypeStructure(RuntimeDefinitions.TypeStructure.BlockName);
            else
                SetTypeStructure(RuntimeDefinitions.TypeName.GetTypeStructure(nameType.DefinedType));
        }

        #region ILibraryTypeName Members

        public override TypeNameStructure TypeNameStructure
        {
            get { return TypeNameStructure.Library; }
        }

        public string Library
        {
            get { return _library; }
            internal set { _library = value; }
        }

        #endregion;

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlLibrary, Library);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            // When the attribute is absent, GetAttribute returns null, so Library becomes null.
            Library = reader.GetAttribute(xmlLibrary);
        }

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            // The library is hashed after the base fields, and only for the data and rules kinds.
            // Other checksum kinds are unaffected by which library a type comes from.
            if ((kind == ChecksumKind.Data) ||
                (kind == ChecksumKind.Rules))
                checksum.Next(Library);
        }
    }
}
