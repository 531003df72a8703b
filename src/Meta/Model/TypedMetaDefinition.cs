/*
 * Provides the Blaise type shared by typed definitions, kept in child slot 0 and written and read
 * after the base XML elements. Validate first validates the type as a child, then asks the
 * overridable IsAllowedType, which by default runs IsValidDataType to reject some type structures,
 * sets of non-enumerations and multi-dimensional arrays, marking errors on the offending type
 * objects. A definition whose name equals a category of its enumeration or set type is also
 * rejected. A static helper reports whether a type definition allows special answers.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Provides the base for MetaDefinitions having a Blaise Type.
	/// </summary>
	public abstract class TypedMetaDefinition : MetaDefinition, ITypedMetaDefinition
	{
		/// <summary>
		/// Setting a non-null type also makes this definition its definitions context.
		/// </summary>
		private BlaiseType type
		{
			get { return _children.GetItem(0) as BlaiseType; }
			set
			{
				_children.SetItem(0, value);
				if (value != null)
					value.SetDefinitionsContext(this);
			}
		}

		protected TypedMetaDefinition()
		{
		}

		#region ITypedMetaDefinition Members
		public IBlaiseType BlaiseType
		{
			get	{ return type; }
			set	{ type = value as BlaiseType; }
		}
		#endregion

		#region IMetaObject Members
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements (writer, settings);
			if (this.BlaiseType != null)
				((IMetaObject)this.BlaiseType).WriteXml(writer, settings);
		}

		protected internal override void InitXmlElements()
		{
			base.InitXmlElements();
			// Clearing the type before reading leaves it null when no type element follows.
			this.BlaiseType = null;
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool read = base.ReadXmlElements(reader);
			type = MetaFactory.ReadBlaiseType(reader, true) as BlaiseType;
			return read || (type != null);
		}
		#endregion

		protected virtual bool IsAllowedType(IBlaiseType datatype)
		{
			return IsValidDataType(datatype, true, true);
		}

		/// <summary>
		/// arrayAllowed permits one array level and mark decides whether the offending type gets
		/// validation errors; a null type is never valid.
		/// </summary>
		internal bool IsValidDataType(IBlaiseType datatype, bool arrayAllowed, bool mark)
		{
			if (datatype != null)
			{
				switch (datatype.TypeStructure)
				{
				case TypeStructure.Boolean:
				case TypeStructure.Void:
				case TypeStructure.DeltaDate:
				case TypeStructure.DeltaTime:
					if (mark)
						TypedMetaDefinition.MarkTypeNotAllowed(datatype);
					return false;
				// A set is valid only over an enumeration member type.
				case TypeStructure.Set:
					{	// a set must be set of enumeration
						SetType settype = datatype as SetType;
						if (settype.EnumerationMemberType == null)
						{
							if (mark)
								TypedMetaDefinition.MarkMemberTypeNotAllowed(settype);
							return false;
						}
						else
							return true;
					}
				case TypeStructure.Array:
					if (arrayAllowed)
					{	// array cell may be of almost any type
						IArrayType arrayType = datatype as IArrayType;
						// The member is checked with arrayAllowed false, so for an array of arrays
						// the inner array gets the multi-dimensional error and the outer array is
						// marked through MarkMemberTypeNotAllowed.
						if (IsValidDataType(arrayType.MemberType, false, mark))
							return true;
						else
						{
							if (mark)
								TypedMetaDefinition.MarkMemberTypeNotAllowed(arrayType);
							return false;
						}
					}
					if(mark)
					{
						ValidationError error = new ValidationError("Multi-dimensional array not allowed.", "msgMultidimensionalArrayNotAllowed");
						(datatype as MetaObject).ValidationErrors.Add(error);
					}
					return false;
				case TypeStructure.Name:
					{
						INameType nameType = datatype as INameType;
						if (nameType.DefinedType != null)
						{
							// The named type's target is checked without marking, so the error
							// lands on the name reference rather than on the defined type; an
							// unresolved name is accepted.
							if (IsValidDataType(nameType.DefinedType, arrayAllowed, false))
								return true;
							else
							{
								if (mark)
									TypedMetaDefinition.MarkTypeNotAllowed(nameType);
								return false;
							}
						}
						else
							return true;	// no definedtype
					}
				default:
					return true;
				}
			}
			return false;
		}

		internal static void MarkMemberTypeNotAllowed(IComposedType composedtype)
		{
			// The member gets its error only if it has none yet, which avoids a second error after
			// the multi-dimensional one; child 0 of the composed type is marked invalid either
			// way.
			if (composedtype.MemberType.ValidationErrors.Count == 0)
				TypedMetaDefinition.MarkTypeNotAllowed(composedtype.MemberType);
			(composedtype as MetaObject).AddChildNotValidError(0, "MemberType");
		}

		internal static void MarkTypeNotAllowed(IBlaiseType datatype)
		{
			ValidationError error = new ValidationError("Type not allowed.", "msgTypeNotAllowed");
			(datatype as MetaObject).ValidationErrors.Add(error);
		}

		#region IMetaDefinition Members

		public override void Validate()
		{
			base.Validate();
			if (ValidateChild(this.BlaiseType, "BlaiseType", 0))
			{
				if (IsAllowedType(BlaiseType))
				{
					if (_validationErrors.Count == 0)
					{
						//use DefinedType, because enumeration might come from collection
						IBlaiseType definedtype = TypeUtils.Unfold(this.BlaiseType);
						// For a set the enumeration is its unfolded member type; a definition name
						// equal to one of its categories is rejected.
						IEnumerationType enumtype = 
							(definedtype.TypeStructure == TypeStructure.Enumeration) ? 
							definedtype as IEnumerationType
							: ((definedtype.TypeStructure == TypeStructure.Set) ? 
							TypeUtils.Unfold(((definedtype as ISetType).MemberType)) as IEnumerationType
							: null);
						if ((enumtype != null) && (enumtype.Categories.IndexOf(Name) >= 0))
							_validationErrors.Add(new ValidationError("Identifier conflicts with Category Name", "msgFieldIdentifierCategoryConflict"));
					}
				}
				else
				{
					AddChildNotValidError(0, "BlaiseType");
				}
			}
		}

		#endregion

		/// <summary>
		/// True when any of the definition's own settings other than Empty, compared
		/// case-insensitively, is Allow; a null definition gives false, and named sets or settings
		/// contexts are not consulted.
		/// </summary>
		internal static bool TypeDefinitionAllowsSpecialAnswers(ITypeDefinition typedef)
		{
			if (typedef != null)
			{
				foreach (ISpecialAnswerSetting specAnswerSetting in typedef.SpecialAnswerSettings)
				{
					if (specAnswerSetting.Value == SettingValue.Allow && !StringComparer.OrdinalIgnoreCase.Equals(specAnswerSetting.Name, "Empty"))
						return true;
				}
			}
			return false;
		}
	}
}
