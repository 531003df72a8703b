/*
 * Models a dotted name "parent.child". The parent is any name expression and the child is a local
 * name, held in child slots 0 and 1. FindDefinition resolves the parent first. From the parent's
 * block type, a procedure, or an external data model it derives _relativeContext, and the child is
 * resolved against that context. When no such context exists, the child is typed instead from an
 * expected classification type. EndValidate and IsElement depend on that context, so
 * FindDefinition must run before them. Kind, FoundType, field information and check information
 * are all taken from the child.
 */
namespace PritaNor.Blaise.Meta.Model
{
  using System.Xml;
  using System.Text;
  using System.Xml.Serialization;

  using PritaNor.Blaise.Meta.Identification;

  using PritaNor.Blaise.Shared.Util;
  using PritaNor.Blaise.Shared.Collections;
	using PritaNor.Blaise.Meta.Expressions;
	using PritaNor.Blaise.Shared.Exceptions;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Meta.Mml;
	using PritaNor.Blaise.Shared.Resources;

	/// <summary>
	/// Implements a composed name.
	/// </summary>
  internal class ComposedName : NameExpression, IComposedName
  {
    /// <summary>
    /// Definitions the child is resolved against. It is cleared by BeginValidate and set by
    /// FindDefinition. If it is still null after FindDefinition, the child was not resolved inside
    /// a block, procedure or external model.
    /// </summary>
    private IDefinitionsContext _relativeContext;

    private const string XmlParentName = "Parent";
    private const string XmlChildName = "Child";
		/// <summary>
		/// Slot 0 of _children. This private setter stores the value without passing on any
		/// contexts; the public Parent setter does that.
		/// </summary>
		private NameExpression parent
		{
			get { return (_children.GetItem(0) as NameExpression); }
			set { _children.SetItem(0, value); }
		}

		private LocalNameExpression child
		{
			get { return (_children.GetItem(1) as LocalNameExpression); }
			set { _children.SetItem(1, value); }
		}

    /// <summary>
    /// Initializes an instance of <see cref="ComposedName"/>.
    /// </summary>
		public ComposedName()
		{
      InitChildren();
		}

    /// <summary>
    /// Gets or sets the parent-name.
    /// </summary>
    /// <value>The parent-name or null if not specified.</value>
		public INameExpression Parent
		{
			get { return parent; }
			// A value that is not a NameExpression is stored as null. A non-null value gets this
			// name's definitions context and a derived expression context.
			set
			{
				parent = value as NameExpression;
        if (value != null)
        {
          parent.SetDefinitionsContext(DefinitionsContext);
          SetChildExpressionContext(parent);
        }
			}
		}

    /// <summary>
    /// Gets or sets the child-name.
    /// </summary>
    /// <value>The child-name or null if not specified.</value>
		public ILocalNameExpression Child
		{
			get { return child; }
			set
			{
				child = value as LocalNameExpression;
        if (value != null)
        {
          child.SetDefinitionsContext(DefinitionsContext);
          SetChildExpressionContext(child);
        }
			}
		}

		/// <summary>
		/// Gets the expression kind.
		/// </summary>
		/// <value>The expression kind.</value>
    public override ExpressionStructure ExpressionStructure
    {
      get { return ExpressionStructure.ComposedName; }
    }

		/// <summary>
		/// Gets the name kind.
		/// </summary>
    public override NameKind Kind 
    { 
      get 
      { 
        if (Child != null)
        {
          return Child.Kind;
        }
        return NameKind.Unknown; 
      } 
    }

		/// <summary>
		/// Determines whether the name is constant.
		/// </summary>
    internal override bool IsConstantName
    {
      // Constant only when every part that is present is constant; a missing part does not stop it
      // being constant.
      get { return ((Parent == null || parent.IsConstantName) && (Child == null || child.IsConstantName)); }
    }

