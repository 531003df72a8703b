/*
 * Models an indexed name such as Foo[x], with the collection expression in child slot 0 and the
 * index in slot 1. FindDefinition resolves the collection first and takes its composed type. For
 * arrays it keeps the unfolded index type only if that is an index type, and then it resolves the
 * index. FoundType and TypeInContext give the collection's member type, while Kind and IsElement
 * are passed through to the collection. EndValidate checks both children, the collection's
 * structure and type, an integer index for arrays, and a constant index against the bounds.
 * Definitions and expression contexts are pushed down to both children whenever they are set.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Text;
using PritaNor.Blaise.Meta.Identification;

#region NameSpace

namespace PritaNor.Blaise.Meta.Model
{
	#region CollectionMember

	/// <summary>
	/// Represents an collection member expression like:
	///		Array[E1]
	///		Bar5.Foo[x4] or Bar5.Foo[1],
	///		Tea[MyTea] or Soda[Drinks]
	///	The collection is an set of numeric members separated by dots, 
	///	the index is between the square brackets.
	/// </summary>
	/// <!--
	/// ExpressionStructure={Name}
	/// TypeStructure={TYPE}
	///
	/// Subtypes:
	///   -+-AtomicNameExpression
	///    `-CollectionMember
	///
	/// Schema:
	/// <element name="CollectionMember">
	///   <complexType>
	///     <!-- Inherits NameExpressionInfo, ExpressionInfo, ElementInfo, NodeInfo -->
	///     <element name="Collection" type="meta:NameExpression"/>
	///     <element name="Index" type="???"/>
	///   </complexType>
	/// </element>
	/// -->
	class CollectionMember : LocalNameExpression, ICollectionMember
	{
		#region Fields and xml names

		//Schema information
		private const string XmlIndexName = "Index";
		private const string XmlCollectionName = "Collection";

		/// <summary>
		/// Both are cleared by BeginValidate and set only by FindDefinition, so they stay null
		/// until the definition is found.
		/// </summary>
		IComposedType _collectionType;
		INumberType _indexType;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionMember"/> class.
		/// </summary>
		public CollectionMember()
		{
			InitChildren();
		}

		private LocalNameExpression collection
		{
		  // The getter returns null when the slot holds an expression of another class.
		  get { return _children.GetItem(0) as LocalNameExpression; }
      set { _children.SetItem(0, value); }
		}
    private Expression index
    {
      get { return _children.GetItem(1) as Expression; }
      set { _children.SetItem(1, value); }
    }

		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the collection part of the Expression.
		/// </summary>
		public ILocalNameExpression Collection
		{
			get
			{
				return collection;
			}
			set
			{
				// A non-null child receives this node's definitions context and an expression
				// context derived from this node's own.
				collection = value as LocalNameExpression;
				if (value != null)
				{
					collection.SetDefinitionsContext(DefinitionsContext);
					SetChildExpressionContext(collection);
				}
			}
		}

		/// <summary>
		/// Gets/sets the index part of the Expression.
		/// </summary>
    public IExpression Index
    {
      get { return this.index; }
      set
      {
        index = value as Expression;
        if (value != null)
        {
          index.SetDefinitionsContext(DefinitionsContext);
          SetChildExpressionContext(index);
        }
      }
    }

		/// <summary>
		/// Returns the ExpressionStructure of <see cref="CollectionMember"/>.
		/// </summary>
		public override ExpressionStructure ExpressionStructure
		{
			get { return ExpressionStructure.CollectionMember; }
		}

		#endregion

		#region Methods

		public override NameKind Kind
		{
			get 
			{ 
				// The name's kind is the collection's kind; with no collection it is Unknown.
				if (Collection != null)
				{
					return Collection.Kind;
				}
				return NameKind.Unknown;
			}
		}

		internal override bool IsConstantName
		{
			get { 
					// Index == null can never happen, must have been catched in validation.
					// This property is used in (for certain) validated models.
					return ((Index == null) || Index.ExpressionStructure == ExpressionStructure.Constant); 
				}
		}

		internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
		{
			AddFillSymbol(builder, format);
			// Example: collection Foo and index 2 render as Foo[2].
			Expression.AddString(builder, collection, ExpressionPosition.Unspecified, 0, format);
			builder.Append('[');
			Expression.AddString(builder, index, ExpressionPosition.Unspecified, 0, format);
			builder.Append(']');
		}

    public override void SetDefinitionsContext(IDefinitionsContext value)
    {
      base.SetDefinitionsContext(value);
      if (Collection != null)
      {
        collection.SetDefinitionsContext(value);
      }
      if (Index != null)
      {
        index.SetDefinitionsContext(value);
      }
    }

    #endregion

    protected internal override void BeginValidate()
		{
			base.BeginValidate();
			_collectionType = null;
			_indexType = null;
		}

		internal IComposedType CollectionType
		{
			get  {return _collectionType;}
		}


		internal override void FindDefinition(IDefinitionsContext blockContext)
		{
			BeginValidate();
			if (collection != null)
			{
				collection.FindDefinition(blockContext);

				if (collection.FoundType != null)
				{
					// _collectionType is set only when the collection resolved a type with a
					// composed form. For arrays, a non-index index type is discarded, and later
					// bound checks then take the fallback paths.
					_collectionType = collection.BlaiseType.GetComposedType();
					if (_collectionType != null)
					{
						TypeStructure tp = _collectionType.TypeStructure;
						if (tp == TypeStructure.Array)
						{
							_indexType = TypeUtils.Unfold((_collectionType as IArrayType).IndexType) as INumberType;
              if (_indexType != null && !_indexType.IsIndexType)
              {
                _indexType = null;
              }
						}
					}
        }

			}
			if (index != null)
			{
        // The index is always resolved with no block context, so its lookup uses its own
        // definitions context recursively.
        index.FindDefinition(null);
			}
		}

		internal override IBlaiseType FoundType
		{
			get
			{
				if (_collectionType == null)
				{
					// Null until FindDefinition has resolved the collection's composed type.
					return null;
				}
				else
				{
					return _collectionType.MemberType;
				}
			}
		}
		IBaseFieldInformation _fieldInformation;
		ICheckInformation _checkInformation;
		public override IBaseFieldInformation FieldInformation
		{
			get
			{
				// Created once the collection has field information, the type is resolved and an
				// index exists. It is then cached, and BeginValidate does not clear it.
				if (_fieldInformation == null && Collection != null && Collection.FieldInformation != null && FoundType != null && Index != null)
				{
					_fieldInformation = new CollectionMemberFieldInformation(this);
				}				
				return _fieldInformation;
			}
		}
		public override ICheckInformation CheckInformation
		{
			get
			{
				if (_checkInformation == null && Collection != null && Collection.CheckInformation != null && FoundType != null && Index != null)
				{
					_checkInformation = new CollectionMemberCheckInformation(this);
				}				
				return _checkInformation;
			}
		}

		private void CheckStructure()
		{
			// Only names and nested collection members are accepted as the collection part, so
			// Foo[1][2] passes.
			ExpressionStructure structure = Collection.ExpressionStructure;
			switch (structure)
			{
				case ExpressionStructure.Name:
				case ExpressionStructure.CollectionMember:
					break;
				default:
					{
						ValidationError error = new ValidationError("Array does not have a valid expression structure.", "msgInvalidExpressionStructure", "Array");
						ValidationErrors.Add(error);
					}
					break;
			}
		}


		protected internal override bool EndValidate()
		{
			// The non-short-circuit & verifies both children, so errors from both are recorded.
			bool valid = VerifyChildIsValid(collection, XmlCollectionName, 0) 
				& VerifyChildIsValid(index, XmlIndexName, 1);

			if (valid)
			{
				CheckStructure();
				if (_collectionType == null || !((IMetaObject)_collectionType).IsWellDefined)
				{
					ValidationError error = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", "Array");
					ValidationErrors.Add(error);
					valid = false;
				}
				else
				{
					if (_collectionType.TypeStructure == TypeStructure.Array)
					{
						// After unfolding, the index must be a number with zero decimals, such as
						// an integer or integer subrange. A real index fails.
						NumberType tp = TypeUtils.Unfold(Index.BlaiseType) as NumberType; // note index could be integer or subrange
						if (tp == null || !tp.Decimals.HasValue || tp.Decimals.Value != 0)
						{
							ValidationError error = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", XmlIndexName);
							ValidationErrors.Add(error);
							valid = false;
						}
					}
				}
				// Only constant indexes are range-checked here; other index expressions pass.
				if (valid && Index.ExpressionStructure == ExpressionStructure.Constant)
				{
					IConstantExpression exp = Index as IConstantExpression;
					if (!IsValidIndexConstant(exp, false))
					{
						ValidationError valError = new ValidationError("Constant out of range.", "msgConstantOutOfRange", exp.Text);
						ValidationErrors.Add(valError);
					}
				}
			}
			return base.EndValidate();
		}

		/// <summary>
		/// True only for number types with explicitly zero decimals. Unknown decimals or non-number
		/// types give false.
		/// </summary>
		internal static bool IsIntegerType(IBlaiseType value)
		{
			INumberType tp = value as INumberType;
			if (tp != null)
			{
				if (tp.Decimals.HasValue)
				{
					return tp.Decimals.Value == 0;
				}
			}
			return false;
		}

		/// <summary>
		/// Example: with index type 1..3, "4" fails as a lower bound but passes as an upper bound
		/// because it is an integer. Non-number constants always fail. For sets, the text is parsed
		/// as Int32 and checked by the set.
		/// </summary>
		internal bool IsValidIndexConstant(IConstantExpression value, bool isUpperBound)
		{
			bool result = (value != null && value.TypeStructure == ConstantTypeStructure.Number);
			if (result)
			{
				if (_indexType != null)
				{
					result = _indexType.IsValid(value.Text);
				}
				else if (_collectionType != null && _collectionType.TypeStructure == TypeStructure.Set && IsIntegerType(value.BlaiseType))
				{
					result = (_collectionType as SetType).IsValidIndex(Int32.Parse(value.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign));
				}
				if (!result)
				{
					result = isUpperBound && IsIntegerType(value.BlaiseType);
				}
			}
			return result;
		}

		internal bool IsValidIndexRange(INumberRange range, bool isUpperBound)
		{
			// Requires _indexType to be set. For an upper bound the minimum is not checked. A
			// numeric maximum must be valid. An open maximum is accepted only if the index type's
			// first range is also open-ended, and any other kind fails.
			bool result = (isUpperBound || _indexType.IsValid(range.MinValue.Value));

			if (result)
			{
				switch (range.MaxValue.Kind)
				{
					case PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number:
						result = _indexType.IsValid(range.MaxValue.Value);
						break;
					case PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.PositiveInfinity:
						result = _indexType.Ranges[0].MaxValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.PositiveInfinity;
						break;
					default:
						result = false;
						break;
				}
			}

			return result;
		}

		internal bool IsValidIndexType(BlaiseType type, bool isUpperBound)
		{
			NumberType idxType = TypeUtils.Unfold(type) as NumberType;
			// The type must unfold to an index-type number, and only its first range is checked.
			return (idxType != null && idxType.IsIndexType && IsValidIndexRange(idxType.Ranges[0], isUpperBound));
		}

		internal bool IsValidIndexBound(int? bound, bool isUpperBound)
		{
			// A null bound or a missing index type gives false.
			return ((_indexType != null) && bound.HasValue && (_indexType.IsValid(bound.Value)));
		}

		internal IComposedType CollectionTypeInContext(IDefinitionsContext blockContext)
		{
		  if (Collection != null)
		  {
		    // Unlike FoundType, this uses the collection's type looked up in the given context
		    // rather than the cached result.
		    IBlaiseType tp = collection.TypeInContext(blockContext);
		    return (tp != null) ? tp.GetComposedType() : null;
		  }
		  return null;
		}

		internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
		{
			IComposedType tp = CollectionTypeInContext(blockContext);
			if (tp != null)
			{
				return tp.MemberType;
			}
			return null;
		}

		internal override bool IsElement(bool directMembersOnly, bool mustBeAssignable, out DefinitionStructure definitionStructure)
		{
	    // Without a collection, the base class decides.
	    return (Collection != null) ? collection.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure) : base.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure);
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			if (Collection != null)
			{
				writer.WriteStartElement(XmlCollectionName);
				this.Collection.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
			if (Index != null)
			{
				writer.WriteStartElement(XmlIndexName);
				Index.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
		}

		///<inheritdoc/>
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			if (settings != null && settings.IncludeDerivedInfo)
			{
				ExpressionContext ctx = this.ExpressionContext;
				// The expression's text is written as an attribute only inside text contexts, and
				// only when derived info is requested.
				if (ctx == ExpressionContext.InsideText || ctx == ExpressionContext.TextChild)
				{
					writer.WriteAttributeString(XmlAsString, this.ToString());
				}
			}
		}

		///<inheritdoc/>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// Returns true if either child element was present. A missing child element sets that
			// child to null.
			bool result = false;
			base.ReadXmlElements(reader);
			if (reader.IsStartElement(XmlCollectionName))
			{
				result = true;
				reader.ReadStartElement();
				collection = ExpressionUtil.ReadExpression(reader, false) as LocalNameExpression;
				reader.ReadEndElement();
			}
			else
			{
				collection = null;
			}
			if (reader.IsStartElement(XmlIndexName))
			{
				result = true;
				reader.ReadStartElement();
				index = ExpressionUtil.ReadExpression(reader, false);
				reader.ReadEndElement();
			}
			else
			{
				index = null;
			}
			return result;
		}

		private void SetChildExpressionContext(Expression child)
		{
			if (child != null)
			{
        ExpressionContext ctx = this.ExpressionContext;
        // Children of a node inside text or a text child get InsideFill; otherwise they inherit
        // this node's context.
        if (ctx == ExpressionContext.InsideText || ctx == ExpressionContext.TextChild)
        {
          child.SetExpressionContext(ExpressionContext.InsideFill);
        }
        else
        {
          child.SetExpressionContext(this.ExpressionContext);
        }
			}
		}

		internal override void SetExpressionContext(ExpressionContext context)
		{
			base.SetExpressionContext(context);
			SetChildExpressionContext(collection);
			SetChildExpressionContext(index);
		}
	}

	#endregion

}

#endregion
