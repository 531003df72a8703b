/*
 * Models a set expression, a bracketed list of element expressions, and works out its set type
 * during validation. FindDefinition resolves the elements and gives the set a number member type
 * when every element is a numeric constant or a non-name range. DetermineTypeFromContext instead
 * adopts the member type of an expected set type when all elements are names or name ranges. The
 * resulting SetType is held in _setType, cleared by BeginValidate and read by FoundType,
 * MemberType and EndValidate, which reports a missing type and checks each element.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
/// <summary>
/// Implements ISetExpression.
/// </summary>
internal class SetExpression : Expression, ISetExpression
{
	private ExpressionCollection _elements;

	internal const string XmlMemberTypeStructureName = "MemberTypeStructure";

	public SetExpression()
	{
		_elements = new ExpressionCollection();
		_elements.SetOwner(this);
	}

	#region overrides

	public override ExpressionStructure ExpressionStructure
	{
		get { return ExpressionStructure.Set; }
	}

	public IExpressionCollection Elements
	{
		get { return _elements; }
	}

	#endregion

	#region internals

	internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
	{
		// Wraps the elements' text in square brackets.
		builder.Append('[');
		_elements.AddString(builder, format);
		builder.Append(']');
	}

	#endregion
	#region serialization


	protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
	{
		base.WriteXmlElements(writer, settings);
		_elements.WriteXml(writer, settings);
	}

	protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
	{
		base.WriteXmlAttributes(writer, settings);

		// The attribute is written only when the settings ask for derived information and a member
		// type is known; a member type that unfolds to null also suppresses it.
		if (settings != null && settings.IncludeDerivedInfo && MemberType != null)
		{
			IBlaiseType type = TypeUtils.Unfold(MemberType);
			if (type != null)
			{
				writer.WriteAttributeString(XmlMemberTypeStructureName, XmlMetaConvert.ToString(type.TypeStructure));
			}
		}
	}

	protected internal override void ReadXmlAttributes(XmlReader reader)
	{
		base.ReadXmlAttributes(reader);

		// MemberTypeStructure is informal.
		// It is not written when exchanging meta.
		// It is used to store types with an
		// expression during compilation efforts.
	}

	protected internal override bool ReadXmlElements(XmlReader reader)
	{
		// The non-short-circuit | makes the elements get read even when the base read already
		// returned true; the result is true if either part read something.
		return base.ReadXmlElements(reader) | _elements.ReadXml(reader, true);
	}

	#endregion

	public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
	{
		base.SetDataModelContext(value, isMemberOfEntity);
		_elements.SetDataModelContext(value, isMemberOfEntity);
	}

	public override void SetDefinitionsContext(IDefinitionsContext value)
	{
		base.SetDefinitionsContext(value);
		_elements.SetDefinitionsContext(value);
	}

	#region IMetaObject members

	public override IChildren Children
	{
		get { return new SingleChild(_elements); }
	}

	public override IMetaObject FirstChild
	{
		get { return _elements; }
	}

	#endregion

	#region IType members

	private SetType _setType;

	protected internal override void BeginValidate()
	{
		base.BeginValidate();
		_setType = null;
	}

	internal override void DetermineTypeFromContext(ExpectedType expectedType)
	{
		ExpectedSetType eSetType = expectedType as ExpectedSetType;
		if( eSetType != null )
		{
			bool isNameSet = true;
			// Every element must be a plain name or a name range, and the loop stops at the first
			// that is not. With no elements the flag stays true, so an empty set still takes the
			// expected member type.
			for( int i = 0; isNameSet && i < Elements.Count; i++ )
			{
				switch( Elements[i].ExpressionStructure )
				{
					case ExpressionStructure.Name:
						break;
					case ExpressionStructure.Range:
						RangeExpression esR = Elements[i] as RangeExpression;
						isNameSet = esR.IsNameRange();
						break;
					default:
						isNameSet = false;
						break;
				}
			}

			if( isNameSet )
			{
				// When the expected member type does not unfold to an enumeration this is null,
				// and that null is what each element receives as its expected type.
				ExpectedType eMemberType = GetEnumerationType(eSetType.BlaiseType.MemberType);
				InitSetType(eSetType.BlaiseType.MemberType);

				for( int i = 0; i < Elements.Count; i++ )
				{
					if( Elements[i] != null )
					{
						(Elements[i] as Expression).DetermineTypeFromContext(eMemberType);
					}
				}
			}
		}
	}

	private static ExpectedType GetEnumerationType(IBlaiseType type)
	{
		IBlaiseType typeUnfolded = TypeUtils.Unfold(type);

		if( typeUnfolded != null )
		{
			TypeStructure structure = typeUnfolded.TypeStructure;

			switch( structure )
			{
				case TypeStructure.Enumeration:
					return new ExpectedEnumerationType(typeUnfolded as EnumerationType);
				default:
					return null;
			}
		}
		else
		{
			return null;
		}
	}

	private void InitSetType(IBlaiseType memberType)
	{
		_setType = MetaFactory.CreateBlaiseType(TypeStructure.Set) as SetType;

		_setType.SetDataModelContext(MainContext);
		// The new set type takes the member type's definitions context when it has one and
		// otherwise falls back to this expression's own context.
		if( memberType != null && memberType.DefinitionsContext != null )
		{
			_setType.SetDefinitionsContext(memberType.DefinitionsContext);
		}
		else
		{
			_setType.SetDefinitionsContext(DefinitionsContext);
		}

		_setType.MemberType = memberType;
	}

	internal override IBlaiseType FoundType
	{
		get { return _setType; }
	}

	protected internal override bool EndValidate()
	{
		bool ok = _elements.EndValidate();

		// A missing set type is reported as its own error; the child error for the elements is
		// added only when a type exists but the elements failed.
		if( _setType == null )
		{
			ValidationError err = new ValidationError("Could not determine type.", "msgNoType");
			ValidationErrors.Add(err);
			ok = false;
		}
		else if( !ok )
		{
			AddChildNotValidError(0,"Elements");
		}

		// Runs only when the type was found and the elements passed, then checks elements in
		// order; the first one with a disallowed structure ends the loop, so later elements go
		// unchecked.
		for( int i = 0; ok && i < _elements.Count; ok = IsValidElement(i), i++ ) { }

		// Errors found above are recorded in ValidationErrors; the value returned comes from the
		// base class.
		return base.EndValidate();
	}

	internal override void FindDefinition(IDefinitionsContext blockContext)
	{
		base.FindDefinition(blockContext);
		_elements.FindDefinition();

		// A constant whose type is still null leaves the flag unchanged, and an empty element list
		// also counts as numeric, so both cases end with a number member type.
		bool isNumber = true;
		// determine if we're dealing with a numberset here and make sure it has no named constants
		for( int i = 0; isNumber && i < Elements.Count; i++)
		{
			switch (Elements[i].ExpressionStructure)
			{
				case ExpressionStructure.Constant:
					if (Elements[i].BlaiseType != null)
					{
						isNumber = TypeUtils.Unfold(Elements[i].BlaiseType) is INumberType;
					}
					break;
				case ExpressionStructure.Range:
					RangeExpression esR = Elements[i] as RangeExpression;
					if( esR.IsNameRange() )
					{
						isNumber = false;
					}
					break;
				default:
					isNumber = false;
					break;
			}
		}

		if (isNumber)
		{
			// define SetType with no typedefinition as member type
			InitSetType(new NumberType());
		}
	}
	
	private bool IsValidElement(int index)
	{
		bool okConst = false;

		switch(_elements.GetItem(index).ExpressionStructure)
		{
			case ExpressionStructure.Name:
				// A name counts as a valid element only when it has no resolved definition.
				okConst = (_elements[index] as AtomicNameExpression).Definition == null;
				break;
			case ExpressionStructure.Constant:
				// fall through
			case ExpressionStructure.Range:
				okConst = true;
				break;
		}

		// A wrong element type is recorded as an error but still returns true, so the loop in
		// EndValidate goes on to the next element.
		if( okConst )
		{
			// Deal with TString<LEN> and TString that are converted to a default TString<255>.
			// Allow both of them.
			// See also ExpressionCollection.EndValidate and MemberCollection.EndValidate.
			if( MemberType != null && !global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(_elements.GetItem(index).BlaiseType, MemberType) )
			{
				ValidationError err = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", new object[]{ index.ToString() });
				ValidationErrors.Add(err);
			}
		}
		else
		{
			ValidationError err = new ValidationError("No valid expression structure.", "msgInvalidExpressionStructure", new object[]{ index.ToString() });
			ValidationErrors.Add(err);
		}

		return okConst;
	}

	#endregion

	internal IBlaiseType MemberType
	{
		get
		{
			return _setType == null ? null : _setType.MemberType;
		}
	}

	internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
	{
		// No member type has been determined yet, so no type can be given.
		if( MemberType == null )
		{
			return null;
		}

		// Builds a fresh set type that carries only the member type; unlike InitSetType, it sets
		// no contexts.
		SetType setType = MetaFactory.CreateBlaiseType(TypeStructure.Set) as SetType;

		setType.MemberType = MemberType;

		return setType;
	}
}
}