    /// <exclude />
    public override void SetDefinitionsContext(IDefinitionsContext value)
    {
      base.SetDefinitionsContext(value);

      if (Parent != null)
      {
        parent.SetDefinitionsContext(value);        
      }

      if (Child != null)
      {
        child.SetDefinitionsContext(value);
      }
    }

    /// <summary>
    /// Returns the block type of the parent's type in the given context. It returns null when there
    /// is no parent, the type is unknown, or the type is not a block.
    /// </summary>
    internal IBlockDefinition BlockDefinitionInContext(IDefinitionsContext blockContext)
    {
      if (Parent != null)
      {
        IBlaiseType parentType = parent.TypeInContext(blockContext);

        if (parentType != null)
        {
          return parentType.BlockType;
        }

        return null;
      }
      return null;
    }

    /// <summary>
    /// Writes the fill symbol once for the whole name. The children get InsideFill as their
    /// context, so they add no symbol of their own. For example, SourceCode inside a text gives
    /// "^a.b", and a missing part prints as "???", as in "???.b".
    /// </summary>
    internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
    {
      AddFillSymbol(builder, format);
      AddString(builder, parent, ExpressionPosition.Unspecified, 0, format);
      builder.Append('.');
      AddString(builder, child, ExpressionPosition.Unspecified, 0, format);
    }

    /// <summary>
    /// The child is typed within the parent's block, not within blockContext itself.
    /// </summary>
    internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
    {
      if (Child != null)
      {
        IBlockDefinition st = BlockDefinitionInContext(blockContext);
        if (st != null)
        {
          return child.TypeInContext(st);
        }
        return null;
      }
      else
      {
        return (null);
      }
    }

    /// <exclude />
    protected internal override void BeginValidate()
    {
      base.BeginValidate();
      // Resets the context from the last resolution so that a stale context is not used if the
      // parent no longer resolves.
      _relativeContext = null;
    }

    internal override void FindDefinition(IDefinitionsContext blockContext)
    {
      BeginValidate();

      ClassificationType expectClassificationType = null;

			if (parent != null)
			{
				parent.FindDefinition(blockContext);

				// A parent of a known type either opens a block, whose definitions the child is
				// looked up in, or is a classification, or a name that unfolds to one. In the
				// classification case the child is typed as an item of that classification.
				if (parent.BlaiseType != null)
				{
          IBlockDefinition bd = parent.BlaiseType.BlockType;

          if (bd != null)
          {
            // all ok  
            _relativeContext = ((IBaseNameScope)bd).Definitions;
          }
          else
          {
            // parent = metadata object?
            switch (parent.FoundType.TypeStructure)
            {
              case TypeStructure.Classification:
                {
                  expectClassificationType = parent.FoundType as ClassificationType;
                  break;
                }
              case TypeStructure.Name:
                {
                  expectClassificationType = TypeUtils.Unfold(parent.FoundType) as ClassificationType;
                  break;
                }
            }
          }
        }
        else
        {
          // A parent with no type can still be a procedure or a reference into an external data
          // model. Either one supplies definitions for the child.
          if (Parent.Kind == NameKind.Procedure)
          {
            // add definitionscontext of procedure for child
            IProcedureDefinition pd = AtomicRoutePath.GetProcedureDefinition(Parent);
            if (pd != null)
            {
              _relativeContext = ((IBaseNameScope)pd).Definitions;
            }
          }
          else
          {
            // maybe external data-model
            DefinitionStructure defStructure;

            // IsElement is the method where other than the Unparsed-classes are recognized
            //           not very nice, but it works
            if (parent.IsElement(false, false, out defStructure))
            {
              if ((defStructure == DefinitionStructure.External) && (ExternalDataModel != null))
              {
                _relativeContext = ((IBaseNameScope)ExternalDataModel).Definitions;
              }
            }
          }
        }
      }

      if (child != null)
      {
        // The child has no context to look names up in. It is validated without a lookup and typed
        // from the expected classification if one was found. An unknown atomic child is then
        // checked as a field of the external data model.
        if (_relativeContext == null)
        {
          child.BeginValidate();
          if (expectClassificationType != null)
          {
            child.DetermineTypeFromContext(GetExpectedChildType(expectClassificationType));
          }
          if (child.Kind == NameKind.Unknown && child is AtomicNameExpression)
          {
            ((AtomicNameExpression)child).DetermineFieldProperty(ExternalDataModel);
          }
        }
        else
        {
          child.FindDefinition(_relativeContext);
        }
      }

    }
    /// <summary>
    /// The external data model is inherited from the leftmost part of the path, through the parent
    /// chain.
    /// </summary>
    internal override IDataModel ExternalDataModel
    {
      get
      {
        if (parent != null)
        {
          return parent.ExternalDataModel;
        }
        return (null);
      }
    }

