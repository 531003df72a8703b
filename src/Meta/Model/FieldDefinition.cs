/*
 * Models one field of a data model: a typed definition with a field kind, a tag, an is-generated
 * flag and three child collections kept in fixed slots of the inherited child list. XML writing
 * and reading add to the base in a fixed order: attributes follow the base attributes, role texts
 * come before the base elements, and special answer settings and mode role texts come after them.
 * Validation, route path building and checksum updating all unfold the field's type to find arrays
 * and blocks. Special answer lookups try the field's named type first and then the settings
 * context.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	internal class FieldDefinition : TypedMetaDefinition, IFieldDefinition2
	{
		/// <summary>
		/// Set to empty by the constructor; the Tag setter ignores null, so only reading XML
		/// assigns this field directly.
		/// </summary>
		private string _tag;
        private bool _isGenerated;
		/// <summary>
		/// Attribute names used by both WriteXmlAttributes and ReadXmlAttributes, so renaming one
		/// breaks reading of files written earlier.
		/// </summary>
		private const string XmlTagName = "Tag";
		private const string XmlFieldKindName = "FieldKind";
		private const string XmlIsGeneratedName = "IsGenerated";
		private FieldKind _fieldKind;

		#region children

		// The start child index of field specific children is 2, because 0 is used by localDefinition and 1 is used for Rolenames
        private SpecialAnswerSettingCollection specialAnswerSettings
        {
            get { return _children.GetItem(2) as SpecialAnswerSettingCollection; }
            set { _children.SetItem(2, value); }
        }

        /// <summary>
        /// Slot 1 holds the field's role texts; the slot numbers here must match the indexes passed
        /// to ValidateChild and AddChildNotValidError in Validate.
        /// </summary>
        private RoleTextsCollection roleTextsCollection
        {
            get { return _children.GetItem(1) as RoleTextsCollection; }
            set { _children.SetItem(1, value); }
        }

        /// <summary>
        /// Slot 3 holds the mode specific role texts, after the special answer settings in slot 2.
        /// </summary>
        private ModeRoleTextsCollection modeRoleTextsCollection
        {
            get { return _children.GetItem(3) as ModeRoleTextsCollection; }
            set { _children.SetItem(3, value); }
        }

		#endregion children

		/// <summary>
		/// Creates the three child collections. The special answer settings get this field as both
		/// their definitions context and their settings context, while both role text collections
		/// get it only as their definitions context. A new field is a DataField with an empty tag.
		/// </summary>
		public FieldDefinition()
		{
			specialAnswerSettings = new SpecialAnswerSettingCollection();
			specialAnswerSettings.SetDefinitionsContext(this);
			specialAnswerSettings.SetSettingsContext(this);
			_fieldKind = FieldKind.DataField;
			_tag = string.Empty;
            roleTextsCollection = new RoleTextsCollection(RoleTextsOwner.Field);
            roleTextsCollection.SetDefinitionsContext(this);
            modeRoleTextsCollection = new ModeRoleTextsCollection(RoleTextsOwner.Field);
            modeRoleTextsCollection.SetDefinitionsContext(this);
		}

		/// <summary>
		/// FieldKind and IsGenerated are always written, with IsGenerated written as "true" or
		/// "false"; Tag is written only when it is not empty.
		/// </summary>
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);

			// FieldKind attribute
			writer.WriteAttributeString(XmlFieldKindName, XmlMetaConvert.ToString(FieldKind));

			// Tag attribute 
			if ( Tag.Length > 0 )
				writer.WriteAttributeString(XmlTagName, Tag);

            // IsGenerated attribute
            writer.WriteAttributeString(XmlIsGeneratedName, XmlConvert.ToString(_isGenerated));
		}

		/// <summary>
		/// A missing or empty IsGenerated attribute leaves _isGenerated unchanged, so it stays
		/// false on a new instance. A value that XmlConvert.ToBoolean cannot parse throws a
		/// FormatException.
		/// </summary>
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			// FieldKind attribute 
			_fieldKind = XmlMetaConvert.ToFieldKind(XmlMetaConvert.GetAttribute(reader, XmlFieldKindName));

			// Tag attribute, optional
			XmlMetaConvert.GetAttributeEx(reader, XmlTagName, out _tag);

            // IsGenerated attribute, optional
            string isGeneratedStr = reader.GetAttribute(XmlIsGeneratedName);
            if (!string.IsNullOrEmpty(isGeneratedStr))
                _isGenerated = XmlConvert.ToBoolean(isGeneratedStr);
        }

		/// <summary>
		/// The reader is forward-only, so ReadXmlElements must consume these children in exactly
		/// this order.
		/// </summary>
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
            roleTextsCollection.WriteXml(writer, settings, true);
			base.WriteXmlElements(writer, settings);
			specialAnswerSettings.WriteXml(writer, settings, true);
            modeRoleTextsCollection.WriteXml(writer, settings, true);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
            // The non-short-circuit | makes every reader run even after an earlier one returns
            // true; with || the later collections would be skipped. The result is true when any of
            // the four calls returns true.
            return roleTextsCollection.ReadXml(reader, true) | base.ReadXmlElements(reader)
                | specialAnswerSettings.ReadXml(reader, true) | modeRoleTextsCollection.ReadXml(reader, true);
		}

		public override DefinitionStructure DefinitionStructure
		{
			get
			{
				return DefinitionStructure.Field;
			}
		}

		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get
			{
				return specialAnswerSettings;
			}
		}

        public IRoleTextsCollection RoleTextsCollection
        {
            get
            {
                return roleTextsCollection;
            }
        }

        public IModeRoleTextsCollection ModeRoleTextsCollection
        {
            get
            {
                return modeRoleTextsCollection;
            }
        }

		public FieldKind FieldKind
		{
            get
            {
                return _fieldKind;
            }
            set
            {
                _fieldKind = value;
            }
		}

		public string Tag
		{
            get
            {
                return _tag;
            }
            set
            {
                // A null value is ignored and the previous tag is kept.
                if ( value != null )
                    _tag = value;
            }
		}

        public bool IsGenerated
        {
            get
            {
                return _isGenerated;
            }
            set
            {
                _isGenerated = value;
            }
        }

		/// <summary>
		/// Special answer settings are checked only when the base validation left no errors. For a
		/// type containing a block, any setting is an error that is recorded on the collection and
		/// on child slot 2. Otherwise the collection is validated as an ordinary child. Both role
		/// text collections are always validated.
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			if ( _validationErrors.Count == 0 )
			{
				if ( TypeUtils.ContainsBlockType(BlaiseType) )
				{
					if ( specialAnswerSettings.Count > 0 )
					{
                        // A field with a type that contains a block can not have a SpecialAnswerCollection.
						ValidationError validationError = new ValidationError("Attributes not allowed on block fields.", "msgBlockFieldAttributesNotAllowed");
						specialAnswerSettings.ValidationErrors.Add(validationError);
						AddChildNotValidError(2, "SpecialAnswerSettings");
					}
				}
				else
					ValidateChild(SpecialAnswerSettings, "SpecialAnswerSettings", 2);
			}

            // Validate embedding of role texts in field
            ValidateChild(RoleTextsCollection, "RoleTextsCollection", 1);

            // Validate embedding of mode specific role texts in field
            ValidateChild(ModeRoleTextsCollection, "ModeRoleTextsCollection", 3);
		}

		/// <summary>
		/// For an array whose index type has MinIndex 1 and MaxIndex 3, three paths are added:
		/// name[1], name[2] and name[3]. An array without a MaxIndex adds no path, and a non-array
		/// field adds one path for its plain name.
		/// </summary>
		internal void AddToLocalRoutePath(AtomicRoutePathCollection paths)
		{
            IIndexType indexType;

            if ( IsArrayField(out indexType) )
            {
                 if ( indexType.MaxIndex.HasValue )
                 {
                     // Add a path element for every occurrence of the field in the array indextype.
                     IAtomicNameExpression name = CreateNameExpression();
                     for ( int i = indexType.MinIndex; i <= indexType.MaxIndex.Value; ++i )
                        paths.Add(new AtomicRoutePath(ExpressionUtil.CreateCollectionMember(name, ExpressionUtil.CreateConstExpression(i)), true));
                 }
            }
            else
				paths.Add(new AtomicRoutePath(CreateNameExpression(), true));
		}

		/// <summary>
		/// The expression is bound to the data model and definitions contexts before Validate, so
		/// that its name is resolved in this field's scope.
		/// </summary>
		private IAtomicNameExpression CreateNameExpression()
		{
			AtomicNameExpression nameExpression = ExpressionUtil.CreateNameExpression(Name) as AtomicNameExpression;
			nameExpression.SetDataModelContext(MainContext);
			nameExpression.SetDefinitionsContext(DefinitionsContext);
			nameExpression.Validate();
			return nameExpression;
		}

		private bool IsArrayField(out IIndexType indexType)
		{
			IBlaiseType memberType;
			return IsArrayField(out indexType, out memberType);
		}

		/// <summary>
		/// Counts as an array only when the unfolded type is an array whose index type reports
		/// IsIndexType; in every other case both outputs are null and the result is false.
		/// </summary>
		private bool IsArrayField(out IIndexType indexType, out IBlaiseType memberType)
		{
			bool isArrayField = false;
			indexType = null;
			memberType = null;

			IBlaiseType unfoldedFieldType = TypeUtils.Unfold(BlaiseType);
			if ( (unfoldedFieldType != null) && (unfoldedFieldType.TypeStructure == TypeStructure.Array) )
			{
				IArrayType field = unfoldedFieldType as IArrayType;
				if ( field.IndexType != null && field.IndexType.IsIndexType )
				{
					indexType = field.IndexType as IIndexType;
					memberType = field.MemberType;
					isArrayField = true;
				}
			}

			return isArrayField;
		}

		/// <summary>
		/// Only DataField fields change the checksum. For an array with MinIndex 1 and MaxIndex 10,
		/// the value 10 is added first, and then the member type is processed. A named type that
		/// resolves to a block passes the work to that block. Any other type is unfolded and added
		/// with StrictDataStorage, followed by the special answer settings.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum)
		{
			// Update datamodel checksum
			if (FieldKind == FieldKind.DataField)
			{
                IBlaiseType type;
                IIndexType indexType;

                if ( IsArrayField(out indexType, out type) )
				{
                    // Add the multiplicity of the field to the checksum:
                    if ( indexType.MaxIndex.HasValue )
                    {
                        if ( indexType.MaxIndex.HasValue )
                            checksum.Next((uint)(indexType.MaxIndex.Value - indexType.MinIndex + 1));
                    }
				}
				else
					type = BlaiseType;
			
				if ( type != null )
				{
					if ( type.TypeStructure == TypeStructure.Name )
					{
                        // We are only concerned with the structure of the block type, looking further
                        // into the name definition of the type is irrelevant and might lead to infinite
                        // recursion.
						NameType nameType = type as NameType;
						BlockDefinition blockType = nameType.BlockType as BlockDefinition;
						if ( blockType != null )
						{
                            // If the type is a block, update the datamodel checksum with the specific stuff for that block.
							blockType.UpdateChecksum(checksum);
                            type = null;
						}
						else
							type = nameType.Unfold();
					}

                    // A type of null here means a block has already updated the checksum, so that
                    // field contributes neither its type nor its special answer settings.
                    if ( type != null )
                    {
                        (type as BlaiseType).UpdateChecksum(checksum, ChecksumKind.StrictDataStorage);
						specialAnswerSettings.UpdateChecksum(checksum);
					}
				}
			}
		}

		/// <summary>
		/// Returns null for a type containing a block. Otherwise a setting on the field's named
		/// type takes precedence, and the settings context is asked only when no such setting is
		/// found.
		/// </summary>
		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name)
		{
			ISpecialAnswerSetting specialAnswerSetting = null;
			if ( !TypeUtils.ContainsBlockType(BlaiseType) )
			{
				NameType blaiseType = BlaiseType as NameType;
				if ( blaiseType != null )
					specialAnswerSetting = blaiseType.GetSpecialAnswerSetting(name);
				if ( specialAnswerSetting == null && SettingsContext != null )
					specialAnswerSetting = SettingsContext.GetSpecialAnswerSetting(name);
			}
			return specialAnswerSetting;
		}

		/// <summary>
		/// When the settings context is not multi-mode, the mode is dropped and the lookup falls
		/// back to the name alone.
		/// </summary>
		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name, string mode)
		{
			ISpecialAnswerSetting specialAnswerSetting = null;
			if ( !TypeUtils.ContainsBlockType(BlaiseType) )
			{
				NameType blaiseType = BlaiseType as NameType;
				if ( blaiseType != null )
					specialAnswerSetting = blaiseType.GetSpecialAnswerSetting(name, mode);
				if ( specialAnswerSetting == null && SettingsContext != null )
				{
					IMultiModeSettingsContext context = SettingsContext as IMultiModeSettingsContext;
					if ( context != null )
						specialAnswerSetting = context.GetSpecialAnswerSetting(name, mode);
					else
						specialAnswerSetting = SettingsContext.GetSpecialAnswerSetting(name);
				}
			}
			return specialAnswerSetting;
		}

	}
}
