/*
 * Turns a validated model library into a runtime library and back from XML. Init copies roles,
 * type and block definitions and texts, then derives the type and data checksums from the name and
 * the types. GetType resolves library, system and extended type names against that content, and
 * GetExtendedType wraps the result with special answer settings. The XML overrides write the
 * checksum attributes, then texts, roles and types, and PreparedLibraryAhead lets a reader pick
 * this class from the start element name before reading.
 */
#region using

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using IRoleCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleCollection;
using ISpecialAnswerSettingCollection = PritaNor.Blaise.Meta.Runtime.Types.ISpecialAnswerSettingCollection;
using ITextCollection = PritaNor.Blaise.Meta.Runtime.Texts.ITextCollection;
using RoleCollection = PritaNor.Blaise.Meta.Runtime.Texts.RoleCollection;
using TextCollection = PritaNor.Blaise.Meta.Runtime.Texts.TextCollection;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;
using IArrayType = PritaNor.Blaise.Meta.Runtime.Types.IArrayType;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;
using ITypeDefinition = PritaNor.Blaise.Meta.Model.ITypeDefinition;
using IValueType = PritaNor.Blaise.Meta.Runtime.Types.IValueType;


#endregion

namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// A prepared library holds its own texts, roles and types, and carries checksums computed at
	/// Init or read back from XML.
	/// </summary>
	internal class PreparedLibrary : PreparedMetaEntity, IPreparedLibrary
	{
		/// <summary>
		/// The same name serves as XmlStartElementName when writing and as the test in
		/// PreparedLibraryAhead, so a written library is always recognised on reading.
		/// </summary>
		private const string xmlPreparedLibrary = "PreparedLibrary";
        /// <summary>
        /// Attribute names in the XML format. Changing them makes previously written libraries
        /// unreadable.
        /// </summary>
        private readonly string xmlTypeChecksum = "TypeChecksum";
        private readonly string xmlDataChecksum = "DataChecksum";
		/// <summary>
		/// Both checksum fields stay null until Init computes them or ReadXmlAttributes reads them.
		/// </summary>
		private string _typeChecksum;
		private string _dataChecksum;
		private TextCollection _texts;
		private RoleCollection _roles;

        /// <summary>
        /// parameterless constructor needed for XmlSerialization
        /// </summary>
        internal PreparedLibrary()
        {
            // The text collection is created here with this library as its owner, and is filled
            // later by AddTexts or ReadXml.
            _texts = new TextCollection();
            _texts.MetaEntity = this;
            _roles = new RoleCollection();
        }

        internal override void AddTexts(IMetaEntity oldMetaEntity)
        {
            // Init calls this after the type and block definitions are added, so the texts are
            // present before the checksums are computed.
            _texts.Init(oldMetaEntity.Texts);
        }

		/// <summary>
		/// Returns null for a null type name and for any kind of type name other than library,
		/// system or extended.
		/// </summary>
		public override IBaseType GetType(IBaseTypeName typeName)
		{
            if (typeName != null)
            {
                switch (typeName.TypeNameStructure)
                {
                    case TypeNameStructure.Library:
                        ILibraryTypeName name = typeName as ILibraryTypeName;
                        // The lookup uses only the type structure and the name, within this
                        // library's own types.
                        return GetTypes().GetType(name.TypeStructure, name.Name);

                    case TypeNameStructure.System:
                        // System types come from the shared TypeContext rather than from this
                        // library's types.
                        return TypeContext.GetType(typeName as ISystemTypeName);

                    case TypeNameStructure.Extended:
                        IExtendedTypeName name2 = typeName as IExtendedTypeName;

                        // The inner name is resolved through this same method, so an extended name
                        // wrapping a library name returns that library type, wrapped only when
                        // settings or a set name are given.
                        IBaseType obtainedType = GetType(name2.TypeName);

                        if (obtainedType == null || (name2.SpecialAnswerSettings.IsEmpty && string.IsNullOrEmpty(name2.SpecialAnswerSetName)))
                        {
                            return obtainedType;
                        }
                        else
                        {
                            return GetExtendedType(obtainedType, name2.SpecialAnswerSettings, name2.SpecialAnswerSetName);
                        }
                }
            }

			// Datamodel type names and any unmatched structure land here.
			return null;
		}

        private IBaseType GetExtendedType(IBaseType obtainedType, ISpecialAnswerSettingCollection settings, string specialAnswerSetId)
        {
            switch (obtainedType.TypeStructure)
            {
                case TypeStructure.Array:
                    // Arrays and sets keep this library as their scope, so their element types
                    // resolve through this library's GetType.
                    return new WrappedArrayType(obtainedType as IArrayType, settings, null, this, specialAnswerSetId);

                case TypeStructure.Set:
                    return new WrappedSetType(obtainedType as ISetType, settings, null, this, specialAnswerSetId);

                default:
                    if (obtainedType is IValueType)
                    {
                        return WrappedValueType.Create(obtainedType as IValueType, settings, specialAnswerSetId);
                    }
                    else
                    {
                        return obtainedType;
                    }
            }
        }
		#region IXmlSerializable

        protected override string XmlStartElementName
        {
            get { return xmlPreparedLibrary; }
        }

		internal static bool PreparedLibraryAhead(XmlReader reader)
		{
			// IsStartElement first moves the reader to content, so leading whitespace or a
			// declaration may be consumed even when the test fails.
			return reader.IsStartElement(xmlPreparedLibrary);
		}

		/// <summary>
		/// Missing attributes leave the checksums null.
		/// </summary>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			
			// GetAttribute returns null for a missing attribute.
			TypeChecksum = reader.GetAttribute(xmlTypeChecksum);
			DataChecksum = reader.GetAttribute(xmlDataChecksum);
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			writer.WriteAttributeString(xmlTypeChecksum, TypeChecksum);
			writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

            _texts.WriteXml(writer);
            _roles.WriteXml(writer);
            GetTypes().WriteXml(writer);
		}

        /// <summary>
        /// Elements must be read in the same order WriteXmlElements writes them: texts, roles, then
        /// types.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            _texts.ReadXml(reader);
            _roles.ReadXml(reader);
            GetTypes().ReadXml(reader);
        }
		#endregion
		
        internal void Init(ILibrary oldLibrary)
		{
			base.Init(oldLibrary);
            // Roles are copied before the definitions, and texts only after them, through
            // AddTexts.
            _roles.Init(oldLibrary.Roles);
            // Only type and block definitions are copied. Any other kind of definition is skipped.
            foreach (IMetaDefinition definition in oldLibrary.Definitions)
			{
				switch (definition.DefinitionStructure)
				{
					case DefinitionStructure.Type:
						// Type and block definitions go into the same type collection, so GetType
						// finds both kinds by structure and name.
						GetTypes().Add(definition as ITypeDefinition);
						break;
					case DefinitionStructure.Block:
						GetTypes().Add(definition as IBlockDefinition);
						break;
				}
			}
            AddTexts(oldLibrary);
			// Checksums are computed last, once types and texts are present. Both kinds include
			// the library name.
			TypeChecksum = ComputeChecksum(ChecksumKind.LibraryType);
			DataChecksum = ComputeChecksum(ChecksumKind.LibraryData);
		}

		internal string ComputeChecksum(ChecksumKind kind)
		{
			Checksum checksum = new Checksum();
            // The name goes in first and the types after it, so two libraries with identical types
            // but different names give different checksums. The kind decides which parts of the
            // types are counted.
            checksum.Next(Name);
            GetTypes().UpdateChecksum(checksum, kind);
			return checksum.ToString();
		}

		#region IPreparedLibrary Members

		public override EntityStructure EntityStructure
		{
			get { return EntityStructure.Library; }
		}

		/// <summary>
		/// Local type names are qualified with this library's name.
		/// </summary>
		public override UserTypeName CreateLocalTypeName(string typeName, TypeStructure typeStructure)
		{
			// For example, a type "T" created in library "L" gets the name T with library L, which
			// is the form GetType's library case resolves.
			return new LibraryTypeName(typeStructure) { Name = typeName, Library = Name };
		}

		public string TypeChecksum
		{
			get { return _typeChecksum; }
			internal set { _typeChecksum = value; }
		}

		public string DataChecksum
		{
			get { return _dataChecksum; }
			internal set { _dataChecksum = value; }
		}

		public override ITextCollection Texts
		{
			get { return _texts; }
		}

		public override IRoleCollection Roles
		{
			get { return _roles; }
		}
		#endregion
	}
}