    /// <summary>
    /// Wraps the classification type. If the parent's last atomic name is itself a classification
    /// item, it records that item. In "a.b", that atomic name is the parent itself; in "x.a.b", it
    /// is the child of the parent "x.a".
    /// </summary>
    private ExpectedClassificationType GetExpectedChildType(ClassificationType ct)
    {
      ExpectedClassificationType expectClassificationType = new ExpectedClassificationType(ct);

      AtomicNameExpression atomicChild = null;

      switch (parent.ExpressionStructure)
      {
        case ExpressionStructure.Name:
          {
            atomicChild = parent as AtomicNameExpression;
            break;
          }
        case ExpressionStructure.ComposedName:
          {
            atomicChild = (parent as ComposedName).Child as AtomicNameExpression;
            break;
          }
      }

      if (atomicChild != null)
      {
        NameKind nameKind = atomicChild.Kind;
        if (nameKind == NameKind.ClassificationItem)
        {
          expectClassificationType.Item = atomicChild.Item;
        }
      }
      return expectClassificationType;
    }
			
		/// <summary>
		/// A classification expectation is passed to the parent only. The child always gets an
		/// expectation derived from the parent's resolved classification type, or none when the
		/// parent's type does not unfold to a classification.
		/// </summary>
		internal override void DetermineTypeFromContext(ExpectedType expectedType)
		{
			if (parent != null)
      {
        if (expectedType != null && expectedType.Kind == ExpectedTypeKind.Classification)
				{
					parent.DetermineTypeFromContext(expectedType);
				}
        if (child != null)
        {
          ClassificationType ct = (TypeUtils.Unfold(parent.BlaiseType) as ClassificationType);
          if (ct != null)
          {
            child.DetermineTypeFromContext(GetExpectedChildType(ct));
          }
        }
			}
		}

		internal override IBlaiseType FoundType
		{
			get
			{
				if (child == null)
				{
					return null;
				}

				return child.FoundType;
			}
		}

    /// <exclude />
		public override IBaseFieldInformation FieldInformation
		{
			get
			{
				if (child != null)
				{
					return child.FieldInformation;
				}
				return null;
			}
		}

    /// <exclude />
    public override ICheckInformation CheckInformation
    {
      get
      {
        if (child != null)
        {
          return child.CheckInformation;
        }
        return null;
      }
    }



		/// <exclude />
		protected internal override bool EndValidate()
		{
			//most validation errors are issued during find-definition, some remain
			if (VerifyChildIsValid(parent, XmlParentName, 0) & VerifyChildIsValid(child, XmlChildName, 1))
			{
				// The non-short-circuit & above validates both children, so both report their
				// errors. The structure check runs only when both are valid.
				CheckStructure();
			}

			return base.EndValidate();
		}

		/// <summary>
		/// Applies only when the child was not resolved through _relativeContext. In that case the
		/// child must have Name structure, and an error is added otherwise.
		/// </summary>
		private void CheckStructure()
		{
			if (_relativeContext == null)
			{
				// left part must be a name (path) for left part, but no name for right part		
				ExpressionStructure parentStructure = ((IExpression)Child).ExpressionStructure;
				if (parentStructure != ExpressionStructure.Name)
				{
					ValidationError validationError = new ValidationError("Child not well defined.", "msgInvalidDefinition", new object[] { XmlChildName });
					ValidationErrors.Add(validationError);
				}
			}
		}

