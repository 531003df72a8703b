/*
 * Models one key of a data model, primary or secondary, as a list of field name expressions, and
 * expands those names into a flat list of leaf key fields. Reading KeyFields walks each listed
 * name, recursing through groups, block types, named types and bounded arrays until it reaches
 * scalar types, and stores each accepted leaf as a composed name expression. Validation rebuilds
 * that list and reports errors on the FieldNames collection for non-data fields, Set or unbounded
 * or over-long String types, and key fields whose special answers are not disallowed. The XML
 * methods store the key structure as an attribute and the field names as child elements, and
 * UpdateChecksum hashes the name plus each expanded field and its type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	internal class KeyDefinition : NamedMetaObject, IKeyDefinition
	{
		/// <summary>
		/// Upper bound on a String key field's MaxLength: IsAllowedType accepts a String with
		/// MaxLength 255 but rejects one with 256.
		/// </summary>
		public const int MaxKeySize = 255;

		private KeyStructure _keyStructure;
		private NameExpressionCollection _fieldNames;
		/// <summary>
		/// Cached expansion of FieldNames, built lazily by KeyFields; null means not yet built, and
		/// Validate sets it back to null so the list is rebuilt from the current names.
		/// </summary>
		private List<INameExpression> _keyFields;

		private const string XmlElementName = "KeyDefinition";
		private const string XmlKeyStructureName = "KeyStructure";

		/// <summary>
		/// New keys start as primary; the field name collection accepts group names and is owned by
		/// this key.
		/// </summary>
		internal KeyDefinition()
		{
			_keyStructure = KeyStructure.Primary;
			_fieldNames = new NameExpressionCollection();
			_fieldNames.AllowGroups = true;
			_fieldNames.SetOwner(this);
		}

		#region MetaObject public overrides

		public override IChildren Children
		{
			get { return new SingleChild(_fieldNames); }
		}

		public override IMetaObject FirstChild
		{
			get { return this.FieldNames; }
		}
		
		/// <summary>
		/// Forwarded to the field names so their expressions resolve against the same data model as
		/// the key.
		/// </summary>
		public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
		{
			base.SetDataModelContext(value, isMemberOfEntity);
			_fieldNames.SetDataModelContext(value, isMemberOfEntity);
		}

		#endregion

		#region Interface IKeyDefinition
		
		public KeyStructure KeyStructure
		{
			get { return _keyStructure; }
			set { _keyStructure = value; }
		}

		/// <summary>
		/// A primary key always reports PRIMARY, whatever name is stored; a non-primary key with no
		/// stored name reports SECONDARY.
		/// </summary>
		public override string Name
		{
			get
			{
				if (this.KeyStructure == KeyStructure.Primary)
					return "PRIMARY";
				if (string.IsNullOrEmpty(base.Name))
					return "SECONDARY";
				return base.Name;
			}
			// Setting the name also sets the structure: PRIMARY in any letter case makes the key
			// primary, any other name demotes a primary key to secondary, and other non-primary
			// structures are left as they are. Example: renaming a primary key to CustKey makes it
			// secondary, and Name then returns CustKey.
			set
			{
				base.Name = value;
				if (StringComparer.CurrentCultureIgnoreCase.Equals(value, "PRIMARY"))
					this.KeyStructure = KeyStructure.Primary;
				else if (this.KeyStructure == KeyStructure.Primary)
					this.KeyStructure = KeyStructure.Secondary;
			}
		}
				
		public INameExpressionCollection FieldNames
		{
			get { return _fieldNames; }
		}
		
		#endregion

		#region ReadWrite Xml
		
		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}
		
		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);		
		}	
		
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlKeyStructureName, XmlMetaConvert.ToString(this.KeyStructure));
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			this.KeyStructure = XmlMetaConvert.ToKeyStructure(XmlMetaConvert.GetAttribute(reader, XmlKeyStructureName));
		}
		
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
  			base.WriteXmlElements(writer, settings);
			_fieldNames.WriteXml(writer, settings);
		}
		
		/// <summary>
		/// Returns true even when no field names were read.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
		    base.ReadXmlElements(reader);
			_fieldNames.ReadXml(reader);
			return true;
		}

		#endregion
		
		#region Check
		
		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			_fieldNames.SetDefinitionsContext(value);
		}
		
		/// <summary>
		/// Order matters: the field names are validated first so their expressions resolve, then
		/// the cache is cleared and KeyFields rebuilt, which can add errors to the field name
		/// collection before CheckChildIsValid inspects it. The empty-key error is added only when
		/// no other error has been reported.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			ValidateChild(this.FieldNames, "FieldNames", 0);
			_keyFields = null; // temporarily needed to enable refresh of FieldList after elements are added.
			bool hasKeyFields = this.KeyFields.Count > 0;
			CheckChildIsValid(_fieldNames, "FieldNames", 0);
			if (!hasKeyFields && ValidationErrors.Count == 0)
			{
				IValidationError ve = new ValidationError("A key must contain at least one Field.", "msgEmptyKey");
                ValidationErrors.Add(ve);
			};
		}

		/// <summary>
		/// Entry point for each listed name: a null name, or one that fails CheckKeyName, adds no
		/// key field, and expansion starts with no parent prefix.
		/// </summary>
		private void AddKeyField(INameExpression fieldname, int fieldIndex)
		{
			if (fieldname == null || !CheckKeyName(fieldname, fieldIndex)) 
				return;
			AddKeyField(null, fieldname, fieldIndex, fieldname.BlaiseType);
   		}

		/// <summary>
		/// Recursive core of the expansion. A null type is handled only for group names, whose
		/// member definitions are expanded; other untyped names add nothing. Named types with a
		/// block expand each block member under a prefix composed from parent and name, and other
		/// named types are unfolded and retried. Arrays expand per index, and every other type is a
		/// leaf that is checked for an allowed type and for special answers.
		/// </summary>
		private void AddKeyField(INameExpression parent, INameExpression fieldname, int fieldIndex, IBlaiseType blaiseType)
		{
			if (blaiseType == null)
			{
				if ((fieldname as IHasNameKind).Kind == NameKind.Group)
				{
					IGroupDefinition groupDef = (fieldname as IAtomicNameExpression).Definition as IGroupDefinition;
					foreach (IMetaDefinition def in groupDef.Definitions)
						AddKeyField(parent, fieldIndex, groupDef.Definitions, def);
				}
				return;
			}
			switch(blaiseType.TypeStructure)
			{
				case TypeStructure.Name:
					INameType nameType = blaiseType as INameType;
					IBlockDefinition blockDef = nameType.BlockType;
					if (blockDef != null)
					{
						INameExpression newExp = ExpressionUtil.CreateComposedExpression(parent, fieldname);
						foreach (IMetaDefinition def in blockDef.Definitions)
							AddKeyField(newExp, fieldIndex, blockDef.Definitions, def);
					}
					else
					{
						AddKeyField(parent, fieldname, fieldIndex, nameType.Unfold());
						return;						
					}
					break;
				case TypeStructure.Array:
					IArrayType arrayType = blaiseType as IArrayType;
					if (arrayType.IndexType != null && arrayType.IndexType.IsIndexType)
					{
						IIndexType indexType = arrayType.IndexType as IIndexType;
						// An index range 1 to 3 adds three members, for indices 1, 2 and 3; an
						// index type without MaxIndex adds none.
						if (indexType.MaxIndex.HasValue)
							for (int i = indexType.MinIndex; i <= indexType.MaxIndex.Value; i++)
								AddKeyField(parent, fieldname, fieldIndex, arrayType.MemberType, i);
					}
					break;
				default:
					bool valid = IsAllowedType(blaiseType);
					if (!valid)
					{
						IValidationError ve = new ValidationError("Set and Open fields not allowed in key definition.", fieldIndex, "msgNonKeyType");
			   			this._fieldNames.ValidationErrors.Add(ve);
					}
					else
					{
						IBaseFieldInformation fieldInfo = (fieldname as IHasFieldInformation).FieldInformation;
						if (fieldInfo != null)
						{
							// Every leaf must disallow DontKnow and Refusal, and a primary key's
							// leaves must also disallow Empty. The data model's own special
							// answers are appended, except blank names and case-insensitive
							// matches of DontKnow and Refusal, and when the model has modes each
							// answer is checked per mode.
							IModeCollection modes = null;
							IDataModel dataModel = this.MainContext as IDataModel;
							List<string> specialAnswers = new List<string>();
							specialAnswers.Add("DontKnow");
							specialAnswers.Add("Refusal");
							if (this.KeyStructure == KeyStructure.Primary)
								specialAnswers.Add("Empty");

							if (dataModel != null)
							{
								if (dataModel.SpecialAnswers.Count > 0)
								{
									foreach (ISpecialAnswer specialAnswer in dataModel.SpecialAnswers)
									{
										if (!string.IsNullOrEmpty(specialAnswer.Name) &&
										    !specialAnswer.Name.Equals("DontKnow", StringComparison.OrdinalIgnoreCase) &&
										    !specialAnswer.Name.Equals("Refusal", StringComparison.OrdinalIgnoreCase))
											specialAnswers.Add(specialAnswer.Name);
									}
								}
								if (dataModel.Modes.Count > 0)
									modes = dataModel.Modes;
							}
							foreach (string specialAnswerName in specialAnswers)
							{
								// The && short-circuits, so after the first failing special answer
								// no further ones are checked and at most one such error is added
								// per leaf.
								valid = valid && CheckSpecialAnswerSetting(fieldIndex, fieldInfo.SpecialAnswerSettings, specialAnswerName, modes);
							}										
						}
					}
					if (valid)
					{
						// The composed expression is validated only when its type is not yet
						// resolved, so the stored field has a BlaiseType wherever validation can
						// supply one.
						Expression exp = ExpressionUtil.CreateComposedExpression(parent, fieldname) as Expression;
						if (exp.BlaiseType == null)
							exp.Validate();
						_keyFields.Add(exp as INameExpression);
					}
					else
						AddChildNotValidError(0, "FieldNames");
					break;
			}

		}

		/// <summary>
		/// Without modes the setting is checked once, independent of mode; with modes each mode is
		/// checked, and checking stops at the first failure.
		/// </summary>
		private bool CheckSpecialAnswerSetting(int fieldIndex, ISpecialAnswerSettingCollection settings, string name, IModeCollection modes)
		{
			if(modes == null)
				return CheckSpecialAnswerSetting(fieldIndex, settings, name);
		    bool valid = true;
		    foreach (IMode mode in modes)
                valid = valid && CheckSpecialAnswerSetting(fieldIndex, settings, name, mode.Name);
		    return valid;
		}

	    /// <summary>
	    /// A setting passes when it is absent or set to Disallow; any other value adds an error
	    /// naming the special answer to the field name collection at this field's position. A
	    /// non-null modeName requires the settings to be a multi-mode collection.
	    /// </summary>
	    private bool CheckSpecialAnswerSetting(int fieldIndex, ISpecialAnswerSettingCollection settings, string name, string modeName = null)
		{
		    ISpecialAnswerSetting setting = modeName == null ? 
                ((ISettingsContext)settings).GetSpecialAnswerSetting(name):
                (settings as IMultiModeSpecialAnswerSettingCollection).GetSpecialAnswerSetting(name, modeName);
            bool valid = setting == null || setting.Value == SettingValue.Disallow;
            if (!valid)
            {
                IValidationError ve = new ValidationError(string.Format("Attribute {0} not allowed for key field.", name),
                    fieldIndex, "msgInvalidKeyFieldAttribute", new object[] { name });
                _fieldNames.ValidationErrors.Add(ve);
            }
		    return valid;
		}

		/// <summary>
		/// Set types are never allowed. A String needs a declared MaxLength of at most MaxKeySize,
		/// so a String without a MaxLength is rejected. Every other type structure passes here.
		/// </summary>
		private static bool IsAllowedType(IBlaiseType type)
		{
			switch (type.TypeStructure)
			{
				case TypeStructure.Set:
					return false;
				case TypeStructure.String:
					IStringType strType = type as IStringType;
					if (strType.MaxLength.HasValue)
						return strType.MaxLength.Value <= MaxKeySize;
					return false;
			}
			return true;
		}

		/// <summary>
		/// Checks every atomic part of a name: a plain name is checked through its definition, a
		/// collection member through its collection expression, and a composed name needs both
		/// child and parent to pass. Other expression structures fail without adding an error here.
		/// </summary>
		private bool CheckKeyName(INameExpression keyName, int fieldIndex)
		{
			switch (keyName.ExpressionStructure)
			{
				case ExpressionStructure.Name:
					IAtomicNameExpression atomicName = keyName as IAtomicNameExpression;
					return ValidateNameDefinition(atomicName.Definition, fieldIndex);
				case ExpressionStructure.CollectionMember:
					ICollectionMember collection = keyName as ICollectionMember;
					return CheckKeyName(collection.Collection, fieldIndex);
				case ExpressionStructure.ComposedName:
					IComposedName composed = keyName as IComposedName;
					return CheckKeyName(composed.Child, fieldIndex) && CheckKeyName(composed.Parent, fieldIndex);
			}
			return false;
		}


		/// <summary>
		/// A missing definition, or one that is neither a field nor a group, reports Field
		/// expected; a field that is not a data field reports Data Field expected; groups pass.
		/// </summary>
		private bool ValidateNameDefinition(IMetaDefinition metadef, int fieldIndex)
		{
			if (metadef != null)
			{
				switch (metadef.DefinitionStructure)
				{
					case DefinitionStructure.Field:
						if ((metadef as IFieldDefinition).FieldKind == FieldKind.DataField)
							return true;
						IValidationError ve = new ValidationError("Data Field expected.", fieldIndex, "msgNonDataField");
			   			this._fieldNames.ValidationErrors.Add(ve);							
						return false;
					case DefinitionStructure.Group:
						return true;
				}
			}
			this._fieldNames.ValidationErrors.Add(new ValidationError("Field expected.", fieldIndex, "msgNonField"));							
			return false;
		}

		/// <summary>
		/// Expands a member definition found inside a group or block. Data fields get a new atomic
		/// name created from the enclosing definitions collection and recurse with their declared
		/// type, nested groups recurse into their members, and anything else is skipped.
		/// </summary>
		private void AddKeyField(INameExpression parent, int fieldIndex, IMetaDefinitionCollection definitions, IMetaDefinition metadef)
		{
			switch(metadef.DefinitionStructure)
			{
				case DefinitionStructure.Field:
					if ((metadef as IFieldDefinition).FieldKind == FieldKind.DataField)
					{
						IAtomicNameExpression fieldname = definitions.CreateExpression(ExpressionStructure.Name) as IAtomicNameExpression;
						fieldname.Name = metadef.Name;
						AddKeyField(parent, fieldname, fieldIndex, (metadef as IFieldDefinition).BlaiseType);
					}
					break;
				case DefinitionStructure.Group:
 			   		IGroupDefinition group = metadef as IGroupDefinition;
		   			foreach (IMetaDefinition def in group.Definitions)
		   				AddKeyField(parent, fieldIndex, group.Definitions, def);
		   			break;
			}
		}

		/// <summary>
		/// Builds the element expression with a constant index and gives it the array's data model
		/// and definitions contexts before the member type is expanded.
		/// </summary>
		private void AddKeyField(INameExpression parent, INameExpression array, int fieldIndex, IBlaiseType memberType, int index)
		{
			IMainContext mainCtx = array.MainContext;
			IDefinitionsContext defCtx = array.DefinitionsContext;

			Expression expression = ExpressionUtil.CreateCollectionMember(array, ExpressionUtil.CreateConstExpression(index)) as Expression;
			expression.SetDataModelContext(mainCtx);
			expression.SetDefinitionsContext(defCtx);
			AddKeyField(parent, expression as INameExpression, fieldIndex, memberType);
		}

		/// <summary>
		/// Lazily expands FieldNames into leaf key fields. fieldIndex is the position of the listed
		/// name and is attached to any error raised while expanding it, even when one name yields
		/// many fields.
		/// </summary>
		public IList<INameExpression> KeyFields
		{
			get
			{
				if (_keyFields == null)
				{
					_keyFields = new List<INameExpression>();
					int fieldIndex = 0;
					foreach (INameExpression fieldname in this.FieldNames)
					{
						AddKeyField(fieldname, fieldIndex);
						fieldIndex++;
					}
				}
			    return _keyFields;
			}
		}
		#endregion 

		/// <summary>
		/// Feeds the key name and then, for each expanded key field in list order, its text and its
		/// type into the checksum, so reordering the fields changes the result.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
		{
			checksum.Next(this.Name);
			foreach (INameExpression exp in KeyFields)
			{
				if(exp != null)
					checksum.Next(exp.ToString());
				BlaiseType bt = exp.BlaiseType as BlaiseType;
				if (bt != null)
					bt.UpdateChecksum(checksum, kind);
			}
		}
	}
}
