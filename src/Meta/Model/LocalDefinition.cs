using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// A local variable; IsAllowedType restricts which types it may hold.
	/// </summary>
	internal class LocalDefinition : TypedMetaDefinition, ILocalDefinition
	{
		private bool _isGenerated;

		public override DefinitionStructure DefinitionStructure
		{
			get
			{
				return DefinitionStructure.Local;
			}
		}

		public LocalDefinition()
		{
		}

		/// <summary>
        /// Only types that unfold to a basic type, a value type of an alien or
        /// an array type of these are allowed as a local variable.
		/// </summary>
		protected override bool IsAllowedType(IBlaiseType datatype)
		{
			return IsValidLocalType(datatype, true);
		}

		internal bool IsValidLocalType(IBlaiseType datatype, bool mark)
		{
			if ( datatype != null )
			{
				switch ( datatype.TypeStructure )
				{
					case TypeStructure.Number:
						return true;
					case TypeStructure.Array:
						{
							IArrayType arrayType = datatype as IArrayType;
							if ( IsValidLocalType(arrayType.MemberType, mark) )
								return true;

							if ( mark )
								MarkMemberTypeNotAllowed(arrayType);
						}
						break;
					case TypeStructure.Name:
						{
							NameType nameType = datatype as NameType;
						
							// Types based on types defined with 'special answers' are not allowed.
							
							if ( IsValidLocalType(nameType.DefinedType, false) && (!TypeDefinitionAllowsSpecialAnswers(nameType.Definition as ITypeDefinition)))
								return true;


							if ( mark )
								MarkTypeNotAllowed(nameType);
						}
						break;
						case TypeStructure.String:
						// A string is accepted only with a maximum length; without one it is
						// rejected.
						if ( (datatype as IStringType).MaxLength != null )
							return true;

						// Strings without maximum length are not allowed
						if ( mark )
						{
							// Add error indicating strings must not have unlimited length.
							ValidationError validationError = new ValidationError("Maximum length required.", "msgMaxLengtRequired");
							(datatype as MetaObject).ValidationErrors.Add(validationError);
						}
						break;
					default:
						return IsValidDataType(datatype, false, mark);
				}
			}
			return false;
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
	}

}