    /// <exclude />
    internal override bool HasExternalRoot
		{
			// True when the leftmost part of the path comes from an external data model.
			get
			{
				return (Parent != null && parent.HasExternalRoot);				
			}
		}

		/// <exclude />
    internal override bool IsElement(bool directMembersOnly, bool mustBeAssignable, out DefinitionStructure definitionStructure)
		{
			// When the child was resolved inside a context, the element test is handed on to the
			// child. Otherwise, or when only direct members are asked for, the base answer (not an
			// element) is used.
			if (!directMembersOnly && (Child != null))
			{
				if (_relativeContext != null)
				{
					bool ok = child.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure);				
					
					// an external field may never be assigned
					if (mustBeAssignable)
					{
						ok = ok && !parent.HasExternalRoot;
					}
					
					return ok;
				}
				else
				{
					return base.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure);
				}
			}
			else
			{
				return base.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure);
			}
		}

		// *** XML-language ***

    /// <exclude />
    protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
    {
      // Each part is written inside its own Parent or Child wrapper element; a missing part is
      // left out.
      base.WriteXmlElements(writer, settings);

      if (Parent != null)
      {
        writer.WriteStartElement(XmlParentName);
        parent.WriteXml(writer, settings);
        writer.WriteEndElement();
      }

      if (Child != null)
      {
        writer.WriteStartElement(XmlChildName);
        Child.WriteXml(writer, settings);
        writer.WriteEndElement();
      }
    }

    /// <exclude />
    protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlAttributes(writer, settings);


      // The AsString attribute is written only for names used in texts, and only when derived info
      // is requested.
      if (settings != null && settings.IncludeDerivedInfo)
      {

				switch (ExpressionContext)
				{
					case ExpressionContext.InsideText:
					case ExpressionContext.TextChild:
						{
							writer.WriteAttributeString(XmlAsString, ToString());
							break;
						}
				}
      }
    }


    /// <exclude />
    protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// A missing wrapper element leaves that part null. The parent goes through the public
			// setter, which passes on contexts; the child is stored directly, so its contexts are
			// not set here. The result tells whether either part was read.
			bool isAnyElementRead = false;

			base.ReadXmlElements(reader);

			// parent
			if (reader.IsStartElement(XmlParentName))
			{
				isAnyElementRead = true;
				reader.ReadStartElement();
        Parent = ExpressionUtil.ReadExpression(reader, false) as NameExpression;
        reader.ReadEndElement();
			}
			else
			{
				Parent = null;
			}

			//child, as name
			if (reader.IsStartElement(XmlChildName))
			{
				isAnyElementRead = true;
				reader.ReadStartElement();
        child = ExpressionUtil.ReadExpression(reader, false) as LocalNameExpression;
        reader.ReadEndElement();
      }
      else
      {
        child = null;
      }

      return isAnyElementRead;
		}


    /// <summary>
    /// Inside a text or text child, the parts are marked InsideFill, so only this name writes the
    /// fill symbol. Any other context is copied to the part unchanged.
    /// </summary>
    private void SetChildExpressionContext(Expression child)
    {
      if (child != null)
      {
        switch (ExpressionContext)
        {
          case ExpressionContext.InsideText:
          case ExpressionContext.TextChild:
            {
              child.SetExpressionContext(ExpressionContext.InsideFill);
              break;
            }
          default:
            {
              child.SetExpressionContext(ExpressionContext);                
              break;
            }
        }
      }
      
    }

    /// <summary>
    /// Keeps both parts in step whenever this name's context changes.
    /// </summary>
    internal override void SetExpressionContext(ExpressionContext context)
    {
      base.SetExpressionContext(context);
      SetChildExpressionContext(parent);
      SetChildExpressionContext(child);
    }
  }
}
