/*
 * Models a type that refers to another type by name, optionally qualified by a library. Definition
 * resolves the name on demand: it searches the referenced library when DefinedLibrary is set and
 * the definitions context otherwise, caching the found definition and the library it came from.
 * When nothing is found, DefinedType falls back to standard types. Most type queries, value
 * checks, index bounds and special-answer settings are answered by the resolved type, following
 * chains of name types recursively. BeginValidate clears the cache so that Validate resolves the
 * name again and reports why it could not be found.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{

	public class NameType : BlaiseType, INameType
	{
		private string _name;
		private string _definedLibrary;

		private const string XmlNameName = "Name";
		private const string XmlLibraryName = "Library";

        //// cached instance variables
        private IMetaDefinition _definition;
        /// <summary>
        /// Filled by Validate only when the name is unqualified and no definition was found.
        /// </summary>
        private IEnumerationType _standardType;
		/// <summary>
		/// Library the definition was found in, written through the lookup's out parameter whenever
		/// Definition performs a lookup.
		/// </summary>
		private string _derivedLibraryName;


        #region INameType Members
		public string Name
		{
			get { return _name; }
			// Null is ignored, so the name stays a non-null string, which is empty after
			// construction.
			set
			{
				if (value != null)
				{
					_name = value;
				}
			}
		}

		public string DefinedLibrary
		{
			get { return _definedLibrary; }
			// Same null guard as Name; an empty string means the name is not qualified by a
			// library.
			set
			{
				if (value != null)
				{
					_definedLibrary = value;
				}
			}
		}
        #endregion
        
        public NameType()
        {
            _name = String.Empty;
            _definedLibrary = String.Empty;
        }


		#region BlaiseType Members
		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.Name; }
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
            writer.WriteAttributeString(XmlNameName, Name);
            // The Library attribute is written only for a qualified name, and the derived library,
            // whose read may trigger a lookup, only when the settings ask for derived info.
            if (DefinedLibrary.Length > 0)
                writer.WriteAttributeString(XmlLibraryName, DefinedLibrary);
            if (settings != null && settings.IncludeDerivedInfo)
            {
                string library = Library;
                if (!(string.IsNullOrEmpty(library)))
                    writer.WriteAttributeString("DerivedLibrary", library);
            }
		}

        protected internal override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            Name = XmlMetaConvert.GetAttribute(reader, XmlNameName);
            // The library is read straight into the field, not through the DefinedLibrary setter.
            XmlMetaConvert.GetAttributeEx(reader, XmlLibraryName, out _definedLibrary);
        }
        #endregion


        private LibraryReference LibraryRef
        {
            get
            {
                LibraryReference result = null;
                // Returns null when the main context is not a data model or the library name is
                // not among its libraries.
                IDataModel dataModel = MainContext as IDataModel;
                if (dataModel != null)
                {
                    int index = dataModel.Libraries.IndexOf(DefinedLibrary);
                    if (index >= 0)
                        result = dataModel.Libraries[index] as LibraryReference;
                }
                return result;
            }
        }

        public IMetaDefinition Definition
        {
            get
            {
                // Only a found definition is cached; a failed lookup leaves the field null and
                // runs again on the next read.
                if (_definition == null)
                {
                    // A qualified name is searched only in its named library, with no fallback to
                    // the definitions context; an unqualified one needs a definitions context, or
                    // the result stays null.
                    if (DefinedLibrary.Length > 0)
                    {
                        LibraryReference libraryRef = LibraryRef;
                        if (libraryRef != null)
                        {
                            _definition = libraryRef.GetDefinition(Name, DefinitionKind.Type, false, out _derivedLibraryName);
                        }
                    }
                    else
                    {
                        if (DefinitionsContext != null)
                        {
                            _definition = DefinitionsContext.GetDefinition(Name, DefinitionKind.Type, true, out _derivedLibraryName);
                        }
                    }
                }
                return _definition;
            }
        }

        public IBlaiseType Unfold()
        {
            IBlaiseType type = DefinedType;
            if (type == null)
            {
                // No type but a block definition means the name refers to a block, so the name
                // type itself is returned; when neither exists the name is unresolved and null is
                // returned.
                if (BlockType != null) // an empty block etc
                    return this;
                else
                    return null;
            }
            if (type.TypeStructure == TypeStructure.Name)
                return (type as INameType).Unfold(); // recursive case 
            return type;
        }

        public IBlaiseType DefinedType
        {
            get
            {
                IMetaDefinition definition = Definition;
                if (definition != null)
                {
                    // A definition that is not a type, such as a block, gives no type here;
                    // standard types are consulted only when no definition was found at all.
                    if (definition.DefinitionStructure == DefinitionStructure.Type)
                        return (definition as TypeDefinition).BlaiseType;
                    else
                        return null;
                }
                else
                    return StandardType;
            }
        }

        public string Library
        {
            get
            {
                if (DefinedLibrary.Length > 0)
                    return DefinedLibrary;
                // Reading Definition runs the lookup if needed, which sets _derivedLibraryName
                // through its out parameter.
                IMetaDefinition definition = Definition;
                return _derivedLibraryName;
            }
        }

        internal IEnumerationType StandardType
        {
            get
            {
                // TLanguage, matched without regard to case, is the data model's language type;
                // other names are looked up among the system types, and a system type that is not
                // an enumeration gives null.
                if (DatamodelContext != null && System.StringComparer.OrdinalIgnoreCase.Equals(Name, "TLanguage"))
                    return (DatamodelContext.Languages as LanguageCollection).LanguageType;
                else if (SystemContext.SystemTypes.ContainsType(Name))
                    return SystemContext.SystemTypes[Name] as IEnumerationType;
                return null;
            }
        }

        protected internal override void BeginValidate()
        {
            base.BeginValidate();
            // Clearing the cache makes the next Definition read resolve the name again against the
            // current contexts.
            _definition = null; //force validation of definition
            _derivedLibraryName = null;
        }

        internal override void Validate(bool skipTexts)
        {
            base.Validate(skipTexts);
            _definition = Definition; //validate type
            if (_definition == null) // unknown, could be a standard type
            {
                // Only an unqualified name may fall back to a standard type.
                if (DefinedLibrary.Length == 0)
                    _standardType = StandardType;
                if (_standardType == null)
                {
                    // Errors are checked from the broadest cause down, and each early exit adds
                    // one error: missing definitions context for an unqualified name, missing main
                    // context, unknown library (the error names the library), and finally unknown
                    // type name.
                    if (DefinitionsContext == null && DefinedLibrary.Length == 0)
                    {
                        ValidationError error = new ValidationError("No definitions context.", "msgNoDefinitionsContext");
                        ValidationErrors.Add(error);
                        return;
                    }
                    if (MainContext == null)
                    {
                        ValidationError error = new ValidationError("No data model context.", "msgNoDatamodelContext");
                        ValidationErrors.Add(error);
                        return;
                    }
                    if (DefinedLibrary.Length > 0)
                    {
                        if (LibraryRef == null)
                        {
                            ValidationError error = new ValidationError("Unknown name.", "msgUnknownName", DefinedLibrary);
                            ValidationErrors.Add(error);
                            return;
                        }
                    }
                    ValidationError error1 = new ValidationError("Unknown name.", "msgUnknownName", Name);
                    ValidationErrors.Add(error1);
                }
            }

        }

		#region IBlaiseType Members
        public override bool IsBooleanType
        {
            get
            {
                // This flag and the three after it are false whenever the name does not resolve to
                // a BlaiseType.
                BlaiseType type = this.DefinedType as BlaiseType;
                return type != null && type.IsBooleanType;
            }
        }

        public override bool IsEnumerationType
        {
            get
            {
                BlaiseType type = DefinedType as BlaiseType;
                return type != null && type.IsEnumerationType;
            }
        }

        public override bool IsIndexType
        {
            get
            {
                BlaiseType type = this.DefinedType as BlaiseType;
                return type != null && type.IsIndexType;
            }
        }

        public override bool IsValueType
        {
            get
            {
                BlaiseType type = DefinedType as BlaiseType;
                return type != null && type.IsValueType;
            }
        }

        public override IComposedType GetComposedType()
        {
            IBlaiseType type = DefinedType;
            if (type != null)
                return type.GetComposedType();
            return null;
        }
        #endregion

        public override IBlockDefinition BlockType
        {
            get
            {
                // A type definition yields a block only when its type is itself a name type, whose
                // block is then asked for; a block definition is its own block.
                IMetaDefinition definition = this.Definition;
                if (definition != null)
                {
                    switch (definition.DefinitionStructure)
                    {
                        case DefinitionStructure.Type:
                            INameType type = (definition as TypeDefinition).BlaiseType as INameType;
                            if (type != null)
                                return type.BlockType;
                            else
                                return null;

                        case DefinitionStructure.Block:
                            return definition as IBlockDefinition;

                        default:
                            return null;
                    }
                }
                return null;
            }
        }

        #region IValueType Interface

        public bool IsValid(string value)
        {
            // An unresolved name, or a resolved type that is not convertible, rejects every value.
            IConvertibleValueType type = DefinedType as IConvertibleValueType;
            return (type != null) && type.IsValid(value);
        }

        public ValueTypes.ValueType GetValueType()
        {
            IValueType type = (DefinedType as IValueType);
            if (type != null)
                return type.GetValueType();
            else
                return null;
        }
		#endregion

		#region Index Type
        public int MinIndex
        {
            get
            {
                // Index bounds exist only when the resolved type is an index type; otherwise both
                // reading and setting throw NotSupportedException.
                IIndexType type = DefinedType as IIndexType;
                if (type != null)
                    return type.MinIndex;
                else
                    throw new NotSupportedException();
            }
            set
            {
                IIndexType type = DefinedType as IIndexType;
                if (type != null)
                    type.MinIndex = value;
                else
                    throw new NotSupportedException();
            }
        }

        public int? MaxIndex
        {
            get
            {
                IIndexType type = DefinedType as IIndexType;
                if (type != null)
                    return type.MaxIndex;
                else
                    throw new NotSupportedException();
            }
        }

		#endregion
		#region IMultiModeSettingsContext members
		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name)
		{
			ISpecialAnswerSetting result = null;
			ITypeDefinition definition = Definition as ITypeDefinition;
			if (definition != null)
			{
				// The definition's own special-answer settings are checked first. If they have
				// nothing for the name and the definition's type is again a name type, the search
				// continues along that chain. Returns null when the name does not resolve to a
				// type definition.
				result = ((ISettingsContext)definition.SpecialAnswerSettings).GetSpecialAnswerSetting(name);
				if (result == null)
				{
                    NameType blaiseType = definition.BlaiseType as NameType;
					if (blaiseType != null)
						result = blaiseType.GetSpecialAnswerSetting(name);
				}
			}
			return result;
		}

		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name, string mode)
		{
			ISpecialAnswerSetting result = null;
			ITypeDefinition definition = Definition as ITypeDefinition;
			if (definition != null)
			{
				// Same search as the single-argument overload, but limited to the given mode.
				result = ((IMultiModeSettingsContext)definition.SpecialAnswerSettings).GetSpecialAnswerSetting(name, mode);
				if (result == null)
				{
                    NameType blaiseType = definition.BlaiseType as NameType;
					if (blaiseType != null)
						result = blaiseType.GetSpecialAnswerSetting(name, mode);
				}
			}
			return result;
		}
		#endregion
        public override string ToString()
        {
            return Name;
        }

	}
}
